/*
 * Shows the board's factory signature in a modal pop-up window built on demand. Execute wraps the
 * board information in a new FactorySignatureModel whose header is the description of the board
 * version. It hands that model to a view model and view, then blocks in ShowDialog until the
 * window closes.
 */
using System;
using System.Windows;

using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.Views;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using ALLDAQ_DLL.Utilities;

namespace I2CBoardApplication.Commands
{
    public class ADQ_4X_OpenSignatureCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_4X aDQ_4X;

        public ADQ_4X_OpenSignatureCommand(MainModel mainModel, ADQ_4X aDQ_4X) 
        {
            this.mainModel = mainModel;
            this.aDQ_4X = aDQ_4X;
        }

        public override bool CanExecute(object parameter) => mainModel.CurrentState == MainModel.State.Ready;

        /// <summary>
        /// Opens up new view. 
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            FactorySignatureModel factorySignatureModel = new FactorySignatureModel(aDQ_4X.BoardInformation)
            {
                HeaderContent = EnumDescription.GetDescription(aDQ_4X.Version)
            };

            // A fresh window and model are built on each Execute, so nothing from an earlier
            // dialog is reused.
            Window factorySignatureWindow = new PopUpWindow()
            {
                Title = "Factory Signature",
                Content = new FactorySignatureView() { DataContext = new FactorySignatureViewModel(factorySignatureModel) }
            };
            factorySignatureWindow.ShowDialog();
        }

    }
}
