/*
 * Reads the current temperature from the board into the Temperature of the LM75A model, and only
 * while the main model is Ready.
 */
using System;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_CDI_BB_GetLM75ATemperatureCommand : GetLM75ATemperatureCommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;

        public ADQ_CDI_BB_GetLM75ATemperatureCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, LM75AModel lM75AModel) : base(lM75AModel)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            // If the read fails, Temperature keeps its old value, and the exception message is
            // added to the main model's info instead of being thrown.
            try
            {
                aDQ_CDI_BB.GetTemperature(out double temperature);
                lM75AModel.Temperature = temperature;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
