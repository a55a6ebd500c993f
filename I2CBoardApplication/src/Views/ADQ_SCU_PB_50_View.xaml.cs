using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-SCU-PB-50 card (first revision); its DataContext is an ADQ_SCU_PB_50_ViewModel.
    /// </summary>
    public partial class ADQ_SCU_PB_50_View : UserControl
    {
        public ADQ_SCU_PB_50_View()
        {
            InitializeComponent();
        }
    }
}
