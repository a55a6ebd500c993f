/*
 * Backs one channel of an ADQ_LB_UCM module. It holds a channel model built from the card's
 * channel object and two commands that set the load and reference relays.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_LB_UCM_ChannelViewModel
    {
        public ADQ_LB_UCM_ChannelModel ADQ_LB_UCM_ChannelModel { get; }

        #region COMMANDS
        public ICommand ADQ_LB_UCM_SetLoadRelayCommand { get; }
        public ICommand ADQ_LB_UCM_SetRefRelayCommand { get; }
        #endregion

        public ADQ_LB_UCM_ChannelViewModel(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_UCM_ModuleModel aDQ_LB_UCM_ModuleModel, ADQ_LB_UCM.ChannelLB channel)
        {
            // The channel model is built from the channel object alone; the card and MainModel go
            // only to the commands.
            ADQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(channel);

            // Both set commands receive the parent module model as well as this channel's model.
            ADQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, aDQ_LB_UCM_ModuleModel, ADQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, aDQ_LB_UCM_ModuleModel, ADQ_LB_UCM_ChannelModel);
        }
    }
}
