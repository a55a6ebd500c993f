/*
 * Runs the ADQ-48 card of the I2C bench through the ADQ-4X tab's view model and commands, as the
 * user interface would. Output currents set directly on the card drive what the fan, temperature
 * and INA226 alerts show. INA226 popups are set through their models and their set command, and a
 * fresh view model on the same card reads the values back. MainModel.Info collects logged
 * messages, and MainModel.CurrentState gates the commands. Each test puts back the outputs and
 * INA226 settings it changed, because the bench is shared.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using I2CBoardApplication.ViewModels;
using Xunit;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The ADQ-4X tab's jobs through its view models and commands, on the bench's 8-channel card;
    /// each test puts back what it changed on the card.
    /// </summary>
    public class Adq4XTests
    {
        private readonly MainModel _main = new MainModel();
        /// <summary>
        /// Single throws unless the bench holds exactly one ADQ-4X card of the ADQ-48 version.
        /// </summary>
        private readonly ADQ_4X _card = I2CBench.Search().ADQ_4Xes.Single(c => c.Version == ADQ_4X.Adq4XBoardVersion.Adq48);
        private readonly ADQ_4X_ViewModel _tab;

        public Adq4XTests()
        {
            // A new tab per test, built on the shared card.
            _tab = new ADQ_4X_ViewModel(_main, _card);
        }

        /// <summary>
        /// Picks each setting by matching its enum in the model's lists, then writes everything
        /// through the popup's set command; Single throws if a value is not offered.
        /// </summary>
        private static void Set(INA226ConfigurationViewModel popup, INA226.AveragingMode averaging, INA226.ConversionTime time, INA226.AlertFunction alert, string limit)
        {
            INA226ConfigurationModel model = popup.INA226ConfigurationModel;
            model.SelectedAveragingMode = model.AveragingModes.Single(e => e.AveragingMode == averaging);
            model.SelectedShuntConversionTime = model.ShuntConversionTimes.Single(e => e.ConversionTime == time);
            model.SelectedAlertFunction = model.AlertFunctions.Single(e => e.AlertFunction == alert);
            model.AlertLimit = limit;
            popup.SetConfigurationCommand.Execute(null);
        }

        /// <summary>
        /// The settings the tests restore after changing a popup: averaging 1, 1100 µs, conversion
        /// ready, limit 0.
        /// </summary>
        private static void SetDefault(INA226ConfigurationViewModel popup) =>
            Set(popup, INA226.AveragingMode.Average1, INA226.ConversionTime._1100us, INA226.AlertFunction.FlagConversionReady, "0");

        private void SetAllOutputs(double milliAmpere)
        {
            // One call per output of the 8-channel card.
            for (uint ch = 0; ch < 8; ch++) _card.SetOutputCurrent(ch, milliAmpere);
        }

        [Fact]
        public void FanAndTemperature_FollowTheOutputCurrents()
        {
            ADQ_4X_Model model = _tab.ADQ_4X_Model;
            Assert.Equal(RelayValue.OFF, model.Fan);
            // The card starts with the fan off and reads 25 °C.
            Assert.Equal(25.0, model.Temperature);

            // Eight outputs of 20 mA dissipate 4.24 W: 46.2 °C, and the fan runs.
            SetAllOutputs(20.0);
            _tab.ADQ_4X_GetFanCommand.Execute(null);
            _tab.ADQ_4X_GetTemperatureCommand.Execute(null);
            Assert.Equal(RelayValue.ON, model.Fan);
            // 46.21 °C is about 21.2 K above the 25 °C the idle card reads.
            Assert.Equal(46.21, model.Temperature, 2);

            SetAllOutputs(0.0);
            _tab.ADQ_4X_GetFanCommand.Execute(null);
            Assert.Equal(RelayValue.OFF, model.Fan);
            // An empty Info means none of the commands logged an error.
            Assert.Equal("", _main.Info);
        }

        [Fact]
        public void InaAlerts_ArePolledWhileTheUpdateIsOn()
        {
            // The cast reaches the handler that the polling calls, so the test can run one poll at
            // once instead of waiting.
            ADQ_4X_INAAlertCommand polling = (ADQ_4X_INAAlertCommand)_tab.ADQ_4X_INAAlertCommand;
            ADQ_4X_ChannelModel channel1 = _tab.ADQ_4X_Model.ADQ_4X_ChannelModels[1];
            // Channel 1's current monitor flags shunt over-voltage with a limit of 10; the 20 mA
            // set next drives it past that limit.
            Set(channel1.CurrentINA226ConfigurationViewModel, INA226.AveragingMode.Average4, INA226.ConversionTime._1100us,
                INA226.AlertFunction.FlagShuntOverVoltage, "10");
            _card.SetOutputCurrent(1, 20.0);

            // The command toggles: this call turns the alert update on, and the next one turns it
            // off.
            polling.Execute(null);
            Assert.Equal("Enabled", _tab.ADQ_4X_Model.InaAlertLabel);
            // One poll marks channel 1 and leaves channel 0 without an alert.
            polling.Event_InaAlert(null, EventArgs.Empty);
            Assert.Equal(ADQ_4X.Alert.CurrentAlert, channel1.InaAlert);
            Assert.Equal(ADQ_4X.Alert.NoAlert, _tab.ADQ_4X_Model.ADQ_4X_ChannelModels[0].InaAlert);

            // Switching the update off clears the shown alerts.
            polling.Execute(null);
            // Turning the update off also reset channel 1's shown alert.
            Assert.Equal("Disabled", _tab.ADQ_4X_Model.InaAlertLabel);
            Assert.Equal(ADQ_4X.Alert.NoAlert, channel1.InaAlert);
            // Each toggle logs one line, so here Info is not empty.
            Assert.Equal("Enable alert update." + Environment.NewLine + "Disable alert update." + Environment.NewLine, _main.Info);

            _card.SetOutputCurrent(1, 0.0);
            SetDefault(channel1.CurrentINA226ConfigurationViewModel);
        }

        [Fact]
        public void MeasurementConfigurations_AreReadAndWrittenPerChannel()
        {
            INA226ConfigurationViewModel voltage = _tab.ADQ_4X_Model.ADQ_4X_ChannelModels[2].VoltageINA226ConfigurationViewModel;
            // ToString uses the current culture, so the limit text matches what the model expects
            // to parse.
            Set(voltage, INA226.AveragingMode.Average16, INA226.ConversionTime._588us, INA226.AlertFunction.FlagBusOverVoltage, 12.5.ToString());

            // A new view model reads the card again, so the values below come from the chip, not
            // from the popup's model.
            ADQ_4X_ChannelModel readBack = new ADQ_4X_ViewModel(_main, _card).ADQ_4X_Model.ADQ_4X_ChannelModels[2];
            INA226ConfigurationModel model = readBack.VoltageINA226ConfigurationViewModel.INA226ConfigurationModel;
            Assert.Equal(INA226.AveragingMode.Average16, model.SelectedAveragingMode.AveragingMode);
            Assert.Equal(INA226.ConversionTime._588us, model.SelectedShuntConversionTime.ConversionTime);
            Assert.Equal(INA226.AlertFunction.FlagBusOverVoltage, model.SelectedAlertFunction.AlertFunction);
            Assert.Equal(12.5.ToString(), model.AlertLimit);
            // Channel 2's current monitor keeps its conversion-ready alert, so the set command
            // wrote only the voltage monitor.
            Assert.Equal(INA226.AlertFunction.FlagConversionReady,
                readBack.CurrentINA226ConfigurationViewModel.INA226ConfigurationModel.SelectedAlertFunction.AlertFunction);
            Assert.Equal("", _main.Info);

            // Limits that are no number, or that the chip cannot hold, are reported and not written.
            Set(voltage, INA226.AveragingMode.Average1, INA226.ConversionTime._1100us, INA226.AlertFunction.FlagBusOverVoltage, "twelve");
            // A limit that does not parse is logged as a FormatException.
            Assert.Contains("FormatException", _main.Info);
            Set(voltage, INA226.AveragingMode.Average1, INA226.ConversionTime._1100us, INA226.AlertFunction.FlagBusOverVoltage, "50");
            Assert.Contains("ArgumentOutOfRangeException: INA226", _main.Info);
            // Reading back shows 12.5 still on the chip, so neither failing set wrote anything.
            voltage.GetConfigurationCommand.Execute(null);
            Assert.Equal(12.5.ToString(), voltage.INA226ConfigurationModel.AlertLimit);

            // Puts the voltage monitor back to the default settings.
            SetDefault(voltage);
        }

        [Fact]
        public void Signature_IsShownWithTheVersionAndCommandsWaitWhileBusy()
        {
            FactorySignatureModel signature = _tab.FactorySignatureViewModel.FactorySignatureModel;
            Assert.Equal("ADQ-48", signature.HeaderContent);
            Assert.Equal(new[] { "Product family: ADQ-48", "Serial number: 4X8-000103" }, signature.BoardInformation.Select(i => i.ToString()));

            ICommand[] commands = { _tab.ADQ_4X_GetFanCommand, _tab.ADQ_4X_INAAlertCommand,
                                    _tab.ADQ_4X_OpenSignatureCommand, _tab.ADQ_4X_ReadFactorySignatureCommand };
            Assert.All(commands, c => Assert.True(c.CanExecute(null)));
            // A busy state disables all four commands.
            _main.CurrentState = MainModel.State.Busy;
            Assert.All(commands, c => Assert.False(c.CanExecute(null)));
        }
    }
}
