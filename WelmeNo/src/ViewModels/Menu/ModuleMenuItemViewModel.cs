/*
 * Menu entry for one module. With a module, its command sends a ShowUserAdjustmentMessage holding
 * no board and that module through the default messenger. Without one, it shows a placeholder
 * whose command reports that it cannot execute, so a bound menu item stays disabled.
 */
namespace WelmeNo.ViewModels.Menu
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Messages;
    using Models;

    public class ModuleMenuItemViewModel : BaseMenuItemViewModel
    {
        Module _module;

        public ModuleMenuItemViewModel() : base("No AI module present")
        {
            _command = new RelayCommand(NothingToExecute, CanNothingExecute, false);
        }

        /// <summary>
        /// The header names the owning board and the module index. Underscores are doubled so WPF
        /// shows them instead of taking them as access keys.
        /// </summary>
        public ModuleMenuItemViewModel(Module module) : base(module.Board.ModelName.Replace("_", "__") + ", Board " + module.Board.BoardIndex + ", Module " + module.ModuleIndex)
        {
            _module = module;
            _command = new RelayCommand(Execute, false);
        }

        private bool CanNothingExecute()
        {
            return false;
        }

        private void NothingToExecute()
        {
            // just empty function
        }

        private void Execute()
        {
            ShowUserAdjustmentMessage message = new ShowUserAdjustmentMessage(null, _module);
            Messenger.Default.Send(message);
        }
    }
}
