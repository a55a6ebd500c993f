using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for one auxiliary relay of an ADQ_SCU_PB_50_Rev2; its commands switch the relay
    /// and read the voltage and current of the supply it switches.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_AuxRelayViewModel
    {
        public ADQ_SCU_PB_50_Rev2_AuxRelayModel ADQ_SCU_PB_50_Rev2_AuxRelayModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_PB_50_Rev2_SetRelayCommand { get; }
        public ICommand ADQ_SCU_PB_50_Rev2_SingleReadCommand { get; }
        #endregion

        public ADQ_SCU_PB_50_Rev2_AuxRelayViewModel(MainModel mainModel, ADQ_SCU_PB_50_Rev2_Model aDQ_SCU_PB_50_Rev2_Model, ADQ_SCU_PB_50_Rev2.RelayPB relay)
        {
            ADQ_SCU_PB_50_Rev2_AuxRelayModel = new ADQ_SCU_PB_50_Rev2_AuxRelayModel(relay);
            ADQ_SCU_PB_50_Rev2_SetRelayCommand = new ADQ_SCU_PB_50_Rev2_SetRelayCommand(mainModel, aDQ_SCU_PB_50_Rev2_Model.ADQ_SCU_PB_50_Rev2, ADQ_SCU_PB_50_Rev2_AuxRelayModel);
            ADQ_SCU_PB_50_Rev2_SingleReadCommand = new ADQ_SCU_PB_50_Rev2_SingleReadCommand(mainModel, aDQ_SCU_PB_50_Rev2_Model.ADQ_SCU_PB_50_Rev2, ADQ_SCU_PB_50_Rev2_AuxRelayModel);
        }
    }
}
