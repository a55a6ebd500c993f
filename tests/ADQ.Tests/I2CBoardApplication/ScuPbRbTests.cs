/*
 * Tests the ADQ-SCU-PB-50 (Rev2) power board and the ADQ-31-RB-X relay board through their tabs. A
 * relay is switched by setting its model's Mode and running its set command. Another view model
 * over the same card then reads the state back, and for the relay board the simulated card's relay
 * value is checked too. A helper gathers a group's relay view models by reflection, so a test can
 * switch every relay without naming each one.
 */
using System.Collections.Generic;
using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Simulation;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using I2CBoardApplication.ViewModels;
using Xunit;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The ADQ-SCU-PB-50 (Rev2) and ADQ-31-RB-X tabs' jobs through their view models and commands,
    /// on the bench's cards; each test puts back what it changed on the card.
    /// </summary>
    public class ScuPbRbTests
    {
        private readonly MainModel _main = new MainModel();
        /// <summary>
        /// Searched once per test instance; all three tests take their module or cards from this
        /// factory.
        /// </summary>
        private readonly ADQ_Factory _factory = I2CBench.Search();

        /// <summary>
        /// Mode is set first because the command sends the model's current Mode.
        /// </summary>
        private static void Switch(ADQ_SCU_PB_50_Rev2_AuxRelayViewModel relay, Mode mode)
        {
            relay.ADQ_SCU_PB_50_Rev2_AuxRelayModel.Mode = mode;
            relay.ADQ_SCU_PB_50_Rev2_SetRelayCommand.Execute(null);
        }

        [Fact]
        public void PowerBoard_SwitchesRelaysAndReadsTheAuxiliarySupplies()
        {
            ADQ_SCU_PB_50_Rev2_Model model = new ADQ_SCU_PB_50_Rev2_ViewModel(_main, _factory.ADQ_SCU_PB_50_Rev2s.Single()).ADQ_SCU_PB_50_Rev2_Model;
            ADQ_SCU_PB_50_Rev2_AuxRelayViewModel aux3 = model.ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux3;
            ADQ_SCU_PB_50_Rev2_RelayViewModel ru0 = model.ADQ_SCU_PB_50_Rev2_RelayViewModel_RU0;
            Switch(aux3, Mode.ON);
            ru0.ADQ_SCU_PB_50_Rev2_RelayModel.Mode = Mode.ON;
            ru0.ADQ_SCU_PB_50_Rev2_SetRelayCommand.Execute(null);

            // RU Aux 3 switches 12 V onto 240 Ω.
            aux3.ADQ_SCU_PB_50_Rev2_SingleReadCommand.Execute(null);
            ADQ_SCU_PB_50_Rev2_AuxRelayModel reading = aux3.ADQ_SCU_PB_50_Rev2_AuxRelayModel;
            // The expected values use the same 0.000 pattern under the current culture, so the
            // test does not depend on the decimal separator.
            Assert.Equal(12.0.ToString("0.000"), reading.Voltage);
            Assert.Equal(0.05.ToString("0.000"), reading.Current);
            Assert.Equal(0.6.ToString("0.000"), reading.Power);
            Assert.Equal("RU Aux 3", reading.RelayLabel);

            // A new tab reads the relays back.
            ADQ_SCU_PB_50_Rev2_Model readBack = new ADQ_SCU_PB_50_Rev2_ViewModel(_main, _factory.ADQ_SCU_PB_50_Rev2s.Single()).ADQ_SCU_PB_50_Rev2_Model;
            Assert.Equal(Mode.ON, readBack.ADQ_SCU_PB_50_Rev2_RelayViewModel_RU0.ADQ_SCU_PB_50_Rev2_RelayModel.Mode);
            // RU1 and RU Aux 2 were not touched and read back OFF, so each command switched only
            // its own relay.
            Assert.Equal(Mode.OFF, readBack.ADQ_SCU_PB_50_Rev2_RelayViewModel_RU1.ADQ_SCU_PB_50_Rev2_RelayModel.Mode);
            Assert.Equal(Mode.ON, readBack.ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux3.ADQ_SCU_PB_50_Rev2_AuxRelayModel.Mode);
            Assert.Equal(Mode.OFF, readBack.ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux2.ADQ_SCU_PB_50_Rev2_AuxRelayModel.Mode);
            Assert.Equal("", _main.Info);

            // Switching RU Aux 3 back and reading again gives 0 V, and RU0 is opened, leaving
            // these relays off on the card.
            Switch(aux3, Mode.OFF);
            aux3.ADQ_SCU_PB_50_Rev2_SingleReadCommand.Execute(null);
            Assert.Equal(0.0.ToString("0.000"), reading.Voltage);
            ru0.ADQ_SCU_PB_50_Rev2_RelayModel.Mode = Mode.OFF;
            ru0.ADQ_SCU_PB_50_Rev2_SetRelayCommand.Execute(null);

            // The ADQ-SCU-PB-50 tab without Rev2 is checked only for its signature header.
            Assert.Equal("ADQ-SCU-PB-50", new ADQ_SCU_PB_50_ViewModel(_main, _factory.ADQ_SCU_PB_50s.Single()).FactorySignatureViewModel.FactorySignatureModel.HeaderContent);
        }

        /// <summary>
        /// Collects every public property of type ADQ_SCU_RB_X_RelayViewModel on a group model; the
        /// tests treat the result as a set, so the order GetProperties returns doesn't matter.
        /// </summary>
        private static List<ADQ_SCU_RB_X_RelayViewModel> Relays(object groupModel) =>
            groupModel.GetType().GetProperties().Where(p => p.PropertyType == typeof(ADQ_SCU_RB_X_RelayViewModel))
                      .Select(p => (ADQ_SCU_RB_X_RelayViewModel)p.GetValue(groupModel)).ToList();

        [Fact]
        public void RelayBoard_SwitchesEachRelayAndAResetOpensThemAll()
        {
            ADQ_SCU_RB_X_ViewModel tab = new ADQ_SCU_RB_X_ViewModel(_main, _factory.ADQ_31_RB_Xes.Single());
            ADQ_SCU_RB_X_Model model = tab.ADQ_SCU_RB_X_Model;
            // The bench's board is a version 450: 16 relays in group C0, 8 in group C1.
            Assert.Null(model.ADQ_SCU_RB_X_16RelaysViewModelC1);
            List<ADQ_SCU_RB_X_RelayViewModel> relays = Relays(model.ADQ_SCU_RB_X_16RelaysViewModelC0.ADQ_SCU_RB_X_16RelayModel)
                .Concat(Relays(model.ADQ_SCU_RB_X_8RelaysViewModelC1.ADQ_SCU_RB_X_8RelayModel)).ToList();
            // 24 distinct Relay values show that no relay was collected twice and that no relay is
            // shared between the groups.
            Assert.Equal(24, relays.Select(r => r.ADQ_SCU_RB_X_RelayModel.Relay).Distinct().Count());
            Assert.All(relays, r => Assert.Equal(Mode.OFF, r.ADQ_SCU_RB_X_RelayModel.Mode));

            foreach (ADQ_SCU_RB_X_RelayViewModel relay in relays)
            {
                relay.ADQ_SCU_RB_X_RelayModel.Mode = Mode.ON;
                relay.ADQ_SCU_RB_X_SetRelayCommand.Execute(null);
            }
            // After all 24 relays are switched on, the simulated card's relay value is 0x00FFFFFF,
            // which has its low 24 bits set.
            Assert.Equal((ADQ_31_RB_X.RelayRB)0x00FFFFFF, I2CBench.SimCard<SimRbXCard>().Relays);
            ADQ_SCU_RB_X_Model readBack = new ADQ_SCU_RB_X_ViewModel(_main, _factory.ADQ_31_RB_Xes.Single()).ADQ_SCU_RB_X_Model;
            Assert.All(Relays(readBack.ADQ_SCU_RB_X_8RelaysViewModelC1.ADQ_SCU_RB_X_8RelayModel), r => Assert.Equal(Mode.ON, r.ADQ_SCU_RB_X_RelayModel.Mode));

            // The reset turns the card's relays off and also updates the first tab's relay models,
            // so no new read is needed.
            tab.ADQ_SCU_RB_X_ResetCommand.Execute(null);
            Assert.All(relays, r => Assert.Equal(Mode.OFF, r.ADQ_SCU_RB_X_RelayModel.Mode));
            Assert.Equal("", _main.Info);
        }

        [Fact]
        public void RelayBoard600_HasTwoGroupsOf16()
        {
            I2CModule module = _factory.I2CModules.First(m => m.BoardIndex == 0);
            // A board built over its own version 600 simulated card, outside the search, so the
            // bench's card isn't changed.
            ADQ_31_RB_X board = new ADQ_31_RB_X(module, new SimRbXCard("RBX-600", ADQ_31_RB_X.Adq31RBXBoardVersion.AdqRBXBoardVersion600));
            ADQ_SCU_RB_X_ViewModel tab = new ADQ_SCU_RB_X_ViewModel(_main, board);
            Assert.Null(tab.ADQ_SCU_RB_X_Model.ADQ_SCU_RB_X_8RelaysViewModelC1);
            ADQ_SCU_RB_X_RelayViewModel last = tab.ADQ_SCU_RB_X_Model.ADQ_SCU_RB_X_16RelaysViewModelC1.ADQ_SCU_RB_X_16RelayModel.ADQ_SCU_RB_X_RelayViewModelR15;
            // Relay R15 of the second 16-relay group maps to C1R15.
            Assert.Equal(ADQ_31_RB_X.RelayRB.C1R15, last.ADQ_SCU_RB_X_RelayModel.Relay);
            Assert.Equal("ADQ-31-RB-600", tab.FactorySignatureViewModel.FactorySignatureModel.HeaderContent);

            // Busy state disables both the relay command and the reset command.
            _main.CurrentState = MainModel.State.Busy;
            Assert.False(last.ADQ_SCU_RB_X_SetRelayCommand.CanExecute(null));
            Assert.False(tab.ADQ_SCU_RB_X_ResetCommand.CanExecute(null));
        }
    }
}
