/*
 * Backs the accessory power supply section of an ADQ_SCU_BB card. It holds a model and one get
 * command for the relays, which Synchronize runs so the model holds the card's relay states.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_SCU_BB_AccessoryPowerSupplyViewModel
    {
        public ADQ_SCU_BB_AccessoryPowerSupplyModel ADQ_SCU_BB_AccessoryPowerSupplyModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_BB_GetAccessoryPowerSupplyRelayCommand { get; }
        #endregion

        public ADQ_SCU_BB_AccessoryPowerSupplyViewModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB)
        {
            ADQ_SCU_BB_AccessoryPowerSupplyModel = new ADQ_SCU_BB_AccessoryPowerSupplyModel(mainModel, aDQ_SCU_BB);
            ADQ_SCU_BB_GetAccessoryPowerSupplyRelayCommand = new ADQ_SCU_BB_GetAccessoryPowerSupplyRelayCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AccessoryPowerSupplyModel);
            // Must follow the command assignment, since Synchronize dereferences that property.
            Synchronize();
        }

        /// <summary>
        /// Skips the read when CanExecute is false, leaving the model as it was.
        /// </summary>
        public void Synchronize()
        {
            if (ADQ_SCU_BB_GetAccessoryPowerSupplyRelayCommand.CanExecute(null))
                ADQ_SCU_BB_GetAccessoryPowerSupplyRelayCommand.Execute(null);
        }
    }
}
