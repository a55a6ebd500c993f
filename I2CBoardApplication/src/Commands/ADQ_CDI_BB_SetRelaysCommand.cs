/*
 * Sets a single relay of the CDI board from a UI command. The command parameter is a string naming
 * a DUT and a relay index, both 0 to 3. Execute maps it to one board relay and passes the boolean
 * held for that same DUT and index in the relays model, so the model must already hold the wanted
 * state when the command fires. The command is enabled only while the main model reports the
 * NORMAL state.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Holds no relay state of its own: each Execute reads the current value from the relays model
    /// and writes it to the board.
    /// </summary>
    public class ADQ_CDI_BB_SetRelaysCommand : Command
    {
        #region Model

        // main model
        readonly MainModel mainModel;

        // cdi board
        readonly ADQ_CDI_BB aDQ_CDI_BB;

        // cdi board relays model
        readonly ADQ_CDI_BB_RelaysModel aDQ_CDI_BB_RelaysModel;
        #endregion

        #region Constructor

        public ADQ_CDI_BB_SetRelaysCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, ADQ_CDI_BB_RelaysModel aDQ_CDI_BB_RelaysModel)
        {
            // main model
            this.mainModel = mainModel;

            // cdi board
            this.aDQ_CDI_BB = aDQ_CDI_BB;

            // cdi board relays model
            this.aDQ_CDI_BB_RelaysModel = aDQ_CDI_BB_RelaysModel;
        }

        #endregion

        #region IsExecutable

        public override bool CanExecute(object parameter)
        {
            // Any state other than NORMAL disables every relay parameter alike, since the
            // parameter is not looked at here.
            return mainModel.CurrentState == State.NORMAL;
        }

        #endregion

        #region Execute

        public override void Execute(object parameter)
        {
            // Matches the parameter against constant string patterns, so a null, a non-string or
            // an unknown name hits no case and nothing is sent to the board; for example
            // "Dut2Relay1" selects RelayPwGoodDut2ResetB and sends
            // aDQ_CDI_BB_RelaysModel.Dut2Relay1.
            switch (parameter)
            {
                // Within each DUT, relay index 0 maps to SamePower, 1 to ResetB, 2 to PowerCycle
                // and 3 to SenseWire; the same order repeats for DUT 1, 2 and 3 below.
                case "Dut0Relay0":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut0SamePower, aDQ_CDI_BB_RelaysModel.Dut0Relay0);
                    break;
                case "Dut0Relay1":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut0ResetB, aDQ_CDI_BB_RelaysModel.Dut0Relay1);
                    break;
                case "Dut0Relay2":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut0PowerCycle, aDQ_CDI_BB_RelaysModel.Dut0Relay2);
                    break;
                case "Dut0Relay3":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut0SenseWire, aDQ_CDI_BB_RelaysModel.Dut0Relay3);
                    break;

                // DUT 1 block, with the same index order applied to the relays and model
                // properties of DUT 1.
                case "Dut1Relay0":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut1SamePower, aDQ_CDI_BB_RelaysModel.Dut1Relay0);
                    break;
                case "Dut1Relay1":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut1ResetB, aDQ_CDI_BB_RelaysModel.Dut1Relay1);
                    break;
                case "Dut1Relay2":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut1PowerCycle, aDQ_CDI_BB_RelaysModel.Dut1Relay2);
                    break;
                case "Dut1Relay3":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut1SenseWire, aDQ_CDI_BB_RelaysModel.Dut1Relay3);
                    break;

                case "Dut2Relay0":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut2SamePower, aDQ_CDI_BB_RelaysModel.Dut2Relay0);
                    break;
                case "Dut2Relay1":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut2ResetB, aDQ_CDI_BB_RelaysModel.Dut2Relay1);
                    break;
                case "Dut2Relay2":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut2PowerCycle, aDQ_CDI_BB_RelaysModel.Dut2Relay2);
                    break;
                case "Dut2Relay3":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut2SenseWire, aDQ_CDI_BB_RelaysModel.Dut2Relay3);
                    break;

                case "Dut3Relay0":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut3SamePower, aDQ_CDI_BB_RelaysModel.Dut3Relay0);
                    break;
                case "Dut3Relay1":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut3ResetB, aDQ_CDI_BB_RelaysModel.Dut3Relay1);
                    break;
                case "Dut3Relay2":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut3PowerCycle, aDQ_CDI_BB_RelaysModel.Dut3Relay2);
                    break;
                case "Dut3Relay3":
                    aDQ_CDI_BB.SetRelays(ADQ_CDI_BB.Relay.RelayPwGoodDut3SenseWire, aDQ_CDI_BB_RelaysModel.Dut3Relay3);
                    break;
            }
        }
        #endregion
    }
}
