/*
 * Switches one load relay on the ADQ_LB_UCM card. The module comes from the module model, the
 * channel and the value from the channel model, all read when Execute runs. The command is enabled
 * only while the main model is Ready.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_LB_UCM_SetLoadRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_LB_UCM aDQ_LB_UCM;
        private readonly ADQ_LB_UCM_ModuleModel aDQ_LB_UCM_ModuleModel;
        /// <summary>
        /// Supplies both the channel number and RelayValueLoad, so each instance is tied to one
        /// channel model.
        /// </summary>
        private readonly ADQ_LB_UCM_ChannelModel aDQ_LB_UCM_ChannelModel;

        public ADQ_LB_UCM_SetLoadRelayCommand(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_UCM_ModuleModel aDQ_LB_UCM_ModuleModel, ADQ_LB_UCM_ChannelModel aDQ_LB_UCM_ChannelModel)
        {
            this.mainModel = mainModel;
            this.aDQ_LB_UCM = aDQ_LB_UCM;
            this.aDQ_LB_UCM_ModuleModel = aDQ_LB_UCM_ModuleModel;
            this.aDQ_LB_UCM_ChannelModel = aDQ_LB_UCM_ChannelModel;
        }

        public override bool CanExecute(object parameter)
        {
            return this.mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // No relay state is read back into the models here; an exception from SetLoadRelay
                // is only logged to the info list.
                this.aDQ_LB_UCM.SetLoadRelay(
                    this.aDQ_LB_UCM_ModuleModel.Module,
                    this.aDQ_LB_UCM_ChannelModel.Channel,
                    this.aDQ_LB_UCM_ChannelModel.RelayValueLoad);
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
