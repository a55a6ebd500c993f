using System.Windows;
using WelmeNo.ViewModels;

namespace WelmeNo.Views
{
    /// <summary>
    /// The analog input adjustment window; its view model closes it through IClosable.
    /// </summary>
    public partial class AnalogInputAdjustmentWindow : Window, IClosable
    {
        public AnalogInputAdjustmentWindow()
        {
            InitializeComponent();
        }
    }
}
