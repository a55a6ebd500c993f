using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using Xunit;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The ADQ-61 and ADQ-63/153 tabs' jobs through their view models and commands, on the bench's
    /// cards; each test puts back what it changed on the card.
    /// </summary>
    public class Adq61And63Tests
    {
        private readonly MainModel _main = new MainModel();

        [Fact]
        public void Adq61_WritesDOAndReadsItBackOnDOAndDI()
        {
            ADQ_61 card = I2CBench.Search().ADQ_61s.Single();
            ADQ_61_ViewModel tab = new ADQ_61_ViewModel(_main, card);
            Assert.Equal(0, tab.ADQ_61_Model.ValueDO);
            tab.ADQ_61_Model.ValueDO = 0x5A;
            tab.ADQ_61_WriteDOCommand.Execute(null);

            // A new tab reads both ports; the loopback plug brings DO back on DI.
            ADQ_61_ViewModel readBack = new ADQ_61_ViewModel(_main, card);
            Assert.Equal(0x5A, readBack.ADQ_61_Model.ValueDO);
            Assert.Equal(0x5A, readBack.ADQ_61_Model.ValueDI);
            Assert.Contains(readBack.FactorySignatureViewModel.FactorySignatureModel.BoardInformation, i => i.Content == "61-000111");
            Assert.Equal("", _main.Info);

            tab.ADQ_61_Model.ValueDO = 0;
            tab.ADQ_61_WriteDOCommand.Execute(null);
            tab.ADQ_61_ReadDICommand.Execute(null);
            Assert.Equal(0, tab.ADQ_61_Model.ValueDI);
        }

        [Fact]
        public void Adq63_PopupDuringTheSearchSetsTheBusAndTheTabShowsIt()
        {
            // The search calls back for the card; the popup's view model sets buffer and pull-ups.
            ADQ_Factory factory = ADQ_Factory.Factory;
            I2CModule module = factory.I2CModules.First(m => m.BoardIndex == 0);
            ADQ_63_ViewModel popup = null;
            factory.RemoveI2CBoards(module);
            factory.SearchI2CBoards(module, adq63 =>
            {
                popup = new ADQ_63_ViewModel(_main, adq63, true);
                popup.ADQ_63_Model.Buffer = true;
                popup.ADQ_63_Model.Pullup = ADQ_63_153.Pullup.R4k7;
                popup.ADQ_63_SetSettingsCommand.Execute(null);
                return 0;
            });
            Assert.True(popup.IsPopup);

            ADQ_63_ViewModel tab = new ADQ_63_ViewModel(_main, factory.ADQ_63s.Single(), false);
            Assert.False(tab.IsPopup);
            Assert.True(tab.ADQ_63_Model.Buffer);
            Assert.Equal(ADQ_63_153.Pullup.R4k7, tab.ADQ_63_Model.Pullup);
            Assert.Equal("ADQ-63/153", tab.FactorySignatureViewModel.FactorySignatureModel.HeaderContent);
            Assert.Equal("", _main.Info);

            tab.ADQ_63_Model.Buffer = false;
            tab.ADQ_63_Model.Pullup = ADQ_63_153.Pullup.None;
            tab.ADQ_63_SetSettingsCommand.Execute(null);
            _main.CurrentState = MainModel.State.Busy;
            Assert.False(tab.ADQ_63_GetSettingsCommand.CanExecute(null));
        }
    }
}
