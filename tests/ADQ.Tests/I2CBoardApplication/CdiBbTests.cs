/*
 * Runs the ADQ-CDI-BB card of the I2C bench through the view models and commands of its tab:
 * temperature limits, relays, digital ports, audio selection, thermocouples, DUT power monitors
 * and rail voltages. A value is set in a model and written with a command, then read back either
 * by zeroing the model before a get command or by building a fresh view model, which reads the
 * card when it is made. The loopback plug on the bench joins the DO and DI ports. Powering a DUT
 * is what makes currents, rail voltages and thermocouple temperatures appear. MainModel.Info
 * collects logged errors, and CurrentState gates the commands. Every test restores what it
 * changed, because the bench is shared.
 */
using System.Linq;
using System.Threading;
using System.Windows.Input;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Circuits.Chips.MCP960X;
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
    /// The ADQ-CDI-BB tab's jobs through its view models and commands, on the bench's card; each
    /// test puts back what it changed on the card.
    /// </summary>
    public class CdiBbTests
    {
        private readonly MainModel _main = new MainModel();
        /// <summary>
        /// Single throws unless the bench holds exactly one ADQ-CDI-BB card.
        /// </summary>
        private readonly ADQ_CDI_BB _card = I2CBench.Search().ADQ_CDI_BBs.Single();
        private readonly ADQ_CDI_BB_Model _tab;

        public CdiBbTests()
        {
            // Only the model is kept; the sub-view models below are reached through it.
            _tab = new ADQ_CDI_BB_ViewModel(_main, _card).ADQ_CDI_BB_Model;
        }

        /// <summary>
        /// Shortcuts into the tab's model tree, used by several tests.
        /// </summary>
        private LM75AViewModel LM75A => _tab.ADQ_CDI_BB_GeneralViewModel.ADQ_CDI_BB_GeneralModel.LM75AViewModel;
        private ADQ_CDI_BB_PowerModel Power => _tab.ADQ_CDI_BB_PowerViewModel.ADQ_CDI_BB_PowerModel;
        private ADQ_CDI_BB_UBusUDiffModel Rails => _tab.ADQ_CDI_BB_UBusUDiffViewModel.ADQ_CDI_BB_UBusUDiffModel;

        /// <summary>
        /// Both limits go to the chip in one command, which picks the order of the two writes.
        /// </summary>
        private void SetLimits(double overTemperature, double hysteresis)
        {
            LM75A.LM75AModel.OverTemperature = overTemperature;
            LM75A.LM75AModel.HysteresisTemperature = hysteresis;
            LM75A.SetLM75ACommand.Execute(null);
        }

        [Fact]
        public void LM75A_ReadsLimitsAndTemperatureAndSetsLimitsInTheSafeOrder()
        {
            // The values the card holds when no test has changed it.
            Assert.Equal(80.0, LM75A.LM75AModel.OverTemperature);
            Assert.Equal(75.0, LM75A.LM75AModel.HysteresisTemperature);
            Assert.Equal(25.0, LM75A.LM75AModel.Temperature);

            // The new shutdown temperature lies below the present hysteresis, which goes first.
            SetLimits(70.0, 65.2);
            // The 65.2 that was asked for reads back as 65.0, so this value comes from the chip.
            Assert.Equal(65.0, LM75A.LM75AModel.HysteresisTemperature);
            // Zeroing the model first shows that the get command really refills it from the card.
            LM75A.LM75AModel.OverTemperature = 0.0;
            LM75A.GetLM75ACommand.Execute(null);
            Assert.Equal(70.0, LM75A.LM75AModel.OverTemperature);

            SetLimits(80.0, 75.0);
            Assert.Equal("", _main.Info);
        }

        [Fact]
        public void FailingCardCalls_AreReportedInTheInfoLog()
        {
            // A hysteresis above the shutdown temperature is refused, and the error appears in
            // Info instead of escaping the command.
            SetLimits(70.0, 72.0);
            Assert.Contains("InvalidOperationException: LM75A", _main.Info);
            SetLimits(80.0, 75.0);
        }

        [Fact]
        public void Commands_RunOnlyWhileTheApplicationIsReady()
        {
            // One command from each of four different views, to show that the busy rule holds
            // across the tab.
            ICommand[] commands =
            {
                _tab.ADQ_CDI_BB_RelaysViewModel.ADQ_CDI_BB_SetRelaysCommand,
                Rails.U_Dut0_0_ViewModel.GetSingleValueINACommand,
                _tab.ADQ_CDI_BB_TEMPViewModel.ADQ_CDI_BB_TEMPModel.MCP960X_0_ViewModel.DeleteAllAlertsCommand,
                LM75A.SetLM75ACommand,
            };
            Assert.All(commands, c => Assert.True(c.CanExecute(null)));

            // Switching to busy affects every command at once, with no need to rebuild them.
            _main.CurrentState = MainModel.State.Busy;
            Assert.All(commands, c => Assert.False(c.CanExecute(null)));
            // A view model made while busy reads nothing from the card.
            Assert.Equal(0.0, new ADQ_CDI_BB_GeneralViewModel(_main, _card).ADQ_CDI_BB_GeneralModel.LM75AViewModel.LM75AModel.OverTemperature);
        }

        [Fact]
        public void Relays_AreSwitchedByTheirNameAndReadBack()
        {
            ADQ_CDI_BB_RelaysModel relays = _tab.ADQ_CDI_BB_RelaysViewModel.ADQ_CDI_BB_RelaysModel;
            ICommand setRelays = _tab.ADQ_CDI_BB_RelaysViewModel.ADQ_CDI_BB_SetRelaysCommand;
            // Every public property of the relay model is a relay, and the bool cast in ReadBack
            // fails if one is not.
            string[] names = typeof(ADQ_CDI_BB_RelaysModel).GetProperties().Select(p => p.Name).ToArray();
            // A new view model per call reads the relays from the card, so ReadBack shows the
            // hardware and not the model being changed.
            bool[] ReadBack() => names.Select(n => (bool)typeof(ADQ_CDI_BB_RelaysModel).GetProperty(n)
                .GetValue(new ADQ_CDI_BB_RelaysViewModel(_main, _card).ADQ_CDI_BB_RelaysModel)).ToArray();
            void SwitchAll(bool closed)
            {
                foreach (string name in names)
                {
                    typeof(ADQ_CDI_BB_RelaysModel).GetProperty(name).SetValue(relays, closed);
                    // The command parameter names the relay property that is written.
                    setRelays.Execute(name);
                }
            }

            relays.Dut0Relay0 = true;
            // The lowercase name switches nothing; the read-back below stays all open.
            setRelays.Execute("dut0relay0");
            Assert.Equal(16, names.Length);
            Assert.DoesNotContain(true, ReadBack());

            SwitchAll(true);
            Assert.DoesNotContain(false, ReadBack());
            relays.Dut2Relay1 = false;
            setRelays.Execute("Dut2Relay1");
            // Only Dut2Relay1 is open again, so the command touched just the relay it was given.
            Assert.Equal(names.Select(n => n != "Dut2Relay1"), ReadBack());

            SwitchAll(false);
            Assert.DoesNotContain(true, ReadBack());
        }

        [Fact]
        public void DigitalPorts_AreWrittenReadAndConfigured()
        {
            ByteExtViewModel do1 = _tab.ADQ_CDI_BB_DOViewModel.ADQ_CDI_BB_DigitalPortsModel.DODut1ByteExtViewModel;
            // 0xA5 mixes set and clear bits, so a swapped or lost bit would show in the read-back.
            do1.ByteExtModel.ByteValue = 0xA5;
            do1.SetCommand.Execute(null);
            // The loopback plug brings the DO port back on the DI port.
            _tab.ADQ_CDI_BB_DIViewModel.ReadAllDigitalPortsCommand.Execute(null);
            // The DI port returns what the DO port drives.
            Assert.Equal(0xA5, _tab.ADQ_CDI_BB_DIViewModel.ADQ_CDI_BB_DigitalPortsModel.DIDut1ByteExtViewModel.ByteExtModel.ByteValue);
            // A new DO view model reads the output register back from the card.
            ADQ_CDI_BB_DigitalPortsModel doPorts = new ADQ_CDI_BB_DOViewModel(_main, _card).ADQ_CDI_BB_DigitalPortsModel;
            doPorts.DODut1ByteExtViewModel.GetCommand.Execute(null);
            Assert.Equal(0xA5, doPorts.DODut1ByteExtViewModel.ByteExtModel.ByteValue);

            ADQ_CDI_BB_HATViewModel hat = _tab.ADQ_CDI_BB_HATViewModel;
            ByteExtViewModel dio2 = hat.ADQ_CDI_BB_DigitalPortsModel.DIODut2ByteExtViewModel;
            // The parameter string picks the port mode.
            dio2.ConfigurationCommand.Execute("OutputSink");
            dio2.ByteExtModel.ByteValue = 0x3C;
            dio2.SetCommand.Execute(null);
            // Zeroing the model shows that the later read refills it from the card.
            dio2.ByteExtModel.ByteValue = 0;
            hat.GetPortsConfigurationCommand.Execute(null);
            hat.ReadAllDigitalPortsCommand.Execute(null);
            // A sink output only pulls low: open drain.
            Assert.Equal(DigitalPortConfiguration.bidirectionalOpenDrain, dio2.ByteExtModel.PortConfiguration);
            // The sink output keeps the written pattern.
            Assert.Equal(0x3C, dio2.ByteExtModel.ByteValue);
            // As an input the port reads its pull-ups.
            dio2.ConfigurationCommand.Execute("Input");
            dio2.GetCommand.Execute(null);
            Assert.Equal(0xFF, dio2.ByteExtModel.ByteValue);
            Assert.Equal("", _main.Info);

            dio2.ByteExtModel.ByteValue = 0;
            dio2.SetCommand.Execute(null);
            do1.ByteExtModel.ByteValue = 0;
            do1.SetCommand.Execute(null);
        }

        [Fact]
        public void AudioSelection_IsSetAndReadBack()
        {
            ADQ_CDI_BB_HATViewModel hat = _tab.ADQ_CDI_BB_HATViewModel;
            ADQ_CDI_BB_DigitalPortsModel ports = hat.ADQ_CDI_BB_DigitalPortsModel;
            // The model and the command parameter agree here; the later case shows the parameter
            // alone decides.
            ports.SelectedAudioPort = ADQ_CDI_BB_DigitalPortsModel.AudioPort.DuT2;
            hat.SelectAudioCommand.Execute("2");
            // DuT0 is put in the model so the get command must overwrite it with what the card
            // holds.
            ports.SelectedAudioPort = ADQ_CDI_BB_DigitalPortsModel.AudioPort.DuT0;
            hat.GetAudioSelectionCommand.Execute(null);
            Assert.Equal(ADQ_CDI_BB_DigitalPortsModel.AudioPort.DuT2, ports.SelectedAudioPort);

            // OFF as the parameter turns the audio output off.
            hat.SelectAudioCommand.Execute("OFF");
            hat.GetAudioSelectionCommand.Execute(null);
            Assert.Equal(ADQ_CDI_BB_DigitalPortsModel.AudioPort.OFF, ports.SelectedAudioPort);

            // The named DUT counts, though the model still holds OFF.
            hat.SelectAudioCommand.Execute("1");
            // The card reports DuT1, though the model held OFF when the command ran.
            hat.GetAudioSelectionCommand.Execute(null);
            Assert.Equal(ADQ_CDI_BB_DigitalPortsModel.AudioPort.DuT1, ports.SelectedAudioPort);
            hat.SelectAudioCommand.Execute("OFF");
        }

        [Fact]
        public void Thermocouple_StreamsAndReadsTemperaturesWithTheChipsAlerts()
        {
            DutPowerModel dut3 = Power.DutPower_3_ViewModel.DutPowerModel;
            MCP960XViewModel thermocouple = _tab.ADQ_CDI_BB_TEMPViewModel.ADQ_CDI_BB_TEMPModel.MCP960X_3_ViewModel;
            MCP960XAlertModel alert1 = thermocouple.MCP960XModel.MCP960XAlert_1_ViewModel.MCP960XAlertModel;
            // The alert commands show their errors in a WPF message box, which Mono lacks: alert 1
            // is set on the chip at 100 °C, as the set-alert command sets it.
            void SetAlert1(bool enabled)
            {
                // The chip is behind a path that must be entered before and left after talking to
                // it directly.
                thermocouple.MCP960XModel.EnterPath();
                thermocouple.MCP960XModel.MCP960X.SetAlertConfig(MCP960X.Alerts.Alert1, 1600, 2, MCP960X.TemperatureDirection.Rising, enabled, enabled);
                thermocouple.MCP960XModel.LeavePath();
            }
            // Alert 1 is on for this test only and is turned off again at the end.
            SetAlert1(true);

            // Powered, DUT 3 dissipates 6.25 W: 125 °C at its thermocouple, 30 °C on the board.
            dut3.PowerRelay = true;
            thermocouple.StreamCommand.Execute(null);
            // While the stream runs, the button offers to stop it.
            Assert.Equal("stop", thermocouple.MCP960XModel.StringButtonContent);
            Assert.Equal(125.0, double.Parse(thermocouple.MCP960XModel.TempHot));
            Assert.Equal(30.0, double.Parse(thermocouple.MCP960XModel.TempCold));
            // 125 °C is above alert 1's 100 °C, so it shows red; alert 2 was never set and stays
            // white.
            Assert.Equal("Red", alert1.BackColor);
            Assert.Equal("White", thermocouple.MCP960XModel.MCP960XAlert_2_ViewModel.MCP960XAlertModel.BackColor);
            thermocouple.StopStreamingCommand.Execute(null);
            Assert.Equal("run", thermocouple.MCP960XModel.StringButtonContent);
            // Stopping the stream clears the hot-junction reading to 0.
            Assert.Equal(0.0, double.Parse(thermocouple.MCP960XModel.TempHot));

            // Read once shows whole °C as well.
            thermocouple.GetTemperatureCommand.Execute(null);
            // A single read fills both values without a running stream.
            Assert.Equal(125.0, double.Parse(thermocouple.MCP960XModel.TempHot));
            Assert.Equal(30.0, double.Parse(thermocouple.MCP960XModel.TempCold));
            // Read once leaves the button at "stop", so the stream goes on until stopped again.
            thermocouple.StopStreamingCommand.Execute(null);
            SetAlert1(false);
            // Unpowered again, DUT 3 goes back to drawing nothing.
            dut3.PowerRelay = false;
            Assert.Equal("", _main.Info);
        }

        [Fact]
        public void DutPower_StreamsInTheLowRangeAndAutoRangesOnOverflow()
        {
            DutPowerViewModel dut1 = Power.DutPower_1_ViewModel;
            DutPowerViewModel dut3 = Power.DutPower_3_ViewModel;
            // DUT 1 draws 5 mA, shown in µA in the low range.
            dut1.DutPowerModel.PowerRelay = true;
            // BoolRange false selects the low current range.
            dut1.DutPowerModel.BoolRange = false;
            dut1.StreamINACommand.Execute(null);
            // 5 mA in µA is 5000.
            Assert.Equal(5000.0, double.Parse(dut1.DutPowerModel.CurrentValue), 1);
            Assert.Equal(5.0, double.Parse(dut1.DutPowerModel.VoltageValue));
            Assert.False(dut1.DutPowerModel.Overflow);

            // DUT 3 draws 1.25 A: the low range overflows and the model follows to 16 A, in which
            // the next run measures.
            dut3.DutPowerModel.PowerRelay = true;
            dut3.DutPowerModel.BoolRange = false;
            // The reading overflows the low range, which flips the model to the 16 A range.
            dut3.StreamINACommand.Execute(null);
            Assert.True(dut3.DutPowerModel.Overflow);
            Assert.Equal(DutPowerModel.CurrentRange._16A, dut3.DutPowerModel.Range);
            // The stream command toggles: this call stops the running loop and the next starts a
            // new one, which measures in the 16 A range.
            dut3.StreamINACommand.Execute(null);
            dut3.StreamINACommand.Execute(null);
            Assert.Equal(1.25, double.Parse(dut3.DutPowerModel.CurrentValue), 4);

            // The stop command is shared by the four DUTs.
            dut3.StopStreamingINACommand.Execute(null);
            // Stopping through DUT 3 also sets DUT 1's button back to run.
            Assert.Equal("run", dut1.DutPowerModel.StrButtonContent);
            // Stopping clears the shown current.
            Assert.Equal("", dut3.DutPowerModel.CurrentValue);

            // The power view's stream command auto-ranges the same way.
            dut3.DutPowerModel.BoolRange = false;
            // Built directly on DUT 3's model, as the power view uses it.
            CDI_PowerView_StreamINACommand viewStream = new CDI_PowerView_StreamINACommand(_main, dut3.DutPowerModel);
            viewStream.Execute(null);
            viewStream.Execute(null);
            Assert.True(dut3.DutPowerModel.Overflow);
            Assert.Equal(DutPowerModel.CurrentRange._16A, dut3.DutPowerModel.Range);

            foreach (DutPowerModel dut in new[] { dut1.DutPowerModel, dut3.DutPowerModel })
            {
                // Leaves each DUT unpowered, with BoolRange set last to true.
                dut.PowerRelay = false;
                dut.BoolRange = false;
                dut.BoolRange = true;
            }
        }

        [Fact]
        public void Streams_StoppedAndRestartedWithinTheirDelay_RunOnlyTheNewLoop()
        {
            DutPowerViewModel dut2 = Power.DutPower_2_ViewModel;
            MCP960XViewModel thermocouple = _tab.ADQ_CDI_BB_TEMPViewModel.ADQ_CDI_BB_TEMPModel.MCP960X_2_ViewModel;
            void Run()
            {
                dut2.StreamINACommand.Execute(null);
                thermocouple.StreamCommand.Execute(null);
            }
            // Each loop measures at once and then every 2 s: the first would measure at 2 s, the
            // second at 3 s.
            Run();
            // At 1 s the first loop has measured once and is waiting for its 2 s measurement.
            Thread.Sleep(1000);
            // This call stops the DUT 2 loop, and the thermocouple stream is stopped by its own
            // command; Run then starts both again at 1 s.
            dut2.StreamINACommand.Execute(null);
            thermocouple.StopStreamingCommand.Execute(null);
            Run();
            // By 1.5 s the new loops have taken their first reading, so the values are cleared
            // after it.
            Thread.Sleep(500);
            // Blank values are the marker: anything written from now on comes from a loop that is
            // still running.
            dut2.DutPowerModel.VoltageValue = "";
            thermocouple.MCP960XModel.TempHot = "0";
            Thread.Sleep(1000);
            // At 2.5 s the old loops would already have written at 2 s, while the new ones wait
            // until 3 s, so blank values show the old loops ended.
            Assert.Equal("", dut2.DutPowerModel.VoltageValue);
            Assert.Equal(0.0, double.Parse(thermocouple.MCP960XModel.TempHot));

            dut2.StopStreamingINACommand.Execute(null);
            thermocouple.StopStreamingCommand.Execute(null);
        }

        [Fact]
        public void RailVoltages_AreReadSinglyAndAllAtOnce()
        {
            double UBus(CDI_UBusUDiffViewModel rail) => double.Parse(rail.CDI_UBusUDiffModel.UBusValue);
            // Unpowered, rail 1 of DUT 0 reads 0 V.
            Assert.Equal(0.0, UBus(Rails.U_Dut0_1_ViewModel));

            // Powering DUT 0 brings up its three rails.
            Power.DutPower_0_ViewModel.DutPowerModel.PowerRelay = true;
            // A single read updates only this rail's model.
            Rails.U_Dut0_1_ViewModel.GetSingleValueINACommand.Execute(null);
            Assert.Equal(3.3, UBus(Rails.U_Dut0_1_ViewModel), 4);
            // One command refreshes every rail, including the two that were not read singly.
            _tab.ADQ_CDI_BB_UBusUDiffViewModel.RefreshAllINACommand.Execute(null);
            Assert.Equal(5.0, UBus(Rails.U_Dut0_0_ViewModel), 4);
            Assert.Equal(1.8, UBus(Rails.U_Dut0_2_ViewModel), 4);
            // DUT 1 stays unpowered, so its rail still reads 0 V.
            Assert.Equal(0.0, UBus(Rails.U_Dut1_0_ViewModel));
            Power.DutPower_0_ViewModel.DutPowerModel.PowerRelay = false;
        }

        /// <summary>The view model of the INA226 popup, built as CDI_UBus_OpenConfigPopupINACommand builds it.</summary>
        private INA226ConfigurationViewModel Popup(uint dut, uint num)
        {
            // The two labels name the shunt and bus conversion-time choices in the popup.
            INA226ConfigurationModel model = new INA226ConfigurationModel("Ubus conversion time", "Udiff conversion time");
            // The set and get commands share the model and address one monitor by DUT and number.
            return new INA226ConfigurationViewModel(model, new CDI_UBus_SetConfigINACommand(_main, _card, dut, num, model),
                                                    new CDI_UBus_GetConfigINACommand(_main, _card, dut, num, model));
        }

        /// <summary>
        /// Like Set in the ADQ-4X tests, but with a bus conversion time instead of an alert.
        /// </summary>
        private static void Select(INA226ConfigurationViewModel popup, INA226.AveragingMode averaging, INA226.ConversionTime shunt, INA226.ConversionTime bus)
        {
            INA226ConfigurationModel model = popup.INA226ConfigurationModel;
            model.SelectedAveragingMode = model.AveragingModes.Single(e => e.AveragingMode == averaging);
            model.SelectedShuntConversionTime = model.ShuntConversionTimes.Single(e => e.ConversionTime == shunt);
            model.SelectedBusConversionTime = model.BusConversionTimes.Single(e => e.ConversionTime == bus);
            popup.SetConfigurationCommand.Execute(null);
        }

        [Fact]
        public void RailMonitorConfiguration_IsReadAndWrittenThroughThePopup()
        {
            INA226ConfigurationViewModel popup = Popup(2, 1);
            // The new popup already shows the card's setting, averaging 1, before anything is
            // written.
            Assert.Equal(INA226.AveragingMode.Average1, popup.INA226ConfigurationModel.SelectedAveragingMode.AveragingMode);
            Select(popup, INA226.AveragingMode.Average64, INA226.ConversionTime._588us, INA226.ConversionTime._2116us);

            // A second popup for the same monitor reads the written values back from the card.
            INA226ConfigurationModel readBack = Popup(2, 1).INA226ConfigurationModel;
            Assert.Equal(INA226.AveragingMode.Average64, readBack.SelectedAveragingMode.AveragingMode);
            Assert.Equal(INA226.ConversionTime._588us, readBack.SelectedShuntConversionTime.ConversionTime);
            Assert.Equal(INA226.ConversionTime._2116us, readBack.SelectedBusConversionTime.ConversionTime);
            // Monitor 0 of the same DUT keeps 1100 µs, so only monitor 1 was written.
            Assert.Equal(INA226.ConversionTime._1100us, Popup(2, 0).INA226ConfigurationModel.SelectedBusConversionTime.ConversionTime);

            // Puts monitor 1 back to averaging 1 and 1100 µs.
            Select(popup, INA226.AveragingMode.Average1, INA226.ConversionTime._1100us, INA226.ConversionTime._1100us);
        }
    }
}
