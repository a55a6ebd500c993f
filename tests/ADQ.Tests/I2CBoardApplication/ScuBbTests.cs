/*
 * Tests the ADQ-SCU-BB tab's analog outputs, accessory supplies, analog inputs and LM75A sensor,
 * plus the LM75A and signature commands of the ADQ-SCU-BB-LC tab. Writes go through a view model's
 * set commands after its model values are set. Reading back builds another view model over the
 * same card, whose constructor reads the card, so the asserts see the card's state rather than the
 * first tab's models.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using I2CBoardApplication.ViewModels;
using Xunit;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The ADQ-SCU-BB and ADQ-SCU-BB-LC tabs' jobs through their view models and commands, on the
    /// bench's cards; each test puts back what it changed on the card.
    /// </summary>
    public class ScuBbTests
    {
        private readonly MainModel _main = new MainModel();
        /// <summary>
        /// Found by a fresh search for each test instance; the tab and every read-back view model
        /// below work on this one card.
        /// </summary>
        private readonly ADQ_SCU_BB _card = I2CBench.Search().ADQ_SCU_BBs.Single();
        private readonly ADQ_SCU_BB_ViewModel _tab;

        public ScuBbTests()
        {
            _tab = new ADQ_SCU_BB_ViewModel(_main, _card);
        }

        /// <summary>
        /// Sets all five model values first, then runs the five set commands in order, each sending
        /// its model value for this channel to the card.
        /// </summary>
        private static void SetAll(ADQ_SCU_BB_AOChannelViewModel channel, ADQ_SCU_BB.Enable enable, ADQ_SCU_BB.AOGain gain, ADQ_SCU_BB.Mute mute,
                                   ADQ_SCU_BB.SeDiff seDiff, RelayValue toAI)
        {
            ADQ_SCU_BB_AOChannelModel model = channel.ADQ_SCU_BB_AOChannelModel;
            model.Enable = enable;
            model.AOGain = gain;
            model.Mute = mute;
            model.SeDiff = seDiff;
            model.AOToAI = toAI;
            foreach (ICommand command in new[] { channel.ADQ_SCU_BB_SetAnalogOutputEnableCommand, channel.ADQ_SCU_BB_SetAnalogOutputGainCommand,
                                                 channel.ADQ_SCU_BB_SetAnalogOutputMuteCommand, channel.ADQ_SCU_BB_SetAnalogOutputSeDiffCommand,
                                                 channel.ADQ_SCU_BB_SetAnalogOutputToAnalogInputCommand })
            {
                command.Execute(null);
            }
        }

        [Fact]
        public void AnalogOutputs_AreSetPerChannelAndForAll()
        {
            SetAll(_tab.ADQ_SCU_BB_AOViewModel.ADQ_SCU_BB_AOModel.ADQ_SCU_BB_AOChannelViewModelC3,
                   ADQ_SCU_BB.Enable.ON, ADQ_SCU_BB.AOGain.High, ADQ_SCU_BB.Mute.ON, ADQ_SCU_BB.SeDiff.Differential, RelayValue.ON);

            // A new view model reads the outputs from the card, so these checks see the card and
            // not the first tab's model.
            ADQ_SCU_BB_AOModel readBack = new ADQ_SCU_BB_AOViewModel(_main, _card).ADQ_SCU_BB_AOModel;
            ADQ_SCU_BB_AOChannelModel c3 = readBack.ADQ_SCU_BB_AOChannelViewModelC3.ADQ_SCU_BB_AOChannelModel;
            Assert.Equal(ADQ_SCU_BB.Enable.ON, c3.Enable);
            Assert.Equal(ADQ_SCU_BB.AOGain.High, c3.AOGain);
            Assert.Equal(ADQ_SCU_BB.Mute.ON, c3.Mute);
            Assert.Equal(ADQ_SCU_BB.SeDiff.Differential, c3.SeDiff);
            Assert.Equal(RelayValue.ON, c3.AOToAI);
            // C2 stays at its starting OFF, so a per-channel command touches only its own channel.
            Assert.Equal(ADQ_SCU_BB.Enable.OFF, readBack.ADQ_SCU_BB_AOChannelViewModelC2.ADQ_SCU_BB_AOChannelModel.Enable);

            // CAll sets every channel; the getters show it.
            SetAll(readBack.ADQ_SCU_BB_AOChannelViewModelCAll,
                   ADQ_SCU_BB.Enable.OFF, ADQ_SCU_BB.AOGain.Low, ADQ_SCU_BB.Mute.OFF, ADQ_SCU_BB.SeDiff.SingleEnded, RelayValue.OFF);
            // The CAll writes went through the read-back view model, so the first tab must be
            // synchronized before its C3 model can show OFF.
            _tab.ADQ_SCU_BB_AOViewModel.Synchronize();
            ADQ_SCU_BB_AOChannelModel shown = _tab.ADQ_SCU_BB_AOViewModel.ADQ_SCU_BB_AOModel.ADQ_SCU_BB_AOChannelViewModelC3.ADQ_SCU_BB_AOChannelModel;
            Assert.Equal(ADQ_SCU_BB.Enable.OFF, shown.Enable);
            Assert.Equal(RelayValue.OFF, shown.AOToAI);
            Assert.Equal("", _main.Info);
        }

        [Fact]
        public void AccessorySupplies_AreSwitchedReadBackAndWarmTheBoard()
        {
            ADQ_SCU_BB_AccessoryPowerSupplyModel supplies = _tab.ADQ_SCU_BB_AccessoryPowerSupplyViewModel.ADQ_SCU_BB_AccessoryPowerSupplyModel;
            // Supplies R1 and R5 are put in operation; R4 is left alone so the read-back shows an
            // untouched relay.
            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel[] relays = { supplies.ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR1, supplies.ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR5 };
            foreach (var relay in relays)
            {
                relay.ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode = Mode.InOperation;
                relay.ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand.Execute(null);
            }

            ADQ_SCU_BB_AccessoryPowerSupplyModel readBack = new ADQ_SCU_BB_AccessoryPowerSupplyViewModel(_main, _card).ADQ_SCU_BB_AccessoryPowerSupplyModel;
            Assert.Equal(Mode.InOperation, readBack.ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR5.ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode);
            Assert.Equal(Mode.NotInOperation, readBack.ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR4.ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode);
            // With the supplies on, the sensor reads 29 degrees, against the 25 the LM75A test
            // reads at the start.
            _tab.LM75AViewModel.GetLM75ATemperatureCommand.Execute(null);
            Assert.Equal(29.0, _tab.LM75AViewModel.LM75AModel.Temperature);
            Assert.Equal("", _main.Info);

            // A relay is put in or out of operation; ON is no mode of a supply.
            relays[0].ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode = Mode.ON;
            relays[0].ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand.Execute(null);
            // The invalid mode doesn't throw out of Execute; the command's exception name ends up
            // in MainModel.Info.
            Assert.Contains("ArgumentException", _main.Info);

            // Takes both supplies out of operation again so the card's state goes back for the
            // other tests.
            foreach (var relay in relays)
            {
                relay.ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode = Mode.NotInOperation;
                relay.ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand.Execute(null);
            }
        }

        [Fact]
        public void AnalogInputs_AreSetPerChannelGroupOrAllAndShownWhereTheyAgree()
        {
            ADQ_SCU_BB_AIModel inputs = _tab.ADQ_SCU_BB_AIModel;
            ADQ_SCU_BB_AIChannelViewModel c9 = inputs.ADQ_SCU_BB_AIChannelViewModelC9;
            ADQ_SCU_BB_AIChannelModel groupOne = inputs.ADQ_SCU_BB_AIChannelViewModelOne.ADQ_SCU_BB_AIChannelModel;
            // Group One shows DC while all the channels it covers are DC-coupled.
            Assert.True(groupOne.CouplingDC);

            c9.ADQ_SCU_BB_AIChannelModel.CouplingAC = true;
            // Once C9 alone goes to AC, group One's channels disagree, so the group shows neither
            // coupling, while C8 keeps DC.
            c9.ADQ_SCU_BB_SetCouplingCommand.Execute(null);
            Assert.False(groupOne.CouplingAC || groupOne.CouplingDC);
            Assert.True(inputs.ADQ_SCU_BB_AIChannelViewModelC8.ADQ_SCU_BB_AIChannelModel.CouplingDC);
            // A group compares the channels it lists: 2 and 9 differ, though 2 and 3 agree.
            ADQ_SCU_BB_AIChannelModel scattered = new ADQ_SCU_BB_AIChannelModel(inputs, ADQ_SCU_BB.AIChannel.All, new List<int> { 2, 9 });
            scattered.SyncCoupling();
            Assert.False(scattered.CouplingAC || scattered.CouplingDC);

            // A group setting reaches its eight channels.
            groupOne.AttenuationLow = false;
            // Low is cleared and High set before the command, so the group writes high
            // attenuation; C15 takes it while C16 keeps low, so the group ends before C16.
            groupOne.AttenuationHigh = true;
            inputs.ADQ_SCU_BB_AIChannelViewModelOne.ADQ_SCU_BB_SetAttenuationCommand.Execute(null);
            Assert.True(inputs.ADQ_SCU_BB_AIChannelViewModelC15.ADQ_SCU_BB_AIChannelModel.AttenuationHigh);
            Assert.True(inputs.ADQ_SCU_BB_AIChannelViewModelC16.ADQ_SCU_BB_AIChannelModel.AttenuationLow);

            ADQ_SCU_BB_AIChannelModel c0 = inputs.ADQ_SCU_BB_AIChannelViewModelC0.ADQ_SCU_BB_AIChannelModel;
            // Index 5 of the gain list and index 3 of the filter list are chosen; the read-back
            // below checks which enum values those entries sent to the card.
            c0.SelectedGain = c0.Gains[5];
            inputs.ADQ_SCU_BB_AIChannelViewModelC0.ADQ_SCU_BB_SetGainCommand.Execute(null);
            c0.SelectedFilter = c0.Filters[3];
            inputs.ADQ_SCU_BB_AIChannelViewModelC0.ADQ_SCU_BB_SetFilterCommand.Execute(null);
            ADQ_SCU_BB_AIModel readBack = new ADQ_SCU_BB_ViewModel(_main, _card).ADQ_SCU_BB_AIModel;
            Assert.Equal(ADQ_SCU_BB.Gain.dB_5, readBack.ADQ_SCU_BB_AIChannelViewModelC0.ADQ_SCU_BB_AIChannelModel.SelectedGain.EnumValue);
            Assert.Equal(ADQ_SCU_BB.Filter._318kHz_490kHz, readBack.ADQ_SCU_BB_AIChannelViewModelC0.ADQ_SCU_BB_AIChannelModel.SelectedFilter.EnumValue);
            // C0's gain now differs from the other channels, so the All model has no single gain
            // to show and leaves SelectedGain null.
            Assert.Null(readBack.ADQ_SCU_BB_AIChannelViewModelAll.ADQ_SCU_BB_AIChannelModel.SelectedGain);
            // C9's AC coupling from earlier in the test survives the later attenuation, gain and
            // filter writes.
            Assert.True(readBack.ADQ_SCU_BB_AIChannelViewModelC9.ADQ_SCU_BB_AIChannelModel.CouplingAC);
            Assert.Equal("", _main.Info);

            // All inputs back to their first settings; each write shows on every channel and group.
            ADQ_SCU_BB_AIChannelViewModel all = inputs.ADQ_SCU_BB_AIChannelViewModelAll;
            all.ADQ_SCU_BB_AIChannelModel.CouplingDC = true;
            all.ADQ_SCU_BB_SetCouplingCommand.Execute(null);
            all.ADQ_SCU_BB_AIChannelModel.AttenuationLow = true;
            all.ADQ_SCU_BB_SetAttenuationCommand.Execute(null);
            // Entry 0 of each list is the starting setting, so these writes undo the gain and
            // filter changes made above.
            all.ADQ_SCU_BB_AIChannelModel.SelectedGain = all.ADQ_SCU_BB_AIChannelModel.Gains[0];
            all.ADQ_SCU_BB_SetGainCommand.Execute(null);
            all.ADQ_SCU_BB_AIChannelModel.SelectedFilter = all.ADQ_SCU_BB_AIChannelModel.Filters[0];
            all.ADQ_SCU_BB_SetFilterCommand.Execute(null);
            Assert.True(groupOne.CouplingDC && groupOne.AttenuationLow);
            // The first tab's C0 shows the All filter write without a new read, and Filters[0] is
            // _490kHz_40kHz.
            Assert.Equal(ADQ_SCU_BB.Filter._490kHz_40kHz, c0.SelectedFilter.EnumValue);
        }

        [Fact]
        public void LM75A_IsReadOnBothBoardsAndCommandsWaitWhileBusy()
        {
            LM75AModel scuBb = _tab.LM75AViewModel.LM75AModel;
            // The LM75A model is filled when the tab is built: 25 degrees, with limits of 80 and
            // 75.
            Assert.Equal(25.0, scuBb.Temperature);
            Assert.Equal(80.0, scuBb.OverTemperature);
            Assert.Equal(75.0, scuBb.HysteresisTemperature);
            // The SCU-BB tab offers no command to set the LM75A limits.
            Assert.Null(_tab.LM75AViewModel.SetLM75ACommand);

            ADQ_SCU_BB_LC_ViewModel lc = new ADQ_SCU_BB_LC_ViewModel(_main, ADQ_Factory.Factory.ADQ_SCU_BB_LCs.Single());
            Assert.Equal(25.0, lc.LM75AViewModel.LM75AModel.Temperature);
            Assert.Equal(80.0, lc.LM75AViewModel.LM75AModel.OverTemperature);

            // Busy state disables every listed command on both tabs, so nothing starts while
            // another job runs.
            _main.CurrentState = MainModel.State.Busy;
            ICommand[] commands = { lc.LM75AViewModel.GetLM75ACommand, lc.LM75AViewModel.GetLM75ATemperatureCommand, lc.ADQ_SCU_BB_LC_OpenSignatureCommand,
                                    _tab.ADQ_SCU_BB_GetAnalogInputsCommand, _tab.ADQ_SCU_BB_OpenSignatureCommand };
            Assert.All(commands, c => Assert.False(c.CanExecute(null)));
        }
    }
}
