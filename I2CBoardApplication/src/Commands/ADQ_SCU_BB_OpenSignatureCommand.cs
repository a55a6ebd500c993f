/*
 * Shows the ADQ_SCU_BB card's factory signature in a modal pop-up, built from its BoardInformation
 * under the fixed header "ADQ SCU BB". The command is enabled only while the main model is Ready.
 * Execute builds the model, wraps it in a FactorySignatureViewModel set as the data context of a
 * FactorySignatureView, and places that view in a PopUpWindow.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using ALLDAQ_DLL.WPF_Components.Views;
using System.Windows;

namespace I2CBoardApplication.Commands
{
    public class ADQ_SCU_BB_OpenSignatureCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_BB aDQ_SCU_BB;

        public ADQ_SCU_BB_OpenSignatureCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            FactorySignatureModel factorySignatureModel = new FactorySignatureModel(this.aDQ_SCU_BB.BoardInformation)
            { HeaderContent = "ADQ SCU BB" };

            Window popUpWindow = new PopUpWindow()
            {
                Title = "Factory Signature",
                Content = new FactorySignatureView()
                {
                    DataContext = new FactorySignatureViewModel(factorySignatureModel)
                }
            };
            // ShowDialog blocks until the pop-up is closed, so Execute returns only after that.
            popUpWindow.ShowDialog();
        }
    }
}
