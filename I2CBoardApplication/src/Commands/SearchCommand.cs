/*
 * Runs a search for I2C boards behind the selected I2C module and turns each board found into a
 * tab in the main model. Execute clears tabs from earlier searches, marks the model Busy and runs
 * the factory search on a worker task. When the factory's XML-file flag is off, the search calls
 * back into cbFuncAdq63_153, which blocks that worker while a reset-counts dialog runs on its own
 * STA thread. After the search, Execute logs what the factory found and calls CreateViews.
 * CreateViews builds one tab per board and records each board's factory signature in a list shared
 * with the creator of the command.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using I2CBoardApplication.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Command object that a WPF control can bind to; the searching flag and the model's
    /// CurrentState together decide when it may run.
    /// </summary>
    public class SearchCommand : Command
    {
        /// <summary>
        /// Shared model that receives the log lines, the state changes and the tabs.
        /// </summary>
        private MainModel mainModel;

        /// <summary>
        /// Stores the caller's list reference, so signatures added by AddFactorySignature are
        /// visible to whoever built the command.
        /// </summary>
        private List<StructFactorySignature> factorySignatures;

        // true while a search runs, also while the reset-counts dialog has set the state to Ready
        private bool searching;

        /// <summary>
        /// Keeps both references as given; the command never replaces them.
        /// </summary>
        public SearchCommand(MainModel mainModel, List<StructFactorySignature> factorySignatures)
        {
            this.mainModel = mainModel;
            this.factorySignatures = factorySignatures;
        }

        /// <summary>
        /// Determines whether this command module can be executed.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            // Both checks are needed, because cbFuncAdq63_153 sets the state to Ready during a
            // search; the searching flag keeps the command disabled then.
            return mainModel.CurrentState == MainModel.State.Ready && !searching;
        }

        /// <summary>
        /// Callback handed to SearchI2CBoards, so it runs on the Task.Run worker, not the UI
        /// thread. It shows a reset-counts dialog for the given board and blocks until the dialog
        /// closes, then returns 0 so the search can go on.
        /// </summary>
        private uint cbFuncAdq63_153(ADQ_63_153 adq63)
        {
            try
            {
                // Ready lets the dialog's view model work with the model during the search, while
                // the searching flag still blocks a second search.
                mainModel.CurrentState = MainModel.State.Ready;

                // The WPF window needs an STA thread with a running dispatcher, and the search
                // worker is neither, so the dialog gets a dedicated thread.
                var newWindowThread = new Thread(new ThreadStart(() =>
                {
                    // Installs a dispatcher context on the new thread so awaits inside the
                    // dialog's code resume on this thread.
                    SynchronizationContext.SetSynchronizationContext(
                    new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));

                    // Passes true as the third argument; the tabs built in CreateViews pass false
                    // for the same view model type.
                    ADQ_63_PopupView adq63_ResetCounts_PopupView = new ADQ_63_PopupView
                    {
                        DataContext = new ADQ_63_ViewModel(mainModel, adq63, true)
                    };
                    // When the window closes, this queues a shutdown of the thread's dispatcher.
                    // Dispatcher.Run below then processes that shutdown and returns, which lets
                    // the thread end.
                    adq63_ResetCounts_PopupView.Closed += (sender, e)
                        => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    // ShowDialog blocks this thread until the user closes the window.
                    adq63_ResetCounts_PopupView.ShowDialog();
                    // Pumps the queued work, including the shutdown request from the Closed
                    // handler, so the thread can exit.
                    Dispatcher.Run();
                
                }));

                // The apartment state must be set before Start; WPF windows cannot be created on
                // an MTA thread.
                newWindowThread.SetApartmentState(ApartmentState.STA);
                // A background thread does not keep the process alive if the application exits
                // while the dialog is open.
                newWindowThread.IsBackground = true;
                newWindowThread.Start();
                // Join blocks the search worker until the dialog thread ends, so the search
                // resumes only after the dialog is closed.
                newWindowThread.Join();
            }
            finally
            {
                // Restores Busy even if the dialog thread throws, because the search is still
                // running when the callback returns.
                mainModel.CurrentState = MainModel.State.Busy;
            }

            return 0;
        }

        /// <summary>
        /// Async void, so exceptions do not reach the caller; the catch below turns them into log
        /// lines. The finally block returns the model to Ready and clears the flag on every path.
        /// </summary>
        public override async void Execute(object parameter)
        {
            // Tab IDs from CreateID are at least 1000, so this removes tabs left by earlier
            // searches. ToList captures the IDs first, so TabItems is not enumerated while it is
            // being changed.
            foreach (uint id in mainModel.TabItems.Where(tb => tb.ID >= 1000).Select(tb => tb.ID).ToList())
            {
                mainModel.RemoveTabItem(id);
            }

            try
            {
                // Set before any awaited work so CanExecute rejects a second search while this one
                // runs.
                searching = true;
                mainModel.CurrentState = MainModel.State.Busy;

                var factory = ADQ_Factory.Factory;
                
                // Must come before RemoveI2CBoards and SearchI2CBoards, which both need the module
                // cast to I2CModule.
                if (!(mainModel.SelectedModule is I2CModule))
                    throw new Exception("Selected module has an invalid type. It must be an I2C module.");

                // Clears the factory's earlier results for this module, so the lists read below
                // hold only this search's boards.
                factory.RemoveI2CBoards(mainModel.SelectedModule as I2CModule);
                
                // With the XML-file flag set, the factory's default callback is used and no dialog
                // appears; otherwise each callback opens the reset-counts dialog.
                if (factory.ADQ63_153_UseXMLFile)
                    await Task.Run(() => factory.SearchI2CBoards(mainModel.SelectedModule as I2CModule, factory.DelCbDefault));
                else
                    await Task.Run(() => factory.SearchI2CBoards(mainModel.SelectedModule as I2CModule, cbFuncAdq63_153));

                mainModel.AddInfo("Search results:");

                // Collects eleven board lists into one list so a single loop can log them;
                // ADQ_LB_UCMs are left out and logged separately.
                List<I2CDevice> i2cDevices = new List<I2CDevice>();

                foreach (var adq_SCU_BB in factory.ADQ_SCU_BBs)
                    i2cDevices.Add(adq_SCU_BB);
                foreach (var adq_SCU_BB_LC in factory.ADQ_SCU_BB_LCs)
                    i2cDevices.Add(adq_SCU_BB_LC);
                foreach (var adq_CDI_BB in factory.ADQ_CDI_BBs)
                    i2cDevices.Add(adq_CDI_BB);
                foreach (var adq_SCU_PB_50 in factory.ADQ_SCU_PB_50s)
                    i2cDevices.Add(adq_SCU_PB_50);
                foreach (var adq_SCU_PB_50_Rev2 in factory.ADQ_SCU_PB_50_Rev2s)
                    i2cDevices.Add(adq_SCU_PB_50_Rev2);
                foreach (var adq_31_RB_X in factory.ADQ_31_RB_Xes)
                    i2cDevices.Add(adq_31_RB_X);
                foreach (var adq_4X in factory.ADQ_4Xes)
                    i2cDevices.Add(adq_4X);
                foreach (var adq_61 in factory.ADQ_61s)
                    i2cDevices.Add(adq_61);
                foreach (var adq_63_153 in factory.ADQ_63s)
                    i2cDevices.Add(adq_63_153);
                foreach (var adq_ucm_X in factory.ADQ_UCM_Xes)
                    i2cDevices.Add(adq_ucm_X);
                foreach (var adq_SCU_ADJ in factory.ADQ_SCU_ADJs)
                    i2cDevices.Add(adq_SCU_ADJ);

                // dynamic resolves FactorySignature and i2CModule at run time on each board's
                // concrete type, since the list is typed as I2CDevice.
                foreach (dynamic device in i2cDevices)
                {
                    // A board whose signature has a null ProductFamily is logged under the fixed
                    // name ADQ-CDI-BB instead of a family string.
                    if (device.FactorySignature.ProductFamily == null)
                        mainModel.AddInfo($"Found ADQ-CDI-BB  @ {device.i2CModule.Name}.");
                    else
                        mainModel.AddInfo($"Found {device.FactorySignature.StringProductFamily}  @ {device.i2CModule.Name}.");
                }

                foreach (var adq_LB_UCM in factory.ADQ_LB_UCMs)
                        mainModel.AddInfo($"Found ADQ-LB-UCM  @ {adq_LB_UCM.i2CModule.Name}.");

                // An empty line separates this search's results in the log.
                mainModel.AddInfo("");

                // Ready is set before the tabs are built; the finally block sets it again on the
                // exception path.
                mainModel.CurrentState = MainModel.State.Ready;

                CreateViews();
            }
            catch (Exception ex)
            {
                // Errors from the type check, the search or the view creation end up as a log line
                // instead of escaping the async void method.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
            finally
            {
                searching = false;
                mainModel.CurrentState = MainModel.State.Ready;
            }
        }

        /// <summary>
        /// For each board family, in a fixed order, this records the board's signature, builds a
        /// tab header with an ID, a color and a title, and adds the tab with its view and view
        /// model to TabItems. It then logs every device the factory could not identify.
        /// </summary>
        private void CreateViews()
        {
            foreach (var item in ADQ_Factory.Factory.ADQ_SCU_BBs)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                // The ID comes from the selected module, not the board, so all tabs from one
                // search share the same ID.
                var adqSCU_BB_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-SCU-BB")
                {
                    Content = new ADQ_SCU_BB_View
                    {
                        DataContext = new ADQ_SCU_BB_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adqSCU_BB_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_SCU_BB_LCs)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                var adqSCU_BB_LC_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-SCU-BB-LC")
                {
                    Content = new ADQ_SCU_BB_LC_View
                    {
                        DataContext = new ADQ_SCU_BB_LC_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adqSCU_BB_LC_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_CDI_BBs)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                var adqCDI_BB_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-CDI-BB")
                {
                    Content = new ADQ_CDI_BB_View
                    {
                        DataContext = new ADQ_CDI_BB_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adqCDI_BB_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_SCU_PB_50s)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                var adq_SCU_PB_50_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-SCU-PB-50")
                {
                    Content = new ADQ_SCU_PB_50_View
                    {
                        DataContext = new ADQ_SCU_PB_50_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_SCU_PB_50_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_SCU_PB_50_Rev2s)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                // The title ADQ-SCU-PB-50 is shared with the tab for the first revision.
                var adq_SCU_PB_50_Rev2_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-SCU-PB-50")
                {
                    Content = new ADQ_SCU_PB_50_Rev2_View
                    {
                        DataContext = new ADQ_SCU_PB_50_Rev2_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_SCU_PB_50_Rev2_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_31_RB_Xes)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                // The title is the description of the board's Version enum value, not a fixed
                // name.
                var adq_31_RB_X_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"{EnumDescription.GetDescription(item.Version)}")
                {
                    Content = new ADQ_SCU_RB_X_View
                    {
                        DataContext = new ADQ_SCU_RB_X_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_31_RB_X_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_4Xes)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                var adq_4X_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    EnumDescription.GetDescription(item.Version))
                {
                    Content = new ADQ_4X_View
                    {
                        DataContext = new ADQ_4X_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_4X_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_61s)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                var adq_61_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-61")
                {
                    Content = new ADQ_61_View
                    {
                        DataContext = new ADQ_61_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_61_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_63s)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                // The title is the product family string read from the board's signature.
                var adq63_153_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"{item.FactorySignature.StringProductFamily}")
                {
                    Content = new ADQ_63_View
                    {
                        DataContext = new ADQ_63_ViewModel(mainModel, item, false)
                    }
                };
                 
                mainModel.TabItems.Add(adq63_153_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_UCM_Xes)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                var adq_UCM_X_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"{EnumDescription.GetDescription(item.Version)}")
                {
                    Content = new ADQ_UCM_X_View
                    {
                        DataContext = new ADQ_UCM_X_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_UCM_X_view);
            }

            // A board pair has two signatures, and both are recorded before its single tab is
            // built.
            foreach (var item in ADQ_Factory.Factory.ADQ_LB_UCMs)
            {
                if (!AddFactorySignature(item.ADQ_UCM_X_A.FactorySignature))
                    continue;
                if (!AddFactorySignature(item.ADQ_UCM_X_B.FactorySignature))
                    continue;

                var adq_LB_UCM_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-LB-UCM")
                {
                    Content = new ADQ_LB_UCM_View
                    {
                        DataContext = new ADQ_LB_UCM_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_LB_UCM_view);
            }

            foreach (var item in ADQ_Factory.Factory.ADQ_SCU_ADJs)
            {
                if (!AddFactorySignature(item.FactorySignature)) continue;

                var adq_SCU_ADJ_view = new TabItemHeaderModel(
                    CreateID(mainModel.SelectedModule),
                    ViewColors.GetColorWithModule(item.i2CModule),
                    $"ADQ-SCU-ADJ")
                {
                    Content = new ADQ_SCU_ADJ_View
                    {
                        DataContext = new ADQ_SCU_ADJ_ViewModel(mainModel, item)
                    }
                };

                mainModel.TabItems.Add(adq_SCU_ADJ_view);
            }

            // Only log lines come from unidentified devices; no tab is built for them.
            foreach (var unidentifiedI2CDevice in ADQ_Factory.Factory.UnidentifiedDevices)
            {
                // Only the five states listed get a message; any other state is skipped without a
                // log line.
                switch (unidentifiedI2CDevice.State)
                {
                    case UnidentifiedDevice.IdentificationState.UnknownFactorySignatureFound:
                        mainModel.AddInfo($"Found non-ALLDAQ-device (unknown EEPROM signature) @ { unidentifiedI2CDevice.i2CModule.Name }, path { unidentifiedI2CDevice.StringI2CPath } ! ");
                        break;
                    case UnidentifiedDevice.IdentificationState.NoEEPROMFound:
                        mainModel.AddInfo($"Found non-ALLDAQ-device (no EEPROM) @ { unidentifiedI2CDevice.i2CModule.Name }, path { unidentifiedI2CDevice.StringI2CPath } ! ");
                        break;
                    case UnidentifiedDevice.IdentificationState.EEPROMNotFormattedFound:
                        mainModel.AddInfo($"Found device with unformatted EEPROM @ { unidentifiedI2CDevice.i2CModule.Name }, path { unidentifiedI2CDevice.StringI2CPath } ! ");
                        break;
                    case UnidentifiedDevice.IdentificationState.NoBoardFound:
                        mainModel.AddInfo($"Found device with no EEPROM @ { unidentifiedI2CDevice.i2CModule.Name }, path { unidentifiedI2CDevice.StringI2CPath } ! ");
                        break;
                    case UnidentifiedDevice.IdentificationState.Failed:
                        mainModel.AddInfo($"Found device with unknown state @ { unidentifiedI2CDevice.i2CModule.Name }, path { unidentifiedI2CDevice.StringI2CPath } ! ");
                        break;
                }
            }
        }

        /// <summary>
        /// Appends the signature only when the list has no equal entry, so each signature is stored
        /// once; Contains uses the struct's equality.
        /// </summary>
        private bool AddFactorySignature(StructFactorySignature factorySignature)
        {
            if (!factorySignatures.Contains(factorySignature))
                factorySignatures.Add(factorySignature);

            return true;
        }

        /// <summary>
        /// Encodes board and module into one ID: board index 0 and module index 2 give (0 + 1) *
        /// 1000 + 2 = 1002. Adding 1 keeps every ID at 1000 or more, which is what the cleanup in
        /// Execute filters on.
        /// </summary>
        private uint CreateID(Module module) => ((module.BoardIndex + 1) * 1000) + module.ModuleIndex;
    }
}
