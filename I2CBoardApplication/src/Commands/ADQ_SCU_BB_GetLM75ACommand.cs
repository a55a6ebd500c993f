/*
 * Reads three LM75A settings of the ADQ_SCU_BB card (the hysteresis temperature, the
 * overtemperature shutdown value and its polarity) into the LM75AModel held by the GetLM75ACommand
 * base. The command is enabled only while the main model is Ready.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_SCU_BB_GetLM75ACommand : GetLM75ACommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_BB aDQ_SCU_BB;

        public ADQ_SCU_BB_GetLM75ACommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, LM75AModel lM75AModel)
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
                // All three values are read before any is stored, so if any read throws, none of
                // the model's fields change and the message goes to the info log.
                this.aDQ_SCU_BB.GetHysteresisTemperature(out double hysteresis_temperature);
                this.aDQ_SCU_BB.GetOverTemperatureShutdown(out double over_temperature);
                this.aDQ_SCU_BB.GetPolarityOverTemperatureShutdown(out ALLDAQ_DLL.Circuits.Chips.LM75A.LM75A.PolarityOvertemperatureShutdown polarityOvertemperatureShutdown);

                // lM75AModel is the base class's field, set through the constructor's base call.
                this.lM75AModel.HysteresisTemperature = hysteresis_temperature;
                this.lM75AModel.OverTemperature = over_temperature;
                this.lM75AModel.Polarity = polarityOvertemperatureShutdown;
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

    }
}
