using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-UCM-X card; its DataContext is an ADQ_UCM_X_ViewModel.
    /// </summary>
    public partial class ADQ_UCM_X_View : UserControl
    {
        public ADQ_UCM_X_View()
        {
            InitializeComponent();
        }
    }
}
