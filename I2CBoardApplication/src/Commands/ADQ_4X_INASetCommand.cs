/*
 * Writes the INA226 measurement configuration chosen in the configuration model to one ADQ_4X
 * channel. The isVoltage flag, fixed at construction, selects the voltage or the current settings.
 * The averaging mode, conversion time and alert function come from the model's selected items, and
 * the alert limit comes from its text. Any failure, including a limit text that cannot be parsed,
 * is reported as an info message through the main model.
 */
using System;

using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_4X_INASetCommand : INA226SetConfigurationCommand
    {
        private readonly bool isVoltage;
        private readonly MainModel mainModel;
        private readonly ADQ_4X aDQ_4X;
        private readonly ADQ_4X_ChannelModel aDQ_4X_ChannelModel;

        /// <summary>
        /// Command for Setting ADQ_4X INA Configuration
        /// </summary>
        public ADQ_4X_INASetCommand(bool isVoltage, MainModel mainModel, ADQ_4X aDQ_4X, ADQ_4X_ChannelModel aDQ_4X_ChannelModel,
            INA226ConfigurationModel iNA226ConfigurationModel) : base(iNA226ConfigurationModel)
        {
            this.isVoltage = isVoltage;
            this.mainModel = mainModel;
            this.aDQ_4X = aDQ_4X;
            this.aDQ_4X_ChannelModel = aDQ_4X_ChannelModel;
        }

        public override bool CanExecute(object parameter) => mainModel.CurrentState == MainModel.State.Ready;

        public override void Execute(object parameter)
        {
            try
            {
                if (isVoltage)
                {
                    // iNA226ConfigurationModel is not declared in this class and comes from the
                    // base command. All arguments, including Double.Parse of the limit with the
                    // current culture, are evaluated before the card call. So a text such as "abc"
                    // throws FormatException, the call is never made, and the channel keeps its
                    // previous configuration.
                    aDQ_4X.SetVoltageMeasurementConfig(aDQ_4X_ChannelModel.Channel,
                                            iNA226ConfigurationModel.SelectedAveragingMode.AveragingMode,
                                            iNA226ConfigurationModel.SelectedShuntConversionTime.ConversionTime,
                                            iNA226ConfigurationModel.SelectedAlertFunction.AlertFunction,
                                            Double.Parse(iNA226ConfigurationModel.AlertLimit));
                }
                else
                {
                    aDQ_4X.SetCurrentMeasurementConfig(aDQ_4X_ChannelModel.Channel,
                                            iNA226ConfigurationModel.SelectedAveragingMode.AveragingMode,
                                            iNA226ConfigurationModel.SelectedShuntConversionTime.ConversionTime,
                                            iNA226ConfigurationModel.SelectedAlertFunction.AlertFunction,
                                            Double.Parse(iNA226ConfigurationModel.AlertLimit));
                }
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ALLDAQ_DLL.Utilities.ExceptionToString.Message(ex));
            }
        }
    }
}
