/*
 * Writes ValueDO from the shared ADQ_61_Model to the ADQ-61 digital outputs; the command is
 * enabled only while the main model is Ready.
 */
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_61_WriteDOCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_61_Model aDQ_61_Model;

        public ADQ_61_WriteDOCommand(MainModel mainModel, ADQ_61_Model aDQ_61_Model)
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
                // The byte is taken when Execute runs, so the last value the view or the read-DO
                // command put in ValueDO is sent. A write exception is logged to the info list,
                // not rethrown.
                this.aDQ_61_Model.ADQ_61.WriteDO(this.aDQ_61_Model.ValueDO);
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
