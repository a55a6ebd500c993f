/*
 * Reads the reference relay states of the module chosen by the module model's Module from the
 * ADQ_LB_UCM card and stores them as RefRelays on that model. The command is enabled only while
 * the main model is Ready.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_LB_UCM_GetRefRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_LB_UCM aDQ_LB_UCM;
        private readonly ADQ_LB_UCM_ModuleModel aDQ_LB_UCM_ModuleModel;

        public ADQ_LB_UCM_GetRefRelayCommand(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_UCM_ModuleModel aDQ_LB_UCM_ModuleModel)
        {
            this.mainModel = mainModel;
            this.aDQ_LB_UCM = aDQ_LB_UCM;
            this.aDQ_LB_UCM_ModuleModel = aDQ_LB_UCM_ModuleModel;
        }

        public override bool CanExecute(object parameter)
        {
            return this.mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            // A new ChannelLB is created for each call and handed by ref to GetRefRelay to fill,
            // so no earlier read's states are reused.
            ADQ_LB_UCM.ChannelLB channelLB = new ADQ_LB_UCM.ChannelLB();

            try
            {
                this.aDQ_LB_UCM.GetRefRelay(this.aDQ_LB_UCM_ModuleModel.Module, ref channelLB);
                // Runs only when GetRefRelay returns; if it throws, RefRelays keeps its previous
                // value and the message is added to the info log.
                this.aDQ_LB_UCM_ModuleModel.RefRelays = channelLB;
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
