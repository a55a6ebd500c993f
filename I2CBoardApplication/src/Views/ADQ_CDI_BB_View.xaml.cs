using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-CDI-BB card; its DataContext is an ADQ_CDI_BB_ViewModel.
    /// </summary>
    public partial class ADQ_CDI_BB_View : UserControl
    {
        public ADQ_CDI_BB_View()
        {
            InitializeComponent();
        }
    }
}
