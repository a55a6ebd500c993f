using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// Top view model for the multiplexer board; the reset command gets this instance so it can
    /// call Synchronize afterwards.
    /// </summary>
    public class ADQ_LB_UCM_ViewModel
    {
        public ADQ_LB_UCM_Model ADQ_LB_UCM_Model { get; private set; }

        #region COMMANDS
        public ICommand ADQ_LB_UCM_ResetCommand { get; }
        public ICommand ADQ_LB_UCM_OpenSignatureCommandA { get; }
        public ICommand ADQ_LB_UCM_OpenSignatureCommandB { get; }
        #endregion

        public ADQ_LB_UCM_ViewModel(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM)
        {
            ADQ_LB_UCM_Model = new ADQ_LB_UCM_Model(mainModel, aDQ_LB_UCM);
            ADQ_LB_UCM_ResetCommand = new ADQ_LB_UCM_ResetCommand(mainModel, aDQ_LB_UCM, this);

            // One signature command for each of the two sub-boards, A and B.
            ADQ_LB_UCM_OpenSignatureCommandA = new ADQ_LB_UCM_OpenSignatureCommand(mainModel, aDQ_LB_UCM.ADQ_UCM_X_A);
            ADQ_LB_UCM_OpenSignatureCommandB = new ADQ_LB_UCM_OpenSignatureCommand(mainModel, aDQ_LB_UCM.ADQ_UCM_X_B);
        }

        /// <summary>
        /// Refreshes all five modules in order, the EXT1 extension in slot 4 last; a module added
        /// to the model must also be added here or it stays stale after a reset.
        /// </summary>
        public void Synchronize()
        {
            ADQ_LB_UCM_Model.ADQ_LB_UCM_ModuleViewModel0.Synchronize();
            ADQ_LB_UCM_Model.ADQ_LB_UCM_ModuleViewModel1.Synchronize();
            ADQ_LB_UCM_Model.ADQ_LB_UCM_ModuleViewModel2.Synchronize();
            ADQ_LB_UCM_Model.ADQ_LB_UCM_ModuleViewModel3.Synchronize();
            ADQ_LB_UCM_Model.ADQ_LB_EXT1_ModuleViewModel.Synchronize();
        }
    }
}
