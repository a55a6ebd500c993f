/*
 * Reads the closed state of all sixteen relays in a single call and copies it into the relays
 * model as one boolean per relay. Each DUT has four relays, in this order: same power, ResetB,
 * power cycle and sense wire. The command runs only while the main model is Ready, and failures
 * become info messages.
 */
using System;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads the states of all sixteen relays, four per DUT, into the relays model.
    /// </summary>
    public class ADQ_CDI_BB_GetAllRelaysCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly ADQ_CDI_BB_RelaysModel aDQ_CDI_BB_RelaysModel;

        public ADQ_CDI_BB_GetAllRelaysCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, ADQ_CDI_BB_RelaysModel aDQ_CDI_BB_RelaysModel)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.aDQ_CDI_BB_RelaysModel = aDQ_CDI_BB_RelaysModel;
        }

        public override bool CanExecute(object parameter)
        {
            // The same Ready check as the other commands, so no relay read starts while the main
            // model is busy.
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // The result is a flag set in which each set bit is one closed relay. The call
                // finishes before any assignment, so a failed read changes nothing.
                aDQ_CDI_BB.GetRelays(out ADQ_CDI_BB.Relay closed);
                var model = aDQ_CDI_BB_RelaysModel;
                // A clear flag gives false. For example, if only RelayPwGoodDut2ResetB is set,
                // Dut2Relay1 becomes true and the other fifteen become false.
                model.Dut0Relay0 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut0SamePower);
                model.Dut0Relay1 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut0ResetB);
                model.Dut0Relay2 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut0PowerCycle);
                model.Dut0Relay3 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut0SenseWire);
                model.Dut1Relay0 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut1SamePower);
                model.Dut1Relay1 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut1ResetB);
                model.Dut1Relay2 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut1PowerCycle);
                model.Dut1Relay3 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut1SenseWire);
                model.Dut2Relay0 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut2SamePower);
                model.Dut2Relay1 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut2ResetB);
                model.Dut2Relay2 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut2PowerCycle);
                model.Dut2Relay3 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut2SenseWire);
                model.Dut3Relay0 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut3SamePower);
                model.Dut3Relay1 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut3ResetB);
                model.Dut3Relay2 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut3PowerCycle);
                model.Dut3Relay3 = closed.HasFlag(ADQ_CDI_BB.Relay.RelayPwGoodDut3SenseWire);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
