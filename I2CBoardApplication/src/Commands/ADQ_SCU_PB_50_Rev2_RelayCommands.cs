/*
 * Drives the ten relay models of an ADQ_SCU_PB_50_Rev2 board from the UI. One command type
 * switches a single relay and accepts either a normal or an auxiliary relay model, reducing both
 * to a fixed relay flag and a function that yields the current mode. A second command reads the
 * closed-relay mask from the card once and sets each normal and auxiliary relay model to ON or OFF
 * by testing its flag. Both run only while the main model is Ready and log exceptions to the info
 * log instead of throwing.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Switches one relay of an ADQ_SCU_PB_50_Rev2 to the mode in its relay model: ON closes it,
    /// any other mode opens it.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_SetRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_PB_50_Rev2 aDQ_SCU_PB_50_Rev2;
        /// <summary>
        /// Copied from the model at construction, so a later change of the model's Relay is not
        /// seen by this command.
        /// </summary>
        private readonly ADQ_SCU_PB_50_Rev2.RelayPB relay;
        /// <summary>
        /// A delegate instead of a model field lets one command class serve both relay model types.
        /// </summary>
        private readonly Func<GlobalEnums.Mode> mode;

        public ADQ_SCU_PB_50_Rev2_SetRelayCommand(MainModel mainModel, ADQ_SCU_PB_50_Rev2 aDQ_SCU_PB_50_Rev2, ADQ_SCU_PB_50_Rev2_RelayModel aDQ_SCU_PB_50_Rev2_RelayModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_PB_50_Rev2 = aDQ_SCU_PB_50_Rev2;
            relay = aDQ_SCU_PB_50_Rev2_RelayModel.Relay;
            mode = () => aDQ_SCU_PB_50_Rev2_RelayModel.Mode;
        }

        /// <summary>
        /// Same as the constructor above but for an auxiliary relay model; Execute behaves the same
        /// whichever constructor was used.
        /// </summary>
        public ADQ_SCU_PB_50_Rev2_SetRelayCommand(MainModel mainModel, ADQ_SCU_PB_50_Rev2 aDQ_SCU_PB_50_Rev2, ADQ_SCU_PB_50_Rev2_AuxRelayModel aDQ_SCU_PB_50_Rev2_AuxRelayModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_PB_50_Rev2 = aDQ_SCU_PB_50_Rev2;
            relay = aDQ_SCU_PB_50_Rev2_AuxRelayModel.Relay;
            mode = () => aDQ_SCU_PB_50_Rev2_AuxRelayModel.Mode;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // The mode is read at execute time, so the binding must already hold the new mode.
                aDQ_SCU_PB_50_Rev2.SetRelay(relay, mode() == GlobalEnums.Mode.ON);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }

    /// <summary>
    /// Reads which relays of an ADQ_SCU_PB_50_Rev2 are closed into the modes of all ten relay
    /// models.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_GetRelaysCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_PB_50_Rev2_Model aDQ_SCU_PB_50_Rev2_Model;

        public ADQ_SCU_PB_50_Rev2_GetRelaysCommand(MainModel mainModel, ADQ_SCU_PB_50_Rev2_Model aDQ_SCU_PB_50_Rev2_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_PB_50_Rev2_Model = aDQ_SCU_PB_50_Rev2_Model;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                var model = aDQ_SCU_PB_50_Rev2_Model;
                // The card instance comes from the board model, not from a field of the command.
                // One call returns a RelayPB flags value covering all relays, so the ten models
                // below are updated from a single read.
                model.ADQ_SCU_PB_50_Rev2.GetRelays(out ADQ_SCU_PB_50_Rev2.RelayPB closedRelays);

                foreach (ADQ_SCU_PB_50_Rev2_RelayModel relayModel in new[] {
                    model.ADQ_SCU_PB_50_Rev2_RelayViewModel_RU0.ADQ_SCU_PB_50_Rev2_RelayModel,
                    model.ADQ_SCU_PB_50_Rev2_RelayViewModel_RU1.ADQ_SCU_PB_50_Rev2_RelayModel,
                    model.ADQ_SCU_PB_50_Rev2_RelayViewModel_RUSense0.ADQ_SCU_PB_50_Rev2_RelayModel,
                    model.ADQ_SCU_PB_50_Rev2_RelayViewModel_RUSense1.ADQ_SCU_PB_50_Rev2_RelayModel,
                    model.ADQ_SCU_PB_50_Rev2_RelayViewModel_RUJust0.ADQ_SCU_PB_50_Rev2_RelayModel,
                    model.ADQ_SCU_PB_50_Rev2_RelayViewModel_RUJust1.ADQ_SCU_PB_50_Rev2_RelayModel })
                {
                    // HasFlag is true only if every bit of the model's flag is set in
                    // closedRelays; for example, with RU0 closed and RU1 open, the RU0 model gets
                    // ON and the RU1 model gets OFF.
                    relayModel.Mode = closedRelays.HasFlag(relayModel.Relay) ? GlobalEnums.Mode.ON : GlobalEnums.Mode.OFF;
                }

                foreach (ADQ_SCU_PB_50_Rev2_AuxRelayModel auxRelayModel in new[] {
                    model.ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux2.ADQ_SCU_PB_50_Rev2_AuxRelayModel,
                    model.ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux3.ADQ_SCU_PB_50_Rev2_AuxRelayModel,
                    model.ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux4.ADQ_SCU_PB_50_Rev2_AuxRelayModel,
                    model.ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux5.ADQ_SCU_PB_50_Rev2_AuxRelayModel })
                {
                    // Auxiliary relays are tested against the same mask, since they share the
                    // RelayPB flags type with the normal relays.
                    auxRelayModel.Mode = closedRelays.HasFlag(auxRelayModel.Relay) ? GlobalEnums.Mode.ON : GlobalEnums.Mode.OFF;
                }
            }
            catch (Exception ex)
            {
                // If GetRelays throws, no relay model is changed and only the message is logged.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
