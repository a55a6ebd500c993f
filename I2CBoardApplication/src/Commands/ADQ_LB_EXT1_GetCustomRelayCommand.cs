/*
 * Reads the custom relay states of the extension module named in the module model, using the UCM
 * board object, and stores them in that model. It runs only while the main model is Ready, and
 * failures become info messages.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads the custom relay states of the EXT1 extension into its module model.
    /// </summary>
    public class ADQ_LB_EXT1_GetCustomRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_LB_UCM aDQ_LB_UCM;
        private readonly ADQ_LB_EXT1_ModuleModel aDQ_LB_EXT1_ModuleModel;

        public ADQ_LB_EXT1_GetCustomRelayCommand(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_EXT1_ModuleModel aDQ_LB_EXT1_ModuleModel)
        {
            this.mainModel = mainModel;
            this.aDQ_LB_UCM = aDQ_LB_UCM;
            this.aDQ_LB_EXT1_ModuleModel = aDQ_LB_EXT1_ModuleModel;
        }

        public override bool CanExecute(object parameter)
        {
            return this.mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            // A fresh value is passed by ref so the call can fill it.
            ADQ_LB_UCM.ChannelCustom channelCustom = new ADQ_LB_UCM.ChannelCustom();

            try
            {
                this.aDQ_LB_UCM.GetCustomRelay(this.aDQ_LB_EXT1_ModuleModel.Module, ref channelCustom);
                // Assigned only after the call returns, so a failed read leaves the model's relays
                // as they were.
                this.aDQ_LB_EXT1_ModuleModel.CustomRelays = channelCustom;
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
