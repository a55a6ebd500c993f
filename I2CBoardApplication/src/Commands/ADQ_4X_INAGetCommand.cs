/*
 * Reads the INA226 measurement configuration of one ADQ_4X channel and shows it through the
 * configuration model held by the base command. The isVoltage flag, fixed at construction, chooses
 * between the voltage and the current measurement settings. Both branches pass the same four read
 * values to SetView.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_4X_INAGetCommand : INA226GetConfigurationCommand
    {
        /// <summary>
        /// Fixed per instance: true reads the voltage measurement settings and false reads the
        /// current measurement settings.
        /// </summary>
        private readonly bool isVoltage;
        private readonly MainModel mainModel;
        private readonly ADQ_4X aDQ_4X;
        private readonly ADQ_4X_ChannelModel aDQ_4X_ChannelModel;

        /// <summary>
        /// Command for Getting ADQ_4X INA Configuration
        /// </summary>
        public ADQ_4X_INAGetCommand(bool isVoltage, MainModel mainModel, ADQ_4X aDQ_4X, ADQ_4X_ChannelModel aDQ_4X_ChannelModel,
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
            if (isVoltage)
            {
                // The channel is taken from the channel model on each Execute, so the command
                // follows whatever channel that model holds at the time.
                aDQ_4X.GetVoltageMeasurementConfig(aDQ_4X_ChannelModel.Channel,
                    out INA226.AveragingMode averagingMode, out INA226.ConversionTime conversionTime,
                    out INA226.AlertFunction alertFunction, out double alertLimit);
                base.SetView(averagingMode, conversionTime, alertFunction, alertLimit);
            }
            else
            {
                aDQ_4X.GetCurrentMeasurementConfig(aDQ_4X_ChannelModel.Channel,
                    out INA226.AveragingMode averagingMode, out INA226.ConversionTime conversionTime,
                    out INA226.AlertFunction alertFunction, out double alertLimit);
                base.SetView(averagingMode, conversionTime, alertFunction, alertLimit);
            }
        }
    }
}
