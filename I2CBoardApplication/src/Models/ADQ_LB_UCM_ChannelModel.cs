/*
 * Holds the state of one load-board channel: its fixed ChannelLB value, its reference and load
 * relay states, and a resistor and a power value, each of which raises a change notification when
 * set.
 */
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using static ALLDAQ_DLL.Cards.ADQ_LB_UCM;

namespace I2CBoardApplication.Models
{
    public class ADQ_LB_UCM_ChannelModel : NotifyPropertyChanged
    {
        private GlobalEnums.RelayValue relayValueRef;
        private GlobalEnums.RelayValue relayValueLoad;
        private double resistor;
        private double power;

        public ChannelLB Channel { get; }

        public GlobalEnums.RelayValue RelayValueRef
        {
            get { return relayValueRef; }
            set { relayValueRef = value; OnPropertyChanged(); }
        }

        public GlobalEnums.RelayValue RelayValueLoad
        {
            get { return relayValueLoad; }
            set { relayValueLoad = value; OnPropertyChanged(); }
        }

        public double Resistor
        {
            get { return resistor; }
            // ID is computed from Resistor and Power, so both setters also raise a change for ID
            // so that bound views reread it.
            set { resistor = value; OnPropertyChanged(); OnPropertyChanged("ID"); }
        }

        public double Power
        {
            get { return power; }
            set { power = value; OnPropertyChanged(); OnPropertyChanged("ID"); }
        }

        /// <summary>
        /// With Resistor 100 and Power 0.25 the text reads "Resistor [Ω]: 100, Power [W]: 0.25".
        /// The numbers use the current culture's format.
        /// </summary>
        public string ID { get { return string.Format("Resistor [Ω]: {0}, Power [W]: {1}", Resistor, Power); } }

        public ADQ_LB_UCM_ChannelModel(ChannelLB channel)
        {
            Channel = channel;
        }

        public void SynchronizeRef(ChannelLB refRelays)
        {
        }

        public void SynchronizeLoad(ChannelLB loadRelays)
        {
        }
    }
}
