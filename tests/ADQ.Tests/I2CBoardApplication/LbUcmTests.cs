/*
 * Drives the ADQ-LB-UCM tab against the one load board a fresh bench search finds. Each test sets
 * model values, runs the matching command, then builds a second view model over the same card,
 * whose constructor reads the state back from the card. MainModel.Info collects command errors, so
 * an empty Info means every command succeeded.
 */
using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using I2CBoardApplication.ViewModels;
using Xunit;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The ADQ-LB-UCM tab's jobs through its view models and commands, on the bench's load board.
    /// </summary>
    public class LbUcmTests
    {
        /// <summary>
        /// Holds the log and busy state for every command; tests read Info for errors and set
        /// CurrentState to Busy to disable commands.
        /// </summary>
        private readonly MainModel _main = new MainModel();
        private readonly ADQ_LB_UCM_ViewModel _tab;

        public LbUcmTests()
        {
            // Search() removes and re-finds the I2C boards on board 0's module, and Single() fails
            // the test unless exactly one ADQ-LB-UCM is found.
            _tab = new ADQ_LB_UCM_ViewModel(_main, I2CBench.Search().ADQ_LB_UCMs.Single());
        }

        [Fact]
        public void Relays_AreSwitchedReadBackAndOpenedByAReset()
        {
            ADQ_LB_UCM_ModuleViewModel module1 = _tab.ADQ_LB_UCM_Model.ADQ_LB_UCM_ModuleViewModel1;
            ADQ_LB_UCM_ChannelViewModel load = module1.ADQ_LB_UCM_ModuleModel.ADQ_LB_UCM_ChannelViewModel2;
            ADQ_LB_UCM_ChannelViewModel reference = module1.ADQ_LB_UCM_ModuleModel.ADQ_LB_UCM_ChannelViewModel5;
            ADQ_LB_EXT1_ChannelViewModel custom = _tab.ADQ_LB_UCM_Model.ADQ_LB_EXT1_ModuleViewModel.ADQ_LB_EXT1_ModuleModel.ADQ_LB_EXT1_ChannelViewModel9;
            // Each model value is set before its command runs, because the command writes what the
            // model holds; a channel's load and reference relays are separate values.
            load.ADQ_LB_UCM_ChannelModel.RelayValueLoad = RelayValue.ON;
            load.ADQ_LB_UCM_SetLoadRelayCommand.Execute(null);
            reference.ADQ_LB_UCM_ChannelModel.RelayValueRef = RelayValue.ON;
            reference.ADQ_LB_UCM_SetRefRelayCommand.Execute(null);
            custom.ADQ_LB_EXT1_ChannelModel.RelayValueCustom = RelayValue.ON;
            custom.ADQ_LB_EXT1_SetCustomRelayCommand.Execute(null);

            // A second view model over the same card reads every relay back, so these asserts
            // check the card rather than the first tab's models: only the switched relays are ON,
            // while channel 2's reference relay and module 0's channel 2 stay OFF.
            ADQ_LB_UCM_Model readBack = new ADQ_LB_UCM_ViewModel(_main, ADQ_Factory.Factory.ADQ_LB_UCMs.Single()).ADQ_LB_UCM_Model;
            ADQ_LB_UCM_ModuleModel module = readBack.ADQ_LB_UCM_ModuleViewModel1.ADQ_LB_UCM_ModuleModel;
            Assert.Equal(RelayValue.ON, module.ADQ_LB_UCM_ChannelViewModel2.ADQ_LB_UCM_ChannelModel.RelayValueLoad);
            Assert.Equal(RelayValue.OFF, module.ADQ_LB_UCM_ChannelViewModel2.ADQ_LB_UCM_ChannelModel.RelayValueRef);
            Assert.Equal(RelayValue.ON, module.ADQ_LB_UCM_ChannelViewModel5.ADQ_LB_UCM_ChannelModel.RelayValueRef);
            Assert.Equal(RelayValue.OFF, readBack.ADQ_LB_UCM_ModuleViewModel0.ADQ_LB_UCM_ModuleModel.ADQ_LB_UCM_ChannelViewModel2.ADQ_LB_UCM_ChannelModel.RelayValueLoad);
            Assert.Equal(RelayValue.ON, readBack.ADQ_LB_EXT1_ModuleViewModel.ADQ_LB_EXT1_ModuleModel.ADQ_LB_EXT1_ChannelViewModel9.ADQ_LB_EXT1_ChannelModel.RelayValueCustom);
            Assert.Equal(RelayValue.OFF, readBack.ADQ_LB_EXT1_ModuleViewModel.ADQ_LB_EXT1_ModuleModel.ADQ_LB_EXT1_ChannelViewModel8.ADQ_LB_EXT1_ChannelModel.RelayValueCustom);

            // The reset opens every relay and resynchronises all five modules.
            _tab.ADQ_LB_UCM_ResetCommand.Execute(null);
            // The reset also updates the first tab's own channel models, so the relays switched
            // above read OFF without a new view model.
            Assert.Equal(RelayValue.OFF, load.ADQ_LB_UCM_ChannelModel.RelayValueLoad);
            Assert.Equal(RelayValue.OFF, reference.ADQ_LB_UCM_ChannelModel.RelayValueRef);
            Assert.Equal(RelayValue.OFF, custom.ADQ_LB_EXT1_ChannelModel.RelayValueCustom);
            Assert.Equal("", _main.Info);
        }

        [Fact]
        public void ModuleIDs_AreReadAgainstTheReferenceVoltage()
        {
            ADQ_LB_UCM_ModuleViewModel module1 = _tab.ADQ_LB_UCM_Model.ADQ_LB_UCM_ModuleViewModel1;
            ADQ_LB_UCM_ChannelModel channel3 = module1.ADQ_LB_UCM_ModuleModel.ADQ_LB_UCM_ChannelViewModel3.ADQ_LB_UCM_ChannelModel;
            // Reads module 1's IDs into resistor and power values; at the starting reference
            // voltage, channel 3 gives 100 with power 0.5.
            module1.ADQ_LB_UCM_GetIDCommand.Execute(null);
            Assert.Equal(100.0, channel3.Resistor, 9);
            Assert.Equal(0.5, channel3.Power);

            // Each module reads its IDs again against a new URef.
            _tab.ADQ_LB_UCM_Model.URef = 5.0;
            Assert.Equal(200.0, channel3.Resistor, 9);
            Assert.Equal(2.2e3 * 2, _tab.ADQ_LB_UCM_Model.ADQ_LB_UCM_ModuleViewModel3.ADQ_LB_UCM_ModuleModel.ADQ_LB_UCM_ChannelViewModel1.ADQ_LB_UCM_ChannelModel.Resistor, 9);
            _tab.ADQ_LB_UCM_Model.URef = 2.5;
            Assert.Equal(100.0, channel3.Resistor, 9);
        }

        [Fact]
        public void SignaturePopups_ShowBothUcmCards()
        {
            Assert.Contains("Serial number: UCMX-000113", _tab.ADQ_LB_UCM_Model.ADQ_UCM_X_A_Info);
            Assert.Contains("Product family: ADQ-UCM-5", _tab.ADQ_LB_UCM_Model.ADQ_UCM_X_B_Info);
            Assert.True(_tab.ADQ_LB_UCM_OpenSignatureCommandA.CanExecute(null));
            // While MainModel is busy, the signature popup command can't run.
            _main.CurrentState = MainModel.State.Busy;
            Assert.False(_tab.ADQ_LB_UCM_OpenSignatureCommandB.CanExecute(null));
        }
    }
}
