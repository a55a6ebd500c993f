/*
 * Holds sixteen boolean relay states, four per DUT (Relay0–Relay3 for DUT0–DUT3), each exposed as
 * a property that raises a change notification when set.
 */
using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Models
{
    public class ADQ_CDI_BB_RelaysModel : NotifyPropertyChanged
    {
        /// <summary>
        /// All start false, the C# default for bool fields. They are declared with relays 0/1 for
        /// every DUT first, then relays 2/3.
        /// </summary>
        private bool dut0Relay0, dut0Relay1,
            dut1Relay0, dut1Relay1,
            dut2Relay0, dut2Relay1,
            dut3Relay0, dut3Relay1,
            dut0Relay2, dut0Relay3,
            dut1Relay2, dut1Relay3,
            dut2Relay2, dut2Relay3,
            dut3Relay2, dut3Relay3;
        /// <summary>
        /// Each setter stores the value and notifies on every assignment, even when it is
        /// unchanged. Nothing in this class talks to hardware.
        /// </summary>
        public bool Dut0Relay0 { get => dut0Relay0; set { dut0Relay0 = value; OnPropertyChanged(nameof(Dut0Relay0)); } }
        public bool Dut0Relay1 { get => dut0Relay1; set { dut0Relay1 = value; OnPropertyChanged(nameof(Dut0Relay1)); } }
        public bool Dut1Relay0 { get => dut1Relay0; set { dut1Relay0 = value; OnPropertyChanged(nameof(Dut1Relay0)); } }
        public bool Dut1Relay1 { get => dut1Relay1; set { dut1Relay1 = value; OnPropertyChanged(nameof(Dut1Relay1)); } }
        public bool Dut2Relay0 { get => dut2Relay0; set { dut2Relay0 = value; OnPropertyChanged(nameof(Dut2Relay0)); } }
        public bool Dut2Relay1 { get => dut2Relay1; set { dut2Relay1 = value; OnPropertyChanged(nameof(Dut2Relay1)); } }
        public bool Dut3Relay0 { get => dut3Relay0; set { dut3Relay0 = value; OnPropertyChanged(nameof(Dut3Relay0)); } }
        public bool Dut3Relay1 { get => dut3Relay1; set { dut3Relay1 = value; OnPropertyChanged(nameof(Dut3Relay1)); } }
        public bool Dut0Relay2 { get => dut0Relay2; set { dut0Relay2 = value; OnPropertyChanged(nameof(Dut0Relay2)); } }
        public bool Dut0Relay3 { get => dut0Relay3; set { dut0Relay3 = value; OnPropertyChanged(nameof(Dut0Relay3)); } }
        public bool Dut1Relay2 { get => dut1Relay2; set { dut1Relay2 = value; OnPropertyChanged(nameof(Dut1Relay2)); } }
        public bool Dut1Relay3 { get => dut1Relay3; set { dut1Relay3 = value; OnPropertyChanged(nameof(Dut1Relay3)); } }
        public bool Dut2Relay2 { get => dut2Relay2; set { dut2Relay2 = value; OnPropertyChanged(nameof(Dut2Relay2)); } }
        public bool Dut2Relay3 { get => dut2Relay3; set { dut2Relay3 = value; OnPropertyChanged(nameof(Dut2Relay3)); } }
        public bool Dut3Relay2 { get => dut3Relay2; set { dut3Relay2 = value; OnPropertyChanged(nameof(Dut3Relay2)); } }
        public bool Dut3Relay3 { get => dut3Relay3; set { dut3Relay3 = value; OnPropertyChanged(nameof(Dut3Relay3)); } }
    }
}
