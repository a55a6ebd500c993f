using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for the EXT1 extension of the load board; it reads the custom relay states when
    /// created and again on each Synchronize call. The caller names the extension's slot, 4; the
    /// module model takes the same slot from the card (FIXED_MODULE_SLOT).
    /// </summary>
    public class ADQ_LB_EXT1_ModuleViewModel
    {
        public ADQ_LB_EXT1_ModuleModel ADQ_LB_EXT1_ModuleModel { get; }

        #region COMMANDS
        public ICommand ADQ_LB_EXT1_GetCustomRelayCommand { get; }
        #endregion

        public ADQ_LB_EXT1_ModuleViewModel(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, uint module)
        {
            ADQ_LB_EXT1_ModuleModel = new ADQ_LB_EXT1_ModuleModel(mainModel, aDQ_LB_UCM);
            ADQ_LB_EXT1_GetCustomRelayCommand = new ADQ_LB_EXT1_GetCustomRelayCommand(mainModel, aDQ_LB_UCM, ADQ_LB_EXT1_ModuleModel);
            Synchronize();
        }

        /// <summary>
        /// Reads the custom relays, unless the command's CanExecute returns false.
        /// </summary>
        public void Synchronize()
        {
            if (ADQ_LB_EXT1_GetCustomRelayCommand.CanExecute(null))
                ADQ_LB_EXT1_GetCustomRelayCommand.Execute(null);
        }
    }
}
