/*
 * Two commands for an ADQ-63/153: one reads the bus buffer flag and the pull-up setting from the
 * board in a single call into the model, and the other writes the model's two values back in a
 * single call. Both can run only while the main model is Ready. Any exception is turned into an
 * info message instead of leaving Execute.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads the bus buffer and pull-up settings of an ADQ-63/153 into its model.
    /// </summary>
    public class ADQ_63_GetSettingsCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_63_Model aDQ_63_Model;

        public ADQ_63_GetSettingsCommand(MainModel mainModel, ADQ_63_Model aDQ_63_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_63_Model = aDQ_63_Model;
        }

        public override bool CanExecute(object parameter)
        {
            // Used by WPF to enable or disable the bound control.
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Both values come back from one call before either is assigned, so a failed call
                // leaves the model unchanged.
                aDQ_63_Model.ADQ_63_153.GetSettings(out bool buffer, out ADQ_63_153.Pullup pullup);
                aDQ_63_Model.Buffer = buffer;
                aDQ_63_Model.Pullup = pullup;
            }
            catch (Exception ex)
            {
                // The failure message goes to the main model's info output, and the model keeps
                // its previous values.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }

    /// <summary>
    /// Writes the bus buffer and pull-up settings chosen in the model to an ADQ-63/153.
    /// </summary>
    public class ADQ_63_SetSettingsCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_63_Model aDQ_63_Model;

        public ADQ_63_SetSettingsCommand(MainModel mainModel, ADQ_63_Model aDQ_63_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_63_Model = aDQ_63_Model;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Both settings are written together, even when only one of them was changed in
                // the model.
                aDQ_63_Model.ADQ_63_153.SetSettings(aDQ_63_Model.Buffer, aDQ_63_Model.Pullup);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
