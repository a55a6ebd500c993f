/*
 * The main window's view model. The constructor loads the user settings, then builds and
 * initializes a module locator that discovers the boards. From those boards it fills the driver
 * tree and two adjustment menus: one entry per analog-input module, and one per board that has
 * analog-output modules. Commands open folders, help files and external tools. Their paths are
 * resolved once from the application's base directory. A refresh command restarts the driver and
 * rebuilds the tree and the menus in place. Adjustment dialogs open when a
 * ShowUserAdjustmentMessage arrives through the messenger. The dialog services come from outside
 * and must be set before any command or message uses them.
 */
using ALLDAQ_DLL.Devices.Boards;
using WelmeNo.Messages;
using WelmeNo.Models;
using WelmeNo.Utility;
using WelmeNo.ViewModels.Menu;
using WelmeNo.ViewModels.TreeView;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;

namespace WelmeNo.ViewModels
{
    public class MainViewModel : ViewModelBase, IConfigProvider
    {
        #region Member Variables

        /// <summary>
        /// The single source of boards for the tree, both menus, the adjustment dialogs and the XML
        /// export. It is refreshed in place, never replaced.
        /// </summary>
        private readonly ModuleLocator _moduleLocator;

        /// <summary>
        /// Loaded in the constructor. It holds the window placement that GetWindowProperties reads
        /// and SetWindowProperties writes back.
        /// </summary>
        private readonly UserSettings _userSettings = new UserSettings();

        /// <summary>
        /// Every relative path begins with a backslash because InitFullPath appends it directly to
        /// the base directory. Paths that start with "\..\" point at a sibling of the application
        /// folder; the others point inside it.
        /// </summary>
        private readonly string _sdkRelativePath = "\\..\\CYNOTEC-SDK";

        private readonly string _applicationHelpFile = "\\CYNOTEC-Manager.chm";

        private readonly string _sdkRelativeManualsPath = "\\..\\Manuals";

        private readonly string _sdkRelativeHelpFile = "\\..\\CYNOTEC-SDK\\CYNOTEC-SDK.chm";

        private readonly string _sdkRelativeMatlabHelpFile = "\\..\\CYNOTEC-SDK\\CYNOTEC-MATLAB.chm";

        private readonly string _sdkRelativePythonHelpFile = "\\..\\CYNOTEC-SDK\\CYNOTEC-Python.chm";

        private readonly string _sdkRelativeUtilityHelpFile = "\\..\\CYNOTEC-SDK\\CYNOTEC-Utility.chm";

        private readonly string _adqDriverRelativeHelpFileEn = "\\..\\CYNOTEC-SDK\\CYNOTEC-DriverAPI.chm";

        private readonly string _adqDriverRelativeHelpFileDe = "\\..\\CYNOTEC-SDK\\CYNOTEC-DriverAPI-de.chm";

        private readonly string _pinAssignmentRelativePath = "\\..\\CYNOTEC-SDK\\Toolkit\\PinAssignment.exe";

        private readonly string _cynotecTraceRelativePath = "\\CYNOTEC-Trace.exe";

        private readonly string _ADQ4X_CalibrationToolRelativePath = "\\ADQ4X_CalibrationTool.exe";

        private readonly string _ADQ_SCU_ADJ_CalibrationToolRelativePath = "\\ADQ_SCU_ADJ_CalibrationTool.exe";

        /// <summary>
        /// Passed to the shell by its bare name and never joined to the application folder.
        /// </summary>
        private readonly string _devMgmtMsc = "devmgmt.msc";

        /// <summary>
        /// Must be set before any InitFullPath call, which is why InitFileNames assigns it first.
        /// </summary>
        private string _appDirectory;

        /// <summary>
        /// These full paths are computed once in the constructor; the refresh command does not
        /// recompute them.
        /// </summary>
        private string _pinAssignment;

        private string _cynotecTrace;

        private string _ADQ4X_CalibrationTool;

        private string _ADQ_SCU_ADJ_CalibrationTool;

        private string _sdkFolder;

        private string _manualsFolder;

        private string _appHelpFile;

        private string _sdkHelpFile;

        private string _sdkMatlabHelpFile;

        private string _sdkPythonHelpFile;

        private string _adqUtilityHelpFile;

        private string _adqDriverHelpFileEn;

        private string _adqDriverHelpFileDe;

        /// <summary>
        /// Cleared and refilled in place, never reassigned, so the read-only wrapper built over it
        /// shows every reload.
        /// </summary>
        private readonly ObservableCollection<ModuleMenuItemViewModel> _aiModuleAdjustmentMenuItems = new ObservableCollection<ModuleMenuItemViewModel>();
        private ReadOnlyObservableCollection<ModuleMenuItemViewModel> _readonlyAiModuleAdjustmentMenuItems;

        private readonly ObservableCollection<BoardMenuItemViewModel> _boardAdjustmentMenuItems = new ObservableCollection<BoardMenuItemViewModel>();
        private ReadOnlyObservableCollection<BoardMenuItemViewModel> _readonlyBoardAdjustmentMenuItems;

        #endregion Member Variables

        #region Commands

        /// <summary>
        /// All commands are created in InitCommands without a can-execute predicate, so they are
        /// always enabled.
        /// </summary>
        public RelayCommand ExportPropertiesToXmlCommand
        {
            get; private set;
        }

        public RelayCommand OpenSdkFolderCommand
        {
            get; private set;
        }

        public RelayCommand OpenDeviceManagerCommand
        {
            get; private set;
        }

        public RelayCommand OpenPinAssignmentCommand
        {
            get; private set;
        }

        public RelayCommand OpenCynotecTraceCommand
        {
            get; private set;
        }

        public RelayCommand OpenADQ4X_CalibrationToolCommand
        {
            get; private set;
        }

        public RelayCommand OpenADQ_SCU_ADJ_CalibrationToolCommand
        {
            get; private set;
        }

        public RelayCommand OpenAppHelpFileCommand
        {
            get; private set;
        }

        public RelayCommand OpenDriverApiHelpFileEnCommand
        {
            get; private set;
        }

        public RelayCommand OpenSdkHelpFileCommand
        {
            get; private set;
        }

        public RelayCommand OpenSdkMatlabHelpFileCommand
        {
            get; private set;
        }

        public RelayCommand OpenSdkPythonHelpFileCommand
        {
            get; private set;
        }

        public RelayCommand OpenUtilityHelpFileCommand
        {
            get; private set;
        }

        public RelayCommand OpenManualsFolderCommand
        {
            get; private set;
        }

        public RelayCommand ExpandAllCommand
        {
            get; private set;
        }

        public RelayCommand CollapseAllCommand
        {
            get; private set;
        }

        public RelayCommand ExpandSelectedCommand
        {
            get; private set;
        }

        public RelayCommand CollapseSelctedCommand
        {
            get; private set;
        }

        public RelayCommand RefreshSystemInfoCommand
        {
            get; private set;
        }

        #endregion Commands

        #region Constructor & Destructor

        /// <summary>
        /// The order matters. The locator must be initialized before the tree and the menus read
        /// its boards. InitFileNames must run before anything uses the paths. Messages are
        /// registered last, so no message can arrive before the state is ready.
        /// </summary>
        public MainViewModel()
        {
            _userSettings.LoadSettings();

            _moduleLocator = new ModuleLocator();
            _moduleLocator.InitModuleLocator();

            InitCommands();

            LoadDriverSystemTreeViewItems(_moduleLocator);
            InitFileNames();
            LoadAdjustmentMenuItemsAi();
            LoadAdjustmentMenuItemsAo();

            RegisterMessages();
        }

        #endregion Constructor

        #region External Services

        /// <summary>
        /// Null until the owner assigns it after construction. Export and the adjustment dialogs
        /// dereference it.
        /// </summary>
        public IFileDialogService FileDialogProvider
        {
            get; set;
        }

        /// <summary>
        /// Also null until assigned. It shows the adjustment dialogs and every error message.
        /// </summary>
        public IDialogService DialogProvider
        {
            get; set;
        }

        #endregion External Services

        #region Private Methods

        private void InitFileNames()
        {
            _appDirectory = AppDomain.CurrentDomain.BaseDirectory;

            // Example: with a base directory of "C:\A\B\", the SDK folder resolves to
            // "C:\A\CYNOTEC-SDK".
            _sdkFolder = InitFullPath(_sdkRelativePath);
            _manualsFolder = InitFullPath(_sdkRelativeManualsPath);

            _sdkHelpFile = InitFullPath(_sdkRelativeHelpFile);
            _sdkMatlabHelpFile = InitFullPath(_sdkRelativeMatlabHelpFile);
            _sdkPythonHelpFile = InitFullPath(_sdkRelativePythonHelpFile);
            _adqUtilityHelpFile = InitFullPath(_sdkRelativeUtilityHelpFile);
            _adqDriverHelpFileEn = InitFullPath(_adqDriverRelativeHelpFileEn);
            _adqDriverHelpFileDe = InitFullPath(_adqDriverRelativeHelpFileDe);

            _pinAssignment = InitFullPath(_pinAssignmentRelativePath);
            _cynotecTrace = InitFullPath(_cynotecTraceRelativePath);
            _ADQ4X_CalibrationTool = InitFullPath(_ADQ4X_CalibrationToolRelativePath);
            _ADQ_SCU_ADJ_CalibrationTool = InitFullPath(_ADQ_SCU_ADJ_CalibrationToolRelativePath);

            _appHelpFile = InitFullPath(_applicationHelpFile);
        }

        private string InitFullPath(string relativePath)
        {
            // Plain concatenation gives a doubled separator, such as "C:\A\B\\..\Manuals".
            // GetFullPath collapses that separator and resolves the "..", which yields
            // "C:\A\Manuals".
            return Path.GetFullPath(_appDirectory + relativePath);
        }

        private void InitCommands()
        {
            ExportPropertiesToXmlCommand = new RelayCommand(ExportPropertiesToXmlExecute);
            OpenSdkFolderCommand = new RelayCommand(OpenSdkFolderExecute);
            OpenDeviceManagerCommand = new RelayCommand(OpenDeviceManagerExecute);
            OpenPinAssignmentCommand = new RelayCommand(OpenPinAssignmentExecute);
            OpenCynotecTraceCommand = new RelayCommand(OpenCynotecTraceExecute);
            OpenADQ4X_CalibrationToolCommand = new RelayCommand(OpenADQ4X_CalibrationToolExecute);
            OpenADQ_SCU_ADJ_CalibrationToolCommand = new RelayCommand(OpenADQ_SCU_ADJ_CalibrationToolExecute);
            OpenAppHelpFileCommand = new RelayCommand(OpenAppHelpFileExecute);
            OpenDriverApiHelpFileEnCommand = new RelayCommand(OpenDriverApiHelpFileEnExecute);
            OpenSdkHelpFileCommand = new RelayCommand(OpenSdkHelpFileExecute);
            OpenSdkMatlabHelpFileCommand = new RelayCommand(OpenSdkMatlabHelpFileExecute);
            OpenSdkPythonHelpFileCommand = new RelayCommand(OpenSdkPythonHelpFileExecute);
            OpenUtilityHelpFileCommand = new RelayCommand(OpenUtilityHelpFileExecute);
            OpenManualsFolderCommand = new RelayCommand(OpenManualsFolderExecute);

            ExpandAllCommand = new RelayCommand(ExpandAllExecute);
            CollapseAllCommand = new RelayCommand(CollapseAllExecute);
            ExpandSelectedCommand = new RelayCommand(ExpandSelectedExecute);
            CollapseSelctedCommand = new RelayCommand(CollapseSelectedExecute);
            RefreshSystemInfoCommand = new RelayCommand(RefreshSystemInfoExecute);
        }

        private void RegisterMessages()
        {
            // Registered on the default messenger with this instance as recipient, so the handler
            // runs for every ShowUserAdjustmentMessage sent anywhere in the application.
            Messenger.Default.Register<ShowUserAdjustmentMessage>(this, OnShowUserAdjustment);
        }

        private void OnShowUserAdjustment(ShowUserAdjustmentMessage obj)
        {
            // The module check comes first: a message that carries an AiModule opens the input
            // dialog even if a board is also set. A message with neither opens nothing.
            if (obj.Module is AiModule)
            {
                ShowUserAdjustmentAnalogInput((AiModule)obj.Module);
            }
            else if (obj.Board != null)
            {
                ShowUserAdjustmentAnalogOutput(obj.Board);
            }
        }

        private void ShowUserAdjustmentAnalogInput(AiModule aiModule)
        {
            // The dialog shares the locator's AdjustmentIo and receives the help file path and the
            // file dialog service from this view model.
            var aiAdjustmentViewModel = new AnalogInputAdjustmentViewModel(_moduleLocator.AdjustmentIo, aiModule)
            {
                AppHelpFile = _appHelpFile,
                FileDialogProvider = FileDialogProvider,
            };

            DialogProvider.ShowDialog(aiAdjustmentViewModel);
        }

        private void ShowUserAdjustmentAnalogOutput(Board board)
        {
            var aoAdjustmentViewModel = new AnalogOutputAdjustmentViewModel(_moduleLocator.AdjustmentIo, board)
            {
                AppHelpFile = _appHelpFile,
                FileDialogProvider = FileDialogProvider,
            };

            DialogProvider.ShowDialog(aoAdjustmentViewModel);
        }

        private void RefreshSystemInfoExecute()
        {
            // The tree is emptied before the driver is closed, so no node is shown while the
            // driver is restarting.
            DriverSystemTreeViewItems.Clear();
            AdqDriver.adqClose();
            uint numberOfUsers;
            // A nonzero return code is reported, but the refresh carries on regardless.
            if (AdqDriver.adqGetNumberOfUsers(out numberOfUsers) != 0)
            {
                MessageBox.Show("Error occured in function adqGetNumberOfUsers() !");
            }
            // This is only a warning. Other applications still using the driver can stop newly
            // connected I2C boxes from being detected, but the refresh continues.
            if (numberOfUsers >= 1)
            {
                MessageBox.Show("There are still " + numberOfUsers + " applications using the CYNOTEC-Driver. Please close them, if you want to make the Cynotec-Manager able to detect recently connected I2C-Boxes !");
            }
            // Waits one second between closing and reopening the driver, which blocks the calling
            // thread for that time.
            Thread.Sleep(1000);
            AdqDriver.adqOpen();

            // The locator is refreshed only after the driver has been reopened, so it reads the
            // new device state. The tree and both menus are then rebuilt from it.
            _moduleLocator.Refresh();

            LoadDriverSystemTreeViewItems(_moduleLocator);
            LoadAdjustmentMenuItemsAi();
            LoadAdjustmentMenuItemsAo();
        }

        private void OpenManualsFolderExecute()
        {
            StartProcess(_manualsFolder);
        }

        private void OpenSdkPythonHelpFileExecute()
        {
            StartProcess(_sdkPythonHelpFile);
        }

        private void OpenUtilityHelpFileExecute()
        {
            StartProcess(_adqUtilityHelpFile);
        }

        private void OpenSdkMatlabHelpFileExecute()
        {
            StartProcess(_sdkMatlabHelpFile);
        }

        private void OpenSdkHelpFileExecute()
        {
            StartProcess(_sdkHelpFile);
        }

        private void OpenDriverApiHelpFileEnExecute()
        {
            StartProcess(_adqDriverHelpFileEn);
        }

        private void OpenAppHelpFileExecute()
        {
            StartProcess(_appHelpFile);
        }

        private void OpenCynotecTraceExecute()
        {
            StartProcess(_cynotecTrace);
        }

        private void OpenADQ4X_CalibrationToolExecute()
        {
            StartProcess(_ADQ4X_CalibrationTool);
        }

        private void OpenADQ_SCU_ADJ_CalibrationToolExecute()
        {
            StartProcess(_ADQ_SCU_ADJ_CalibrationTool);
        }

        private void OpenPinAssignmentExecute()
        {
            StartProcess(_pinAssignment);
        }

        private void OpenDeviceManagerExecute()
        {
            // Device management is started through the shell by name, so no application path is
            // involved.
            StartProcess(_devMgmtMsc);
        }

        private void OpenSdkFolderExecute()
        {
            StartProcess(_sdkFolder);
        }

        /// <summary>
        /// Starts available programs or apps by a given file.
        /// </summary>
        /// <param name="fileName">Name (URI or path) to start, e.g. frame URI (http://), mailto URI (mailto:), file URI (file:) or path (c:\progra~1\xxx.html).</param>
        private void StartProcess(string fileName)
        {
            try
            {
                // Any exception, such as a target that does not exist, is caught and shown
                // together with the target on a new line. A failed launch therefore never escapes
                // the command.
                Process.Start(fileName);
            }
            catch (Exception ex)
            {
                DialogProvider.ShowErrorMessage(ex.Message + Environment.NewLine + fileName);
            }
        }

        /// <summary>
        /// An async void command handler: the dialog runs synchronously, and only the file save is
        /// awaited.
        /// </summary>
        private async void ExportPropertiesToXmlExecute()
        {
            // The name gets the current date, for example "CYNOTEC-Manager 2024-03-05"; null as
            // the default path leaves the folder to the dialog.
            var filename = FileDialogProvider.ShowSaveFileDialog(null, "CYNOTEC-Manager " + System.DateTime.Now.ToString("yyyy-MM-dd"), ".xml", "XML files (.xml)|*.xml|All files (*.*)|*.*");

            // A cancelled dialog returns null, so nothing is exported.
            if (!string.IsNullOrEmpty(filename))
            {
                var xmlPropertiesExporter = new XMLPropertiesExporter(_moduleLocator);

                try
                {
                    // Awaiting inside the try block lets failures from the asynchronous save be
                    // caught here and reported with the file name.
                    await xmlPropertiesExporter.SaveToFile(filename);
                }
                catch (Exception ex)
                {
                    DialogProvider.ShowErrorMessage(ex.Message + Environment.NewLine + filename);
                }
            }
        }

        #endregion Private Methods

        #region Public Methods

        public ReadOnlyObservableCollection<ModuleMenuItemViewModel> AiModuleAdjustmentMenuItems
        {
            get
            {
                // The wrapper is created lazily but wraps the live collection, so later Clear and
                // Add calls on the backing list still reach bound views.
                if (_readonlyAiModuleAdjustmentMenuItems == null)
                {
                    // This is the first time this property has been accessed.
                    // Create a ReadOnlyObservableCollection on top of the real collection.
                    _readonlyAiModuleAdjustmentMenuItems = new ReadOnlyObservableCollection<ModuleMenuItemViewModel>(_aiModuleAdjustmentMenuItems);
                }
                return _readonlyAiModuleAdjustmentMenuItems;
            }
        }

        /// <summary>
        /// Adds one entry per analog-input module across all boards; boards whose AiModules is null
        /// are skipped. Example: board A with two modules and board B with null give two entries.
        /// </summary>
        private void LoadAdjustmentMenuItemsAi()
        {
            _aiModuleAdjustmentMenuItems.Clear();

            foreach (var board in _moduleLocator.Boards)
            {
                if (board.AiModules != null)
                {
                    foreach (var module in board.AiModules)
                    {
                        _aiModuleAdjustmentMenuItems.Add(new ModuleMenuItemViewModel(module));
                    }
                }
            }

            // With no modules at all, a single placeholder entry is added, so the menu is never
            // empty after a load.
            if (_aiModuleAdjustmentMenuItems.Count == 0)
            {
                _aiModuleAdjustmentMenuItems.Add(new ModuleMenuItemViewModel());
            }
        }

        public ReadOnlyObservableCollection<BoardMenuItemViewModel> BoardAdjustmentMenuItems
        {
            get
            {
                if (_readonlyBoardAdjustmentMenuItems == null)
                {
                    // This is the first time this property has been accessed.
                    // Create a ReadOnlyObservableCollection on top of the real collection.
                    _readonlyBoardAdjustmentMenuItems = new ReadOnlyObservableCollection<BoardMenuItemViewModel>(_boardAdjustmentMenuItems);
                }
                return _readonlyBoardAdjustmentMenuItems;
            }
        }

        /// <summary>
        /// Unlike the input menu, this adds one entry per board, not per module. Any board with a
        /// non-null AoModules list qualifies, even an empty one.
        /// </summary>
        private void LoadAdjustmentMenuItemsAo()
        {
            _boardAdjustmentMenuItems.Clear();

            foreach (var board in _moduleLocator.Boards)
            {
                if (board.AoModules != null)
                {
                    _boardAdjustmentMenuItems.Add(new BoardMenuItemViewModel(board));
                }
            }

            if (_boardAdjustmentMenuItems.Count == 0)
            {
                // A placeholder keeps the menu non-empty when no board qualifies.
                _boardAdjustmentMenuItems.Add(new BoardMenuItemViewModel());
            }
        }

        private void ExpandAllExecute()
        {
            ExpandTreeViewChildItems(true);
        }

        private void CollapseAllExecute()
        {
            ExpandTreeViewChildItems(false);
        }

        private void ExpandTreeViewChildItems(bool expand)
        {
            // Applies to every root node. LoadDriverSystemTreeViewItems adds exactly one, so this
            // covers the whole tree.
            foreach (TreeViewItemViewModel tvi in DriverSystemTreeViewItems)
            {
                tvi.ExpandChildItems(expand);
            }
        }

        private void ExpandSelectedExecute()
        {
            ExpandSelectedTreeViewChildItems(true);
        }

        private void CollapseSelectedExecute()
        {
            ExpandSelectedTreeViewChildItems(false);
        }

        private void ExpandSelectedTreeViewChildItems(bool expand)
        {
            foreach (TreeViewItemViewModel tvi in DriverSystemTreeViewItems)
            {
                tvi.ExpandSelectedChildItems(expand);
            }
        }

        private void LoadDriverSystemTreeViewItems(ModuleLocator moduleLocator)
        {
            // A single root node gets the locator and presumably builds its children from it. Its
            // parent is null because it sits at the top of the tree.
            var rootNode = new AdqSystemInfoTvItemViewModel(null, new TreeViewValueItem("ADQSystem.png", "CYNOTEC Driver system", ""), moduleLocator);

            // Created once and cleared on later loads. The property raises no change notification,
            // so keeping the same instance is what lets a bound view see the new root.
            if (DriverSystemTreeViewItems == null)
            {
                DriverSystemTreeViewItems = new ObservableCollection<TreeViewItemViewModel>();
            }
            else
            {
                DriverSystemTreeViewItems.Clear();
            }

            DriverSystemTreeViewItems.Add(rootNode);
        }

        public ObservableCollection<TreeViewItemViewModel> DriverSystemTreeViewItems
        {
            get; private set;
        }

        public bool CanClose()
        {
            // Always returns true, so the main window never blocks closing.
            return true;
        }

        public IWindowProperties GetWindowProperties()
        {
            // Builds a new object from the settings loaded in the constructor.
            return new WindowProperties()
            {
                WindowTop = _userSettings.WindowTop,
                WindowLeft = _userSettings.WindowLeft,
                WindowHeight = _userSettings.WindowHeight,
                WindowWidth = _userSettings.WindowWidth,
                WindowState = _userSettings.WindowState
            };
        }

        public void SetWindowProperties(IWindowProperties properties)
        {
            _userSettings.WindowState = properties.WindowState;
            _userSettings.WindowTop = properties.WindowTop;
            _userSettings.WindowLeft = properties.WindowLeft;
            _userSettings.WindowHeight = properties.WindowHeight;
            _userSettings.WindowWidth = properties.WindowWidth;
            // The settings are saved immediately after each update.
            _userSettings.SaveSettings();
        }

        #endregion Public Methods
    }
}
