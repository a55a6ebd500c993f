/*
 * Drives the UCM-X tab's view model and its commands against the simulated card found by the bench
 * search. It checks the results both in the byte models and on the simulated expander. The first
 * test writes and reads ports, sets the output stage and resets. The second checks how the board's
 * B part presents ports 0 and 4.
 */
using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;
using ALLDAQ_DLL.Simulation;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Models;
using I2CBoardApplication.ViewModels;
using Xunit;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The ADQ-UCM-X tab's jobs through its view model and commands, on the bench's card; the reset
    /// puts back what the test changed.
    /// </summary>
    public class UcmXTests
    {
        private readonly MainModel _main = new MainModel();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own factory and
        /// simulated card. The card's Expander shows the output stage actually set.
        /// </summary>
        private readonly ADQ_Factory _factory = I2CBench.Search();
        private readonly SimUcmXCard _sim = I2CBench.SimCard<SimUcmXCard>();

        [Fact]
        public void Ports_AreWrittenReadConfiguredAndReset()
        {
            ADQ_UCM_X_ViewModel tab = new ADQ_UCM_X_ViewModel(_main, _factory.ADQ_UCM_Xes.Single());
            ADQ_UCM_X_Model model = tab.ADQ_UCM_X_Model;
            ByteViewModel port2 = model.PortTwoByteViewModel;
            Assert.Equal("Port 2", port2.ByteModel.Header);
            port2.ByteModel.ByteValue = 0x3C;
            port2.SetCommand.Execute(null);
            model.PortFourByteViewModel.ByteModel.ByteValue = 0x81;
            model.PortFourByteViewModel.SetCommand.Execute(null);
            // Clearing the model first proves that the 0x3C read by Get comes from the card, not
            // from the earlier Set.
            port2.ByteModel.ByteValue = 0;
            port2.GetCommand.Execute(null);
            Assert.Equal(0x3C, port2.ByteModel.ByteValue);
            // A second view model on the same card reads 0x81 for port 4, so the value is held by
            // the card rather than by the first model.
            Assert.Equal(0x81, new ADQ_UCM_X_ViewModel(_main, _factory.ADQ_UCM_Xes.Single()).ADQ_UCM_X_Model.PortFourByteViewModel.ByteModel.ByteValue);

            // Ports 0 and 4 get the output stage chosen in the model (open drain at first).
            tab.ADQ_UCM_X_SetOutStructureConfigCommand.Execute(null);
            Assert.Equal(PCA9698.OutStructureConfig.OpenDrain, _sim.Expander.OutStructureConfigs[0]);
            // Port 1 stays push-pull, so only ports 0 and 4 take the model's choice.
            Assert.Equal(PCA9698.OutStructureConfig.PushPull, _sim.Expander.OutStructureConfigs[1]);
            Assert.Equal(PCA9698.OutStructureConfig.OpenDrain, _sim.Expander.OutStructureConfigs[4]);
            Assert.Equal("", _main.Info);

            // The reset brings the power-on state back and the view model reads it.
            tab.ADQ_UCM_X_ResetCommand.Execute(null);
            Assert.Equal(0, port2.ByteModel.ByteValue);
            Assert.Equal(0, model.PortFourByteViewModel.ByteModel.ByteValue);
            Assert.Equal(PCA9698.OutStructureConfig.PushPull, _sim.Expander.OutStructureConfigs[0]);
        }

        [Fact]
        public void Ucm5_ShowsPortsZeroAndFourAsInputs()
        {
            ADQ_UCM_X_Model model = new ADQ_UCM_X_ViewModel(_main, _factory.ADQ_LB_UCMs.Single().ADQ_UCM_X_B).ADQ_UCM_X_Model;
            // On this part port 0 is disabled and port 1 stays enabled. Port 4 offers a Get button
            // and reads 0xFF.
            Assert.False(model.PortZeroByteViewModel.ByteModel.IsEnabled);
            Assert.True(model.PortFourByteViewModel.ByteModel.ShowGetButton);
            Assert.Equal(0xFF, model.PortFourByteViewModel.ByteModel.ByteValue);
            Assert.True(model.PortOneByteViewModel.ByteModel.IsEnabled);
        }
    }
}
