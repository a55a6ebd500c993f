using System.Windows;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The dialog the search shows when it finds an ADQ-63/153, before it scans on behind the card;
    /// its DataContext is an ADQ_63_ViewModel made for the popup.
    /// </summary>
    public partial class ADQ_63_PopupView : Window
    {
        public ADQ_63_PopupView()
        {
            InitializeComponent();
        }

        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
