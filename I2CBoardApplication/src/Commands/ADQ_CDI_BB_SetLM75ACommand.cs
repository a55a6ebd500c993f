/*
 * Writes the LM75A polarity, hysteresis and over-temperature limits from the model to the board,
 * then stores the values the board returns back in the model. It runs only while the main model is
 * Ready. Any exception goes to the main model's info and stops the rest of the sequence, so writes
 * made before the failure stay on the board and the model keeps the requested values.
 */
using System;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_CDI_BB_SetLM75ACommand : SetLM75ACommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;

        public ADQ_CDI_BB_SetLM75ACommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, LM75AModel lM75AModel) : base(lM75AModel)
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
            try
            {
                // Polarity is written first, before and apart from the temperature order chosen
                // below.
                aDQ_CDI_BB.SetPolarityOverTemperatureShutdown(lM75AModel.Polarity);

                double adaptedHystTemp, adaptedOverTemp;
                // The write order below is decided by the hysteresis currently read from the
                // board, not by the value in the model.
                aDQ_CDI_BB.GetHysteresisTemperature(out double currentHystresisTemp);

                // in case, the current hysteresis temperature  is greater than the new over temperature
                // the over temperature condition becomes true. So we must first set the new
                // hysteresis temperature and then the over temperature.
                if (currentHystresisTemp > lM75AModel.OverTemperature)
                {
                    aDQ_CDI_BB.SetHysteresisTemperature(lM75AModel.HysteresisTemperature, out adaptedHystTemp);
                    aDQ_CDI_BB.SetOverTemperatureShutdown(lM75AModel.OverTemperature, out adaptedOverTemp);
                }
                else
                {
                    aDQ_CDI_BB.SetOverTemperatureShutdown(lM75AModel.OverTemperature, out adaptedOverTemp);
                    aDQ_CDI_BB.SetHysteresisTemperature(lM75AModel.HysteresisTemperature, out adaptedHystTemp);
                }

                // The values returned by the two setters replace the requested ones, so after a
                // run the model shows the limits the board reports, not the ones that were typed
                // in.
                lM75AModel.HysteresisTemperature = adaptedHystTemp;
                lM75AModel.OverTemperature = adaptedOverTemp;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
