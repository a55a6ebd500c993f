// Stand-in for the vendor library's INA226 configuration view (part of the stand-in).
using System.Windows.Controls;

namespace ALLDAQ_DLL.WPF_Components.Views
{
    /// <summary>
    /// Shows an INA226ConfigurationViewModel.
    /// </summary>
    public partial class INA226ConfigurationView : UserControl
    {
        public INA226ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
