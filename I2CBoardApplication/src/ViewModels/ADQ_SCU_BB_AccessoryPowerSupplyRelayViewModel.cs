/*
 * Backs one accessory power supply relay of an ADQ_SCU_BB card. It holds a model wrapping the
 * card's RelayAPS object and a set command bound to that model and the card.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel
    {
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayModel ADQ_SCU_BB_AccessoryPowerSupplyRelayModel { get; private set; }

        #region COMMANDS
        public ICommand ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand { get; }
        #endregion

        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS relay)
        {
            // Built from the relay object only, with no read from the card at construction.
            ADQ_SCU_BB_AccessoryPowerSupplyRelayModel = new ADQ_SCU_BB_AccessoryPowerSupplyRelayModel(relay);
            ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand = new ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AccessoryPowerSupplyRelayModel);
        }
    }
}
