/*
 * Reads the current LM75A temperature of the ADQ_SCU_BB card into Temperature of the LM75AModel
 * held by the GetLM75ATemperatureCommand base; the command is enabled only while the main model is
 * Ready.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_SCU_BB_GetLM75ATemperatureCommand : GetLM75ATemperatureCommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_BB aDQ_SCU_BB;

        public ADQ_SCU_BB_GetLM75ATemperatureCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, LM75AModel lM75AModel)
            : base(lM75AModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                this.aDQ_SCU_BB.GetTemperature(out double temperature);

                // Set only when GetTemperature returns; on an exception the previous temperature
                // stays and the message is added to the info log.
                this.lM75AModel.Temperature = temperature;
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
