/*
 * Reads the ADQ-61 digital input byte into ValueDI of the shared ADQ_61_Model, which the view
 * shows. The command is enabled only while the main model is Ready.
 */
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_61_ReadDICommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_61_Model aDQ_61_Model;

        public ADQ_61_ReadDICommand(MainModel mainModel, ADQ_61_Model aDQ_61_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_61_Model = aDQ_61_Model;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                this.aDQ_61_Model.ADQ_61.ReadDI(out byte DI);
                // Set only after ReadDI returns; if ReadDI throws, ValueDI keeps its previous
                // value and the message goes to the info log.
                this.aDQ_61_Model.ValueDI = DI;
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
