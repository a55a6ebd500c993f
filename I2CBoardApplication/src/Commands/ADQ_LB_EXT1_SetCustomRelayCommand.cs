/*
 * Writes one custom relay on the extension module. It runs only while the main model is Ready, and
 * any exception is reported as an info message.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Writes one custom relay of the EXT1 extension: the slot comes from the module model, and the
    /// channel and value come from the channel model.
    /// </summary>
    public class ADQ_LB_EXT1_SetCustomRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_LB_UCM aDQ_LB_UCM;
        private readonly ADQ_LB_EXT1_ModuleModel aDQ_LB_EXT1_ModuleModel;
        private readonly ADQ_LB_EXT1_ChannelModel aDQ_LB_EXT1_ChannelModel;

        public ADQ_LB_EXT1_SetCustomRelayCommand(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_EXT1_ModuleModel aDQ_LB_EXT1_ModuleModel, ADQ_LB_EXT1_ChannelModel aDQ_LB_EXT1_ChannelModel)
        {
            this.mainModel = mainModel;
            this.aDQ_LB_UCM = aDQ_LB_UCM;
            this.aDQ_LB_EXT1_ModuleModel = aDQ_LB_EXT1_ModuleModel;
            this.aDQ_LB_EXT1_ChannelModel = aDQ_LB_EXT1_ChannelModel;
        }

        public override bool CanExecute(object parameter)
        {
            return this.mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // All three arguments are read from the models at execution time, so the latest
                // choice in the UI is written. On failure nothing in the models changes.
                this.aDQ_LB_UCM.SetCustomRelay(
                    this.aDQ_LB_EXT1_ModuleModel.Module,
                    this.aDQ_LB_EXT1_ChannelModel.Channel,
                    this.aDQ_LB_EXT1_ChannelModel.RelayValueCustom);
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
