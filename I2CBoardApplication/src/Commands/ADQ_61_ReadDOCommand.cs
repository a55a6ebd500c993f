/*
 * Reads the ADQ-61 digital output byte back into ValueDO of the shared ADQ_61_Model, enabled only
 * while the main model is Ready. ValueDO is also the byte the write-DO command sends, so a read
 * loads the board's current outputs as the starting value.
 */
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_61_ReadDOCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_61_Model aDQ_61_Model;

        public ADQ_61_ReadDOCommand(MainModel mainModel, ADQ_61_Model aDQ_61_Model)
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
                this.aDQ_61_Model.ADQ_61.ReadDO(out byte DO);
                // Assigned only when ReadDO returns; on an exception ValueDO is left as it was and
                // the message is logged.
                this.aDQ_61_Model.ValueDO = DO;
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
