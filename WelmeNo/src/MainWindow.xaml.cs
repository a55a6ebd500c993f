using System.Windows;

namespace WelmeNo
{
    /// <summary>
    /// The main window: the driver system tree and the menus of the main view model.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
