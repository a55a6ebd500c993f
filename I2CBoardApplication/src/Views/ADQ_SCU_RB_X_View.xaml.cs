using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-31-RB-X relay board; its DataContext is an ADQ_SCU_RB_X_ViewModel.
    /// </summary>
    public partial class ADQ_SCU_RB_X_View : UserControl
    {
        public ADQ_SCU_RB_X_View()
        {
            InitializeComponent();
        }
    }
}
