using System;
using System.Windows;
using System.Windows.Input;
using I2CBoardApplication.ViewModels;

namespace I2CBoardApplication
{
    /// <summary>
    /// Start of the program: opens the main window on its view model.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var mainWindowViewModel = new MainWindowViewModel();

            // The commands can run only in the main model's Ready state; WPF asks them again when
            // the state changes, also when a search ends or changes it from another thread.
            mainWindowViewModel.MainModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(mainWindowViewModel.MainModel.CurrentState))
                    Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
            };

            new MainWindow { DataContext = mainWindowViewModel }.Show();
        }
    }
}
