using System.Windows;
using System.Windows.Controls;

namespace I2CBoardApplication
{
    /// <summary>
    /// The main window: the I2C module selector, search and remove, the info log and the card tabs.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the newest line of the info log in sight.
        /// </summary>
        private void Info_TextChanged(object sender, TextChangedEventArgs e)
        {
            ((TextBox)sender).ScrollToEnd();
        }
    }
}
