using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-LB-UCM load board; its DataContext is an ADQ_LB_UCM_ViewModel.
    /// </summary>
    public partial class ADQ_LB_UCM_View : UserControl
    {
        public ADQ_LB_UCM_View()
        {
            InitializeComponent();
        }
    }
}
