/*
 * Five commands for an MCP960X thermocouple chip reached through MCP960XModel: clearing all four
 * alerts, setting or clearing one alert, reading and writing the sensor configuration, and reading
 * temperatures. Each Execute calls EnterPath before its device calls and LeavePath after the
 * try/catch. Every catch takes any Exception, so LeavePath is reached after a success and after a
 * caught failure alike. All five are enabled only while MainModel is in the Normal state. The two
 * alert commands show errors in a message box; the others log them to MainModel's info log.
 */
using ALLDAQ_DLL.Circuits.Chips.MCP960X;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;
using System.Windows;

namespace I2CBoardApplication.Commands
{
    public class MCP960X_DeleteAllAlertsCommand : Command
    {
        public event EventHandler CanExecuteChanged;

        private readonly MainModel mainModel;
        private readonly MCP960XModel mCP960XModel;
        
        public MCP960X_DeleteAllAlertsCommand(MainModel mainModel, MCP960XModel mCP960XModel)
        {
            this.mainModel = mainModel;
            this.mCP960XModel = mCP960XModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            mCP960XModel.EnterPath();
            try
            {
                // The device write and the model reset alternate per alert, each alert written
                // with both limits 0, Rising and both flags false. So if the Alert3 write throws,
                // alerts 1 and 2 are already cleared on the chip and in their models, while alerts
                // 3 and 4 keep their old state.
                mCP960XModel.MCP960X.SetAlertConfig(MCP960X.Alerts.Alert1, 0, 0, MCP960X.TemperatureDirection.Rising, false,false);
                mCP960XModel.MCP960XAlert_1_ViewModel.MCP960XAlertModel.ResetModel();
                mCP960XModel.MCP960X.SetAlertConfig(MCP960X.Alerts.Alert2, 0, 0, MCP960X.TemperatureDirection.Rising, false, false);
                mCP960XModel.MCP960XAlert_2_ViewModel.MCP960XAlertModel.ResetModel();
                mCP960XModel.MCP960X.SetAlertConfig(MCP960X.Alerts.Alert3, 0, 0, MCP960X.TemperatureDirection.Rising, false, false);
                mCP960XModel.MCP960XAlert_3_ViewModel.MCP960XAlertModel.ResetModel();
                mCP960XModel.MCP960X.SetAlertConfig(MCP960X.Alerts.Alert4, 0, 0, MCP960X.TemperatureDirection.Rising, false, false);
                mCP960XModel.MCP960XAlert_4_ViewModel.MCP960XAlertModel.ResetModel();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            mCP960XModel.LeavePath();
        }
    }

    /// <summary>
    /// Toggles one alert; the alert model's button text doubles as its state and switches between
    /// "set alert" and "off".
    /// </summary>
    public class MCP960X_SetAlertCommand : Command
    {
        public event EventHandler CanExecuteChanged;

        private readonly MainModel mainModel;
        private readonly MCP960XModel mCP960XModel;
        private readonly MCP960XAlertModel mCP960XAlertModel;

        public MCP960X_SetAlertCommand(MainModel mainModel, MCP960XModel mCP960XModel,MCP960XAlertModel mCP960XAlertModel) 
        {
            this.mainModel = mainModel;
            this.mCP960XModel = mCP960XModel;
            this.mCP960XAlertModel = mCP960XAlertModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            mCP960XModel.EnterPath();
            try
            {
                MCP960X.TemperatureDirection temperatureDirection;
                // Equals is an exact, case-sensitive comparison, so any text other than "set
                // alert", not only "off", takes the clearing branch.
                if (mCP960XAlertModel.StrButtonContent.Equals("set alert"))
                {
                    // The upper limit and the hysteresis are converted with different second
                    // arguments, 0.0625 and 1. The alert is then written with both flags true.
                    mCP960XModel.MCP960X.ConvertAnalogToDigital(mCP960XAlertModel.TempValue, 0.0625, out short upperLimitIntergerPart);
                    mCP960XModel.MCP960X.ConvertAnalogToDigital(mCP960XAlertModel.TempHysteresis, 1d, out short lowerLimitIntergerPart);
                    temperatureDirection = mCP960XAlertModel.TempRising ? MCP960X.TemperatureDirection.Rising : MCP960X.TemperatureDirection.Falling;
                    mCP960XModel.MCP960X.SetAlertConfig(mCP960XAlertModel.AlertChannel, upperLimitIntergerPart, lowerLimitIntergerPart, temperatureDirection, true, true);
                    // The label changes only after SetAlertConfig succeeds, so a failed write
                    // leaves the button on "set alert".
                    mCP960XAlertModel.StrButtonContent = "off";
                }
                else
                {
                    // Clearing takes two writes. First the alert's current limits and direction
                    // are written back with both flags false. Then the alert is overwritten with
                    // -200, 0, Falling and both flags false. Only after both succeed is the model
                    // reset and the label set back to "set alert".
                    mCP960XAlertModel.MCP960X.GetAlertConfig(mCP960XAlertModel.AlertChannel, out short upperLimit, out short lowerLimit, out MCP960X.TemperatureDirection type, out bool enabled, out bool output_mode);
                    mCP960XModel.MCP960X.SetAlertConfig(mCP960XAlertModel.AlertChannel, upperLimit, lowerLimit, type, false, false);
                    mCP960XModel.MCP960X.SetAlertConfig(mCP960XAlertModel.AlertChannel, -200, 0, MCP960X.TemperatureDirection.Falling, false, false);
                    mCP960XAlertModel.ResetModel();
                    mCP960XAlertModel.StrButtonContent = "set alert";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            mCP960XModel.LeavePath();
        }
    }

    public class MCP960X_GetConfigCommand : Command
    {
        public event EventHandler CanExecuteChanged;
        private readonly MainModel mainModel;
        private readonly MCP960XModel mCP960XModel;

        public MCP960X_GetConfigCommand(MainModel mainModel, MCP960XModel mCP960XModel)
        {
            this.mainModel = mainModel;
            this.mCP960XModel = mCP960XModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            mCP960XModel.EnterPath();
            try
            {
                // The three values go into locals first and are copied to the model only after
                // GetConfig succeeds, so a failed read changes none of them.
                mCP960XModel.MCP960X.GetConfig(out MCP960X.ThermoCoupleType TCType, out MCP960X.FilterCoefficient filterCoefficient, out MCP960X.ADCMeasurementResolution adcResolution);
                mCP960XModel.TCType = TCType;
                mCP960XModel.FilterCoefficient = filterCoefficient;
                mCP960XModel.ADCMeasurementResolution = adcResolution;
            }
            catch (Exception ex)
            {
                // The info log, not a message box: this read also runs while the board's tab is
                // built.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
            mCP960XModel.LeavePath();
        }
    }

    public class MCP960X_GetTemperatureCommand : Command
    {
        public event EventHandler CanExecuteChanged;
        private readonly MainModel mainModel;
        private readonly MCP960XModel mCP960XModel;

        public MCP960X_GetTemperatureCommand(MainModel mainModel, MCP960XModel mCP960XModel)
        {
            this.mainModel = mainModel;
            this.mCP960XModel = mCP960XModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            mCP960XModel.EnterPath();
            // The button text is set to "stop" before the reads and is not changed back here, even
            // when a read fails.
            mCP960XModel.StringButtonContent = "stop";
            try
            {
                // Ambient is read and shown before the junction read. If the junction read throws,
                // TempCold is already updated and TempHot keeps its old text. Both values are
                // short, so ToString gives integer text such as "23".
                mCP960XModel.MCP960X.GetTemperature(out short TAmbient, MCP960X.TemperatureType.Ambient);
                mCP960XModel.TempCold = TAmbient.ToString();
                mCP960XModel.MCP960X.GetTemperature(out short TCJ, MCP960X.TemperatureType.ThermoCouleJunction);
                mCP960XModel.TempHot = TCJ.ToString();
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
            mCP960XModel.LeavePath();
        }
    }

    public class MCP960X_SetConfigCommand : Command
    {
        public event EventHandler CanExecuteChanged;
        private readonly MainModel mainModel;
        private readonly MCP960XModel mCP960XModel;

        public MCP960X_SetConfigCommand(MainModel mainModel, MCP960XModel mCP960XModel)
        {
            this.mainModel = mainModel;
            this.mCP960XModel = mCP960XModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            mCP960XModel.EnterPath();
            try
            {
                // Sends the model's current thermocouple type, filter coefficient and ADC
                // resolution in one call; the model itself is not changed, whether the write
                // succeeds or fails.
                mCP960XModel.MCP960X.SetConfig(mCP960XModel.TCType, mCP960XModel.FilterCoefficient, mCP960XModel.ADCMeasurementResolution);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
            mCP960XModel.LeavePath();
        }
    }
}
