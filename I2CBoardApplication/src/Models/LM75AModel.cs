/*
 * Holds an LM75A sensor's temperature, over-temperature and hysteresis values and its shutdown
 * polarity for binding, and implements ILM75AModel. Each setter stores the value and raises a
 * change notification under the property's name, without checking whether the value actually
 * changed.
 */
using ALLDAQ_DLL.Circuits.Chips.LM75A;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Models
{
    public class LM75AModel : NotifyPropertyChanged, ILM75AModel
    {
        public double Temperature { get => temperature; set { temperature = value; OnPropertyChanged("Temperature"); } }
        private double temperature;
        public double OverTemperature { get => overTemperature; set { overTemperature = value; OnPropertyChanged("OverTemperature"); } }
        private double overTemperature;
        public double HysteresisTemperature { get => hysteresisTemperature; set { hysteresisTemperature = value; OnPropertyChanged("HysteresisTemperature"); } }
        private double hysteresisTemperature;
        public LM75A.PolarityOvertemperatureShutdown Polarity { get => polarity; set { polarity = value; OnPropertyChanged("Polarity"); } }
        private LM75A.PolarityOvertemperatureShutdown polarity;
    }
}
