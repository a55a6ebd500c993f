using CYNOTEC_DLL.Cards;
using CYNOTEC_DLL.Cards.Constants;
using CYNOTEC_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Models {
    /// <summary>
    /// METHODS_AND_FUNCTIONS
    /// -SynchronizeRef: synchronnize relay value channel with relay value reference by non change
    /// -SynchronizeLoad: synchronnize relay value channel with relay value load by non change
    /// PROPERTIES_ACCESSOR
    /// -Channel: get channel
    /// -RelayValueRef: set/get the synchronized relay value ref
    /// -RelayValueLoad: set/get the synchronized relay value load
    /// -Resistor: set/get the resistor value.
    /// -Power: set/get the power value
    /// </summary>
    public class GALLETEC_LB_UCM_ChannelModel : NotifyPropertyChanged {
        /// <summary>
        /// Relay states of one load-board channel, set from the module's flag masks; Resistor and
        /// Power also refresh the ID text.
        /// </summary>
        private GlobalEnums.RelayValue relayValueRef;
        public GlobalEnums.RelayValue RelayValueRef {
            get { return relayValueRef; }
            set {
                relayValueRef = value;
                OnPropertyChanged(nameof(RelayValueRef));
            }
        }
        private GlobalEnums.RelayValue relayValueLoad;
        public GlobalEnums.RelayValue RelayValueLoad {
            get { return relayValueLoad; }
            set {
                relayValueLoad = value;
                OnPropertyChanged(nameof(RelayValueLoad));
            }
        }
        private double resistor;
        public double Resistor {
            get { return resistor; }
            set {
                resistor = value;
                OnPropertyChanged(nameof(Resistor));
                // ID is computed from Resistor and Power, so it has to be announced whenever
                // either changes.
                OnPropertyChanged(nameof(ID));
            }
        }
        private double power;
        public double Power {
            get { return power; }
            set {
                power = value;
                OnPropertyChanged(nameof(Power));
                OnPropertyChanged(nameof(ID));
            }
        }

        /// <summary>
        /// The single flag bit this channel tests in the module's relay masks.
        /// </summary>
        public GALLETEC_LB_UCM.ChannelLB Channel { get; }

        public GALLETEC_LB_UCM_ChannelModel(GALLETEC_LB_UCM.ChannelLB channel) {
            Channel = channel;
        }

        public void SynchronizeRef(GALLETEC_LB_UCM.ChannelLB refRelays) {
        }

        public void SynchronizeLoad(GALLETEC_LB_UCM.ChannelLB loadRelays) {
        }

        /// <summary>
        /// Text such as "Resistor [Ω]: 100, Power [W]: 0.5" built from the current values.
        /// </summary>
        public string ID {
            get { return $"Resistor [Ω]: {Resistor}, Power [W]: {Power}"; }
        }
    }
}
