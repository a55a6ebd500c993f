/*
 * Resets the ADQ_LB_UCM card and then calls Synchronize on its view model; the command is enabled
 * only while the main model is Ready.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;

namespace I2CBoardApplication.Commands
{
    public class ADQ_LB_UCM_ResetCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_LB_UCM aDQ_LB_UCM;
        /// <summary>
        /// Held as the view model rather than a model because Reset is followed by a Synchronize
        /// call on it.
        /// </summary>
        private readonly ADQ_LB_UCM_ViewModel aDQ_LB_UCM_ViewModel;

        public ADQ_LB_UCM_ResetCommand(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, ADQ_LB_UCM_ViewModel aDQ_LB_UCM_ViewModel)
        {
            this.mainModel = mainModel;
            this.aDQ_LB_UCM = aDQ_LB_UCM;
            this.aDQ_LB_UCM_ViewModel = aDQ_LB_UCM_ViewModel;
        }

        public override bool CanExecute(object parameter)
        {
            return this.mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {

            try
            {
                // Synchronize runs only after Reset returns; if Reset throws, Synchronize is
                // skipped and only the message is logged.
                this.aDQ_LB_UCM.Reset();
                this.aDQ_LB_UCM_ViewModel.Synchronize();
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
