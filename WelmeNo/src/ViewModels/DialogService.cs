using System.ComponentModel;
using System.Windows;
using WelmeNo.Views;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Shows message boxes and the adjustment windows, owned by the given window.
    /// </summary>
    public class DialogService : IDialogService
    {
        protected readonly Window _owner;

        public DialogService(Window owner)
        {
            _owner = owner;
        }

        public void ShowErrorMessage(string msg)
        {
            ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public MessageBoxResult ShowConfirmationMessage(string msg)
        {
            return ShowMessage(msg, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public MessageBoxResult ShowConfirmationCancelMessage(string msg)
        {
            return ShowMessage(msg, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }

        /// <summary>
        /// Shows a message box on the owner window's thread, which callers on background threads
        /// wait for; on that thread itself it is shown at once.
        /// </summary>
        private MessageBoxResult ShowMessage(string msg, MessageBoxButton button, MessageBoxImage image)
        {
            return _owner.Dispatcher.Invoke(() => MessageBox.Show(_owner, msg, Utility.AdqCommon.AppTitle, button, image));
        }

        /// <summary>
        /// Opens the adjustment window for the given view model as a dialog; the view model is
        /// asked before the window closes and gets this window's dialogs.
        /// </summary>
        public void ShowDialog(object viewModel)
        {
            Window window;
            if (viewModel is AnalogInputAdjustmentViewModel aiViewModel)
            {
                window = new AnalogInputAdjustmentWindow();
                aiViewModel.DialogProvider = new AiInputDialogService(window);
                window.Closing += new CancelEventHandler(aiViewModel.OnWindowClosing);
            }
            else if (viewModel is AnalogOutputAdjustmentViewModel aoViewModel)
            {
                window = new AnalogOutputAdjustmentWindow();
                aoViewModel.DialogProvider = new DialogService(window);
                window.Closing += new CancelEventHandler(aoViewModel.OnWindowClosing);
            }
            else
            {
                return;
            }
            window.DataContext = viewModel;
            window.Owner = _owner;
            window.ShowDialog();
        }
    }
}
