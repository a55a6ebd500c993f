using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for one relay of the relay board; its command switches the relay to the mode in
    /// the relay model.
    /// </summary>
    public class ADQ_SCU_RB_X_RelayViewModel
    {
        public ADQ_SCU_RB_X_RelayModel ADQ_SCU_RB_X_RelayModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_RB_X_SetRelayCommand { get; }
        #endregion

        public ADQ_SCU_RB_X_RelayViewModel(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_31_RB_X.RelayRB relay)
        {
            ADQ_SCU_RB_X_RelayModel = new ADQ_SCU_RB_X_RelayModel(relay);
            ADQ_SCU_RB_X_SetRelayCommand = new ADQ_SCU_RB_X_SetRelayCommand(mainModel, aDQ_31_RB_X, ADQ_SCU_RB_X_RelayModel);
        }
    }
}
