using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-SCU-ADJ card; its DataContext is an ADQ_SCU_ADJ_ViewModel.
    /// </summary>
    public partial class ADQ_SCU_ADJ_View : UserControl
    {
        public ADQ_SCU_ADJ_View()
        {
            InitializeComponent();
        }
    }
}
