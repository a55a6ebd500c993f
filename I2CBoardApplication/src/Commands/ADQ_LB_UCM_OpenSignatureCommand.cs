/*
 * Opens a modal pop-up with the factory signature of the ADQ_UCM_X card, built from its
 * BoardInformation, with the header text from EnumDescription.GetDescription of its Version. The
 * command is enabled only while the main model is Ready. The whole body sits in a try block, so a
 * failure reading the board information or building the window is logged to the info list instead
 * of propagating.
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
    public class ADQ_LB_UCM_OpenSignatureCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_UCM_X aDQ_UCM_X;

        public ADQ_LB_UCM_OpenSignatureCommand(MainModel mainModel, ADQ_UCM_X aDQ_UCM_X)
        {
            this.mainModel = mainModel;
            this.aDQ_UCM_X = aDQ_UCM_X;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                FactorySignatureModel factorySignatureModel = new FactorySignatureModel(this.aDQ_UCM_X.BoardInformation)
                { HeaderContent = EnumDescription.GetDescription(this.aDQ_UCM_X.Version) };
                Window popUpWindow = new PopUpWindow()
                {
                    Title = "Factory Signature",
                    Content = new FactorySignatureView()
                    {
                        DataContext = new FactorySignatureViewModel(factorySignatureModel)
                    }
                };
                // ShowDialog blocks Execute until the user closes the window.
                popUpWindow.ShowDialog();
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
