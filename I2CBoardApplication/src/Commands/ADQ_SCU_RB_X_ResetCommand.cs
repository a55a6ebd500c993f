/*
 * Resets the board held as ADQ_31_RB_X and then calls Synchronize on the ADQ_SCU_RB_X view model,
 * but only while MainModel is in the Normal state. An exception from either step is logged to
 * MainModel's info log.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using System;
using I2CBoardApplication.ViewModels;

namespace I2CBoardApplication.Commands
{
    public class ADQ_SCU_RB_X_ResetCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_31_RB_X aDQ_31_RB_X;
        private readonly ADQ_SCU_RB_X_ViewModel aDQ_SCU_RB_X_ViewModel;

        public ADQ_SCU_RB_X_ResetCommand(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_SCU_RB_X_ViewModel aDQ_SCU_RB_X_ViewModel)
        {
            this.mainModel = mainModel;
            this.aDQ_31_RB_X = aDQ_31_RB_X;
            this.aDQ_SCU_RB_X_ViewModel = aDQ_SCU_RB_X_ViewModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {
                aDQ_31_RB_X.Reset();
                // Synchronize runs only after Reset returns without throwing; if Reset fails, the
                // view model is not synchronized.
                aDQ_SCU_RB_X_ViewModel.Synchronize();
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
