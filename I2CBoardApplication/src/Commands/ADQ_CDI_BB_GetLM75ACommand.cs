/*
 * Reads the LM75A limit settings (hysteresis temperature, over-temperature shutdown and its
 * polarity) from the board and copies them into the LM75A model kept by the GetLM75ACommand base
 * class. It runs only while the main model is Ready.
 */
using System;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_CDI_BB_GetLM75ACommand : GetLM75ACommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;

        public ADQ_CDI_BB_GetLM75ACommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, LM75AModel lM75AModel) : base(lM75AModel)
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
            // All three reads finish before any model property is set, so if one read throws, the
            // model keeps all of its previous values. The exception text goes to the main model's
            // info output and is not passed on.
            try
            {
                aDQ_CDI_BB.GetHysteresisTemperature(out double hysteresisTemperature);
                aDQ_CDI_BB.GetOverTemperatureShutdown(out double overTemperatureShutdown);
                aDQ_CDI_BB.GetPolarityOverTemperatureShutdown(out ALLDAQ_DLL.Circuits.Chips.LM75A.LM75A.PolarityOvertemperatureShutdown polarityOvertemperatureShutdown);

                lM75AModel.HysteresisTemperature = hysteresisTemperature;
                lM75AModel.OverTemperature = overTemperatureShutdown;
                lM75AModel.Polarity = polarityOvertemperatureShutdown;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
