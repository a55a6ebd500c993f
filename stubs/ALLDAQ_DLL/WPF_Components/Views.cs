// Stand-in for the vendor library's WPF views (part of the stand-in; no hardware behind them): the
// popup window; the views of a factory signature and an INA226 configuration are in Views/.
using System.Windows;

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
}
