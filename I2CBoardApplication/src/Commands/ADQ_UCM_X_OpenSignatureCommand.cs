/*
 * Opens a modal factory-signature window for an ADQ_UCM_X board, with the header set to the
 * description text of the board's Version enum. It builds a FactorySignatureModel from
 * BoardInformation and wraps it in a view model that becomes the view's DataContext, shown in a
 * PopUpWindow.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using ALLDAQ_DLL.WPF_Components.Views;
using System.Windows;

namespace I2CBoardApplication.Commands
{
    public class ADQ_UCM_X_OpenSignatureCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_UCM_X aDQ_UCM_X;

        public ADQ_UCM_X_OpenSignatureCommand(MainModel mainModel, ADQ_UCM_X aDQ_UCM_X)
        {
            this.mainModel = mainModel;
            this.aDQ_UCM_X = aDQ_UCM_X;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            // There is no try block, so an exception while reading board data or building the
            // window reaches the caller of Execute.
            var factorySignatureModel = new FactorySignatureModel(aDQ_UCM_X.BoardInformation) { HeaderContent = EnumDescription.GetDescription(aDQ_UCM_X.Version) };
            Window window = new PopUpWindow();
            window.Title = "Factory Signature";
            window.Content = new FactorySignatureView() { DataContext = new FactorySignatureViewModel(factorySignatureModel) };
            window.ShowDialog();
        }
    }
}
