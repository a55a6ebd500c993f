using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-61 card; its DataContext is an ADQ_61_ViewModel.
    /// </summary>
    public partial class ADQ_61_View : UserControl
    {
        public ADQ_61_View()
        {
            InitializeComponent();
        }
    }
}
