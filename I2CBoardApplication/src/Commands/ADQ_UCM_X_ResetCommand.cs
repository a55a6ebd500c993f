/*
 * Resets an ADQ_UCM_X board and then synchronizes its view model, only while MainModel is in the
 * Normal state. Any exception is logged to MainModel's info log.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using System;

namespace I2CBoardApplication.Commands
{
    public class ADQ_UCM_X_ResetCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_UCM_X aDQ_UCM_X;
        private readonly ADQ_UCM_X_ViewModel aDQ_UCM_X_ViewModel;

        public ADQ_UCM_X_ResetCommand(MainModel mainModel, ADQ_UCM_X aDQ_UCM_X, ADQ_UCM_X_ViewModel aDQ_UCM_X_ViewModel)
        {
            this.mainModel = mainModel;
            this.aDQ_UCM_X = aDQ_UCM_X;
            this.aDQ_UCM_X_ViewModel = aDQ_UCM_X_ViewModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {
                this.aDQ_UCM_X.Reset();
                // Synchronize is skipped when Reset throws, so the view model is not synchronized
                // after a failed reset.
                this.aDQ_UCM_X_ViewModel.Synchronize();
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
