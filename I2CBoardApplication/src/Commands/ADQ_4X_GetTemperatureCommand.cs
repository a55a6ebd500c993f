/*
 * Reads the board temperature into the shared ADQ_4X model on each Execute; a failure from the
 * card call becomes an info message on the main model, and the previous Temperature value stays in
 * place.
 */
using System;

using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    internal class ADQ_4X_GetTemperatureCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_4X aDQ_4X;
        private readonly ADQ_4X_Model aDQ_4X_Model;
        public ADQ_4X_GetTemperatureCommand(MainModel mainModel, ADQ_4X aDQ_4X, ADQ_4X_Model aDQ_4X_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_4X = aDQ_4X;
            this.aDQ_4X_Model = aDQ_4X_Model;
        }

        public override void Execute(object parameter)
        {
            try
            {
                aDQ_4X.GetTemperature(out double temperature);
                aDQ_4X_Model.Temperature = temperature;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ALLDAQ_DLL.Utilities.ExceptionToString.Message(ex));
            }
        }

        /// <summary>
        /// Unlike the other ADQ_4X commands here, it does not wait for the Ready state and can
        /// always execute.
        /// </summary>
        public override bool CanExecute(object parameter) => true;
    }
}
