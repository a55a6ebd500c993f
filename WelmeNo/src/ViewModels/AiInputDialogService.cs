/*
 * Shows the input dialog for analog-input adjustment. A ProvideInputAiViewModel gets a
 * ProvideInputAi window, owned by the base class's owner, with the view model as its data context.
 * Any other view model type is ignored.
 */
using System.ComponentModel;
using System.Windows;
using WelmeNo.Views;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Represents a dialog service, allowing user inputs.
    /// </summary>
    public class AiInputDialogService : DialogService, IDialogService
    {
        public AiInputDialogService(Window owner) : base(owner)
        {
        }

        public void ShowDialog(object viewModel)
        {
            if (viewModel is ProvideInputAiViewModel provideInputAiViewModel)
            {
                var provideInputAiWindow = new ProvideInputAi
                {
                    DataContext = viewModel,
                    Owner = _owner
                };
                // Hooked up before ShowDialog, so the view model's closing handler is in place for
                // the whole modal session and can cancel the close.
                provideInputAiWindow.Closing += new CancelEventHandler(provideInputAiViewModel.OnWindowClosing);
                // This call blocks until the window closes.
                provideInputAiWindow.ShowDialog();
                return;
            }
        }
    }
}
