/*
 * Backs one module of an ADQ_LB_UCM card, selected by its module number. The model is built first,
 * then three read commands share it. Synchronize then loads the relay states.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_LB_UCM_ModuleViewModel
    {
        public ADQ_LB_UCM_ModuleModel ADQ_LB_UCM_ModuleModel { get; }

        #region COMMANDS
        public ICommand ADQ_LB_UCM_GetRefRelayCommand { get; }
        public ICommand ADQ_LB_UCM_GetLoadRelayCommand { get; }
        public ICommand ADQ_LB_UCM_GetIDCommand { get; }
        #endregion

        public ADQ_LB_UCM_ModuleViewModel(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, uint module)
        {
            ADQ_LB_UCM_ModuleModel = new ADQ_LB_UCM_ModuleModel(mainModel, aDQ_LB_UCM, module);
            ADQ_LB_UCM_GetRefRelayCommand = new ADQ_LB_UCM_GetRefRelayCommand(mainModel, aDQ_LB_UCM, ADQ_LB_UCM_ModuleModel);
            ADQ_LB_UCM_GetLoadRelayCommand = new ADQ_LB_UCM_GetLoadRelayCommand(mainModel, aDQ_LB_UCM, ADQ_LB_UCM_ModuleModel);
            ADQ_LB_UCM_GetIDCommand = new ADQ_LB_UCM_GetIDCommand(mainModel, aDQ_LB_UCM, ADQ_LB_UCM_ModuleModel);
            // Called last, after both relay read commands are assigned; calling it earlier would
            // dereference null command properties.
            Synchronize();
        }

        /// <summary>
        /// ADQ_LB_UCM_ViewModel.Synchronize calls this for every module. The ID command is not run
        /// here, and each relay read is skipped when its CanExecute is false.
        /// </summary>
        public void Synchronize()
        {
            if (ADQ_LB_UCM_GetRefRelayCommand.CanExecute(null))
                ADQ_LB_UCM_GetRefRelayCommand.Execute(null);

            if (ADQ_LB_UCM_GetLoadRelayCommand.CanExecute(null))
                ADQ_LB_UCM_GetLoadRelayCommand.Execute(null);
        }
    }
}
