using System.Windows;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Handles dialog boxes initiated by the view models
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Keeps message boxes out of view models so they can run without UI.
        /// </summary>
        void ShowErrorMessage(string msg);
        MessageBoxResult ShowConfirmationMessage(string msg);
        MessageBoxResult ShowConfirmationCancelMessage(string msg);
        void ShowDialog(object viewModel);
    }
}
