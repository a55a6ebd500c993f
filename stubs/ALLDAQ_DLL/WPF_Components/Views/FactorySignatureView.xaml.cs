// Stand-in for the vendor library's factory signature view (part of the stand-in).
using System.Windows.Controls;

namespace ALLDAQ_DLL.WPF_Components.Views
{
    /// <summary>
    /// Shows a FactorySignatureViewModel.
    /// </summary>
    public partial class FactorySignatureView : UserControl
    {
        public FactorySignatureView()
        {
            InitializeComponent();
        }
    }
}
