using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for one custom relay of the EXT1 extension; its command switches the relay to the
    /// value in the channel model.
    /// </summary>
    public class ADQ_LB_EXT1_ChannelViewModel
    {
        public ADQ_LB_EXT1_ChannelModel ADQ_LB_EXT1_ChannelModel { get; }

        #region COMMANDS
        public ICommand ADQ_LB_EXT1_SetCustomRelayCommand { get; }
        #endregion

        public ADQ_LB_EXT1_ChannelViewModel(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_EXT1_ModuleModel aDQ_LB_EXT1_ModuleModel, ADQ_LB_UCM.ChannelCustom channel)
        {
            ADQ_LB_EXT1_ChannelModel = new ADQ_LB_EXT1_ChannelModel(channel);
            ADQ_LB_EXT1_SetCustomRelayCommand = new ADQ_LB_EXT1_SetCustomRelayCommand(mainModel, aDQ_LB_UCM, aDQ_LB_EXT1_ModuleModel, ADQ_LB_EXT1_ChannelModel);
        }
    }
}
