/*
 * Reads the identification of one ADQ_LB_UCM module, chosen by the module model's Module, and
 * stores the returned Resistor and Power arrays in that same module model. The command is enabled
 * only while the main model is Ready.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_LB_UCM_GetIDCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_LB_UCM aDQ_LB_UCM;
        private readonly ADQ_LB_UCM_ModuleModel aDQ_LB_UCM_ModuleModel;

        public ADQ_LB_UCM_GetIDCommand(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_UCM_ModuleModel aDQ_LB_UCM_ModuleModel)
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
            try
            {                
                // Both arrays come from one GetID call and are assigned only after it returns, so
                // a failure leaves both earlier arrays in place and logs the message.
                this.aDQ_LB_UCM.GetID(this.aDQ_LB_UCM_ModuleModel.Module, out double[] Resistor, out double[] Power);
                // Arrays are reference types, so the model holds the very arrays GetID returned.
                this.aDQ_LB_UCM_ModuleModel.Resistor = Resistor;
                this.aDQ_LB_UCM_ModuleModel.Power = Power;
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
