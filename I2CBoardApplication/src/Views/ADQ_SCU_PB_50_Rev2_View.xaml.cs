using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-SCU-PB-50 Rev2 card; its DataContext is an ADQ_SCU_PB_50_Rev2_ViewModel.
    /// </summary>
    public partial class ADQ_SCU_PB_50_Rev2_View : UserControl
    {
        public ADQ_SCU_PB_50_Rev2_View()
        {
            InitializeComponent();
        }
    }
}
