/*
 * A pair of commands for the accessory power supply relays. The get command reads, in one call,
 * which supplies are in operation and stores the result in the power supply model. The set command
 * switches one relay to the mode held in that relay's own model. Both run only while the main
 * model is Ready, and both report exceptions as info messages. The set command does not read the
 * state back afterwards.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads which accessory supplies are in operation into the accessory power supply model, which
    /// sets the mode of each relay.
    /// </summary>
    public class ADQ_SCU_BB_GetAccessoryPowerSupplyRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_BB aDQ_SCU_BB;
        private readonly ADQ_SCU_BB_AccessoryPowerSupplyModel aDQ_SCU_BB_AccessoryPowerSupplyModel;

        public ADQ_SCU_BB_GetAccessoryPowerSupplyRelayCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AccessoryPowerSupplyModel aDQ_SCU_BB_AccessoryPowerSupplyModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
            this.aDQ_SCU_BB_AccessoryPowerSupplyModel = aDQ_SCU_BB_AccessoryPowerSupplyModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                aDQ_SCU_BB.GetAccessoryPowerSupplyRelay(out ADQ_SCU_BB.RelayAPS inOperation);
                // Assigned only after the read succeeds, so a failure leaves the model unchanged.
                aDQ_SCU_BB_AccessoryPowerSupplyModel.Relay = inOperation;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }

    /// <summary>
    /// Puts the supply of one accessory relay in or out of operation, as its relay model's mode says.
    /// </summary>
    public class ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_BB aDQ_SCU_BB;
        private readonly ADQ_SCU_BB_AccessoryPowerSupplyRelayModel aDQ_SCU_BB_AccessoryPowerSupplyRelayModel;

        public ADQ_SCU_BB_SetAccessoryPowerSupplyRelayCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AccessoryPowerSupplyRelayModel aDQ_SCU_BB_AccessoryPowerSupplyRelayModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
            this.aDQ_SCU_BB_AccessoryPowerSupplyRelayModel = aDQ_SCU_BB_AccessoryPowerSupplyRelayModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // The relay and the mode are taken from the relay model when the command runs. The
                // power supply model is not refreshed here, so it shows the new state only after
                // the get command runs.
                aDQ_SCU_BB.SetAccessoryPowerSupplyRelay(aDQ_SCU_BB_AccessoryPowerSupplyRelayModel.Relay, aDQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
