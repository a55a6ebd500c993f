/*
 * Connects the relay models of an ADQ_31_RB_X board to the card through two commands. One closes
 * or opens a single relay according to its model's mode. The other reads the mask of closed relays
 * and hands it to the board model. Both run only in the Ready state and report exceptions to the
 * info log.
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
    /// Switches one relay of an ADQ_31_RB_X to the mode in its relay model: ON closes it, any other
    /// mode opens it.
    /// </summary>
    public class ADQ_SCU_RB_X_SetRelayCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_31_RB_X aDQ_31_RB_X;
        /// <summary>
        /// Relay and mode are both read from this model when Execute runs, so the latest values are
        /// sent.
        /// </summary>
        private readonly ADQ_SCU_RB_X_RelayModel aDQ_SCU_RB_X_RelayModel;

        public ADQ_SCU_RB_X_SetRelayCommand(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_SCU_RB_X_RelayModel aDQ_SCU_RB_X_RelayModel)
        {
            this.mainModel = mainModel;
            this.aDQ_31_RB_X = aDQ_31_RB_X;
            this.aDQ_SCU_RB_X_RelayModel = aDQ_SCU_RB_X_RelayModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                aDQ_31_RB_X.SetRelay(aDQ_SCU_RB_X_RelayModel.Relay, aDQ_SCU_RB_X_RelayModel.Mode == GlobalEnums.Mode.ON);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }

    /// <summary>
    /// Reads which relays of an ADQ_31_RB_X are closed into every relay group of its model.
    /// </summary>
    public class ADQ_SCU_RB_X_GetRelaysCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_31_RB_X aDQ_31_RB_X;
        private readonly ADQ_SCU_RB_X_Model aDQ_SCU_RB_X_Model;

        public ADQ_SCU_RB_X_GetRelaysCommand(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_SCU_RB_X_Model aDQ_SCU_RB_X_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_31_RB_X = aDQ_31_RB_X;
            this.aDQ_SCU_RB_X_Model = aDQ_SCU_RB_X_Model;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                aDQ_31_RB_X.GetRelays(out ADQ_31_RB_X.RelayRB closedRelays);
                // The whole flags value is passed on; the command itself does no per-relay work
                // and the model receives the mask as read.
                aDQ_SCU_RB_X_Model.RelayRBs = closedRelays;
            }
            catch (Exception ex)
            {
                // A failed GetRelays skips the assignment, so RelayRBs keeps its previous value.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
