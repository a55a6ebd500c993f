using System.ComponentModel;
using System.Windows;
using WelmeNo.ViewModels;

namespace WelmeNo
{
    /// <summary>
    /// Start of the program: joins the main window to its view model and its services, restores
    /// the saved window placement and saves it again on closing.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var locator = new ViewModelLocator();
            MainViewModel main = locator.Main;

            var mainWindow = new MainWindow { DataContext = main };
            main.FileDialogProvider = new FileDialogService();
            main.DialogProvider = new DialogService(mainWindow);

            IWindowProperties properties = main.GetWindowProperties();
            mainWindow.Top = properties.WindowTop;
            mainWindow.Left = properties.WindowLeft;
            mainWindow.Height = properties.WindowHeight;
            mainWindow.Width = properties.WindowWidth;
            mainWindow.WindowState = properties.WindowState;

            mainWindow.Closing += (sender, args) => OnMainWindowClosing(mainWindow, main, args);

            mainWindow.Show();
        }

        private static void OnMainWindowClosing(Window window, MainViewModel main, CancelEventArgs e)
        {
            if (!main.CanClose())
            {
                e.Cancel = true;
                return;
            }

            // A maximized window keeps its normal placement in RestoreBounds, so that is what is
            // saved; the next start opens maximized over the same normal placement.
            Rect bounds = window.WindowState == WindowState.Normal
                ? new Rect(window.Left, window.Top, window.Width, window.Height)
                : window.RestoreBounds;

            main.SetWindowProperties(new WindowProperties
            {
                WindowTop = bounds.Top,
                WindowLeft = bounds.Left,
                WindowHeight = bounds.Height,
                WindowWidth = bounds.Width,
                WindowState = window.WindowState
            });
        }
    }
}
