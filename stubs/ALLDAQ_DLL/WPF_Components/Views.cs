// Stand-in for the vendor library's WPF views (part of the stand-in; no hardware behind them): a
// popup window and the views of a factory signature and an INA226 configuration.
using System.Windows;
using System.Windows.Controls;

namespace ALLDAQ_DLL.WPF_Components.Views
{
    /// <summary>
    /// A modal popup that takes the size of its content.
    /// </summary>
    public class PopUpWindow : Window
    {
        public PopUpWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }

    /// <summary>
    /// Shows a FactorySignatureViewModel.
    /// </summary>
    public class FactorySignatureView : UserControl
    {
    }

    /// <summary>
    /// Shows an INA226ConfigurationViewModel.
    /// </summary>
    public class INA226ConfigurationView : UserControl
    {
    }
}
