using System.Windows.Controls;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// The tab of an ADQ-63/153 card, also shown in its popup; its DataContext is an ADQ_63_ViewModel.
    /// </summary>
    public partial class ADQ_63_View : UserControl
    {
        public ADQ_63_View()
        {
            InitializeComponent();
        }
    }
}
