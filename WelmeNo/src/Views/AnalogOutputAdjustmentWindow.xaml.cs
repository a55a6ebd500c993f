using System.Windows;
using WelmeNo.ViewModels;

namespace WelmeNo.Views
{
    /// <summary>
    /// The analog output adjustment window; its view model closes it through IClosable.
    /// </summary>
    public partial class AnalogOutputAdjustmentWindow : Window, IClosable
    {
        public AnalogOutputAdjustmentWindow()
        {
            InitializeComponent();
        }
    }
}
