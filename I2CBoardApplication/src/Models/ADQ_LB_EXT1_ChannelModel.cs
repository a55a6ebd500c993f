using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using static ALLDAQ_DLL.Cards.ADQ_LB_UCM;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// State of one custom relay of the EXT1 extension.
    /// </summary>
    public class ADQ_LB_EXT1_ChannelModel : NotifyPropertyChanged
    {
        private GlobalEnums.RelayValue relayValueCustom;

        /// <summary>
        /// Fixed at construction; the module's CustomRelays setter compares incoming masks against
        /// this flag.
        /// </summary>
        public ChannelCustom Channel { get; }

        public GlobalEnums.RelayValue RelayValueCustom
        {
            get { return relayValueCustom; }
            set { relayValueCustom = value; OnPropertyChanged(); }
        }

        public ADQ_LB_EXT1_ChannelModel(ChannelCustom channel)
        {
            Channel = channel;
        }
    }
}
