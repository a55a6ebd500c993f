using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-SCU-BB-LC card; its DataContext is an ADQ_SCU_BB_LC_ViewModel.
    /// </summary>
    public partial class ADQ_SCU_BB_LC_View : UserControl
    {
        public ADQ_SCU_BB_LC_View()
        {
            InitializeComponent();
        }
    }
}
