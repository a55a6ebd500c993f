using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for one plain relay of an ADQ_SCU_PB_50_Rev2; its command switches the relay to
    /// the mode in the relay model.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_RelayViewModel
    {
        public ADQ_SCU_PB_50_Rev2_RelayModel ADQ_SCU_PB_50_Rev2_RelayModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_PB_50_Rev2_SetRelayCommand { get; }
        #endregion

        public ADQ_SCU_PB_50_Rev2_RelayViewModel(MainModel mainModel, ADQ_SCU_PB_50_Rev2_Model aDQ_SCU_PB_50_Rev2_Model, ADQ_SCU_PB_50_Rev2.RelayPB relay)
        {
            ADQ_SCU_PB_50_Rev2_RelayModel = new ADQ_SCU_PB_50_Rev2_RelayModel(relay);
            ADQ_SCU_PB_50_Rev2_SetRelayCommand = new ADQ_SCU_PB_50_Rev2_SetRelayCommand(mainModel, aDQ_SCU_PB_50_Rev2_Model.ADQ_SCU_PB_50_Rev2, ADQ_SCU_PB_50_Rev2_RelayModel);
        }
    }
}
