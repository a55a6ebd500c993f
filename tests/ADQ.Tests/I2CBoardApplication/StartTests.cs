/*
 * Drives the main window's search and remove commands on the bench. The search runs
 * asynchronously, so the helper polls MainModel until it is Ready and the log shows a result. The
 * constructor has the ADQ-63/153 settings taken from the XML file so that no popup blocks the
 * search. Dispose, which xUnit calls after each test, turns that off again and searches the bench
 * so later tests find all the cards.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using Xunit;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// Search and remove as the main window joins them, on the bench. Creating the board views
    /// needs WPF, which Mono lacks: that last step of a search fails here and is logged.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own main window view model, while _factory is the shared
        /// ADQ_Factory.Factory instance.
        /// </summary>
        private readonly MainWindowViewModel _start = new MainWindowViewModel();
        private readonly ADQ_Factory _factory = ADQ_Factory.Factory;

        public StartTests()
        {
            // The ADQ-63/153 settings are taken without the popup window.
            _factory.ADQ63_153_UseXMLFile = true;
        }

        public void Dispose()
        {
            _factory.ADQ63_153_UseXMLFile = false;
            I2CBench.Search();
        }

        private MainModel Main => _start.MainModel;

        /// <summary>
        /// Runs the asynchronous search and waits until its log is complete.
        /// </summary>
        private void Search(Module module)
        {
            Main.SelectedModule = module;
            Assert.True(_start.SearchCommand.CanExecute(null));
            _start.SearchCommand.Execute(null);
            Stopwatch watch = Stopwatch.StartNew();
            // Keeps waiting while the state isn't Ready, or while the log has neither a found card
            // nor the invalid-type error; && binds tighter than ||.
            while (Main.CurrentState != MainModel.State.Ready || !Main.Info.Contains("Found") && !Main.Info.Contains("invalid type"))
            {
                // Fails with the log as its message once 10 seconds have passed.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), Main.Info);
                Thread.Sleep(20);
            }
            // Gives the rest of the log time to arrive before the asserts read it.
            Thread.Sleep(100);
        }

        [Fact]
        public void Search_OnAnI2CModuleLogsEveryCardAndTheUnidentifiedDevice()
        {
            I2CModule module = _start.I2CModules.First(m => m.BoardIndex == 0);
            Search(module);

            Assert.Equal(MainModel.State.Ready, Main.CurrentState);
            Assert.Contains("Search results:", Main.Info);
            foreach (string family in new[] { "ADQ-42", "ADQ-44", "ADQ-48", "ADQ-63/153" })
            {
                Assert.Contains($"Found {family}  @ {module.Name}.", Main.Info);
            }
            Assert.Contains($"Found ADQ-LB-UCM  @ {module.Name}.", Main.Info);
            // The factory now holds three ADQ_4X cards and one ADQ-CDI-BB card, and exactly one
            // unidentified device sits on this module.
            Assert.Equal(3, _factory.ADQ_4Xes.Count);
            Assert.Single(_factory.ADQ_CDI_BBs);
            Assert.Single(_factory.UnidentifiedDevices, d => d.i2CModule == module);
        }

        [Fact]
        public void Search_WithoutAnI2CModuleReportsTheErrorAndEndsReady()
        {
            Search(null);
            Assert.Contains("Selected module has an invalid type. It must be an I2C module.", Main.Info);
            Assert.Equal(MainModel.State.Ready, Main.CurrentState);

            // An AI module isn't an I2C module either, so the log now holds the invalid-type error
            // twice; splitting on it gives that count plus one pieces.
            Search(_factory.AIModules[0]);
            Assert.Equal(2, Main.Info.Split(new[] { "invalid type" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void Remove_DropsTheCardsTheirTabsAndTheSignatures()
        {
            // The bench is searched first so that there are cards for the remove to drop.
            I2CBench.Search();
            _start.FactorySignatures.Add(_factory.ADQ_4Xes[0].FactorySignature);
            // The ADQ-42 tab with ID 1002 is expected to go, and the tab with ID 7 to stay.
            Main.TabItems.Add(new TabItemHeaderModel(1002, "LightBlue", "ADQ-42"));
            Main.TabItems.Add(new TabItemHeaderModel(7, "LightBlue", "kept"));

            Assert.True(_start.RemoveI2CBoardsCommand.CanExecute(null));
            _start.RemoveI2CBoardsCommand.Execute(null);

            Assert.Empty(_factory.ADQ_4Xes);
            Assert.Empty(_factory.ADQ_CDI_BBs);
            Assert.Empty(_start.FactorySignatures);
            Assert.Equal(new uint[] { 7 }, Main.TabItems.Select(t => t.ID));
            Assert.Contains("Remove all I2C boards.", Main.Info);
        }
    }
}
