/*
 * Reads the board's fan relay state into the shared ADQ_4X model when the main model is Ready.
 * Execute calls GetFan, copies the out value into the model's Fan property, and reports any
 * exception as an info message through the main model instead of letting it leave the command.
 */
using System;

using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_4X_GetFanCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_4X aDQ_4X;
        private readonly ADQ_4X_Model aDQ_4X_Model;

        /// <summary>
        /// Command for Getting Fan Configuration
        /// </summary>
        public ADQ_4X_GetFanCommand(MainModel mainModel, ADQ_4X aDQ_4X, ADQ_4X_Model aDQ_4X_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_4X = aDQ_4X;
            this.aDQ_4X_Model = aDQ_4X_Model;
        }

        public override bool CanExecute(object parameter) => mainModel.CurrentState == MainModel.State.Ready;

        public override void Execute(object parameter)
        {
            try
            {
                aDQ_4X.GetFan(out GlobalEnums.RelayValue relayValue);
                // Only reached when GetFan returns, so a failed read leaves the previous Fan value
                // in the model.
                aDQ_4X_Model.Fan = relayValue;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ALLDAQ_DLL.Utilities.ExceptionToString.Message(ex));
            }
        }
    }
}
