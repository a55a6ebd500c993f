using System.Windows;
using WelmeNo.ViewModels;

namespace WelmeNo.Views
{
    /// <summary>
    /// Asks for the nominal value of one analog input adjustment step; its view model closes it
    /// through IClosable.
    /// </summary>
    public partial class ProvideInputAi : Window, IClosable
    {
        public ProvideInputAi()
        {
            InitializeComponent();
        }
    }
}
