using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-4X card; its DataContext is an ADQ_4X_ViewModel.
    /// </summary>
    public partial class ADQ_4X_View : UserControl
    {
        public ADQ_4X_View()
        {
            InitializeComponent();
        }
    }
}
