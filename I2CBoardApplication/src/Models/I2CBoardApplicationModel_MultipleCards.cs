/*
 * Holds the analog-output and accessory power supply relay settings of an ADQ_SCU_BB card as
 * bindable models. The per-channel and per-relay models hold single settings and raise property
 * change notifications when assigned. The two group models each build one view model per channel
 * or relay from the shared MainModel and card, and keep them in a list in creation order. Bulk
 * setters on the group models take a whole-card state, as arrays or a flag value, and push each
 * element into the matching per-item model, which then notifies its bindings.
 */
using System.Xml.Serialization;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using System.Collections.Generic;
using System.Windows;
using ALLDAQ_DLL.Cards.Constants;
using System.Windows.Media.Media3D;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Settings of one analog-output channel. Each setter stores the value and raises a
    /// notification on every assignment, even when the value is unchanged, so bound views refresh
    /// each time a bulk update writes it.
    /// </summary>
    public class ADQ_SCU_BB_AOChannelModel : NotifyPropertyChanged
    {
        private ADQ_SCU_BB.Enable enable;
        private ADQ_SCU_BB.SeDiff seDiff;
        private ADQ_SCU_BB.Mute mute;
        private ADQ_SCU_BB.AOGain aOGain;
        private GlobalEnums.RelayValue aOToAI;

        /// <summary>
        /// Fixed at construction; it identifies which channel these settings belong to.
        /// </summary>
        public ADQ_SCU_BB.AOChannel AOChannel { get; }
        public ADQ_SCU_BB.Enable Enable { get => enable; set { enable = value; OnPropertyChanged("Enable"); } }
        public ADQ_SCU_BB.SeDiff SeDiff { get => seDiff; set { seDiff = value; OnPropertyChanged("SeDiff"); } }
        public ADQ_SCU_BB.Mute Mute { get => mute; set { mute = value; OnPropertyChanged("Mute"); } }
        public ADQ_SCU_BB.AOGain AOGain { get => aOGain; set { aOGain = value; OnPropertyChanged("AOGain"); } }
        public GlobalEnums.RelayValue AOToAI { get => aOToAI; set { aOToAI = value; OnPropertyChanged("AOToAI"); } }

        /// <summary>
        /// Only the channel is set here; the setting fields start at their enums' default values
        /// until a setter or bulk update assigns them.
        /// </summary>
        public ADQ_SCU_BB_AOChannelModel(ADQ_SCU_BB.AOChannel aOChannel)
        {
            AOChannel = aOChannel;
        }
    }
    /// <summary>
    /// Groups the view models of one card's analog outputs and fans bulk array updates out to the
    /// individual channels.
    /// </summary>
    public class ADQ_SCU_BB_AOModel
    {
        private GlobalEnums.RelayValue aIToAOGnd;
        /// <summary>
        /// Write-only bulk setter: element i goes to the i-th view model in the list, which is
        /// channel Ci because of the order the constructor adds them. The array needs at least as
        /// many elements as the list holds, eight here, or the loop throws; extra elements are
        /// ignored.
        /// </summary>
        public ADQ_SCU_BB.Enable[] Enables { set {
                for(int i = 0; i < aDQ_SCU_BB_AOChannelViewModels.Count; i++)                
                    aDQ_SCU_BB_AOChannelViewModels[i].ADQ_SCU_BB_AOChannelModel.Enable = value[i];
            } }
        /// <summary>
        /// Same per-index fan-out as Enables, for the single-ended or differential setting.
        /// </summary>
        public ADQ_SCU_BB.SeDiff[] SeDiffs
        {
            set
            {
                for (int i = 0; i < aDQ_SCU_BB_AOChannelViewModels.Count; i++)
                    aDQ_SCU_BB_AOChannelViewModels[i].ADQ_SCU_BB_AOChannelModel.SeDiff = value[i];
            }
        }
        /// <summary>
        /// Same per-index fan-out as Enables, for the mute setting.
        /// </summary>
        public ADQ_SCU_BB.Mute[] Mutes
        {
            set
            {
                for (int i = 0; i < aDQ_SCU_BB_AOChannelViewModels.Count; i++)
                    aDQ_SCU_BB_AOChannelViewModels[i].ADQ_SCU_BB_AOChannelModel.Mute = value[i];
            }
        }
        /// <summary>
        /// Same per-index fan-out as Enables, for the output gain.
        /// </summary>
        public ADQ_SCU_BB.AOGain[] AOGains
        {
            set
            {
                for (int i = 0; i < aDQ_SCU_BB_AOChannelViewModels.Count; i++)
                    aDQ_SCU_BB_AOChannelViewModels[i].ADQ_SCU_BB_AOChannelModel.AOGain = value[i];
            }
        }
        /// <summary>
        /// Same per-index fan-out as Enables, for the AO-to-AI relay value of each channel.
        /// </summary>
        public GlobalEnums.RelayValue[] AOToAI
        {
            set
            {
                for (int i = 0; i < aDQ_SCU_BB_AOChannelViewModels.Count; i++)
                    aDQ_SCU_BB_AOChannelViewModels[i].ADQ_SCU_BB_AOChannelModel.AOToAI = value[i];
            }
        }

        /// <summary>
        /// The CAll view model is exposed for binding but is never added to the list, so none of
        /// the bulk array setters reach it.
        /// </summary>
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelCAll { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC0 { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC1 { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC2 { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC3 { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC4 { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC5 { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC6 { get; }
        public ADQ_SCU_BB_AOChannelViewModel ADQ_SCU_BB_AOChannelViewModelC7 { get; }

        /// <summary>
        /// Holds only C0 through C7, in ascending order; the bulk setters rely on index i matching
        /// channel Ci.
        /// </summary>
        List<ADQ_SCU_BB_AOChannelViewModel> aDQ_SCU_BB_AOChannelViewModels = new List<ADQ_SCU_BB_AOChannelViewModel>();

        public ADQ_SCU_BB_AOModel(MainModel mainModel,ADQ_SCU_BB aDQ_SCU_BB)
        {
            // Created first but deliberately not added to the list, which keeps the list indices
            // aligned with channel numbers.
            ADQ_SCU_BB_AOChannelViewModelCAll = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.CAll);

            ADQ_SCU_BB_AOChannelViewModelC0 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB,ADQ_SCU_BB.AOChannel.C0);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC0);

            ADQ_SCU_BB_AOChannelViewModelC1 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.C1);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC1);

            ADQ_SCU_BB_AOChannelViewModelC2 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.C2);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC2);

            ADQ_SCU_BB_AOChannelViewModelC3 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.C3);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC3);

            ADQ_SCU_BB_AOChannelViewModelC4 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.C4);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC4);

            ADQ_SCU_BB_AOChannelViewModelC5 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.C5);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC5);

            ADQ_SCU_BB_AOChannelViewModelC6 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.C6);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC6);

            ADQ_SCU_BB_AOChannelViewModelC7 = new ADQ_SCU_BB_AOChannelViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.AOChannel.C7);
            aDQ_SCU_BB_AOChannelViewModels.Add(ADQ_SCU_BB_AOChannelViewModelC7);
        }

        /// <summary>
        /// A plain field-backed property; unlike the channel settings it raises no change
        /// notification when assigned.
        /// </summary>
        public GlobalEnums.RelayValue AIToAOGnd { get => aIToAOGnd; set => aIToAOGnd = value; }
    }
    /// <summary>
    /// Groups the view models of the card's accessory power supply relays and applies a combined
    /// relay state to all of them.
    /// </summary>
    public class ADQ_SCU_BB_AccessoryPowerSupplyModel
    {
        /// <summary>
        /// Write-only. For each relay, HasFlag tests whether that relay's bits are all set in the
        /// given value: set relays become InOperation and every other relay NotInOperation. For
        /// example, assigning R0 | R3 marks R0 and R3 in operation and the remaining six not in
        /// operation, provided R0 and R3 are distinct bits.
        /// </summary>
        public ADQ_SCU_BB.RelayAPS Relay
        {
            set
            {
                foreach (ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModel in aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels)
                {
                    // HasFlag is true only when every bit of the relay's own value is present in
                    // the value being assigned.
                    if (value.HasFlag(aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModel.ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Relay))
                    {
                        aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModel.ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode = GlobalEnums.Mode.InOperation;
                    }
                    else
                    {
                        aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModel.ADQ_SCU_BB_AccessoryPowerSupplyRelayModel.Mode = GlobalEnums.Mode.NotInOperation;
                    }
                }
            }
        }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR0 { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR1 { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR2 { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR3 { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR4 { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR5 { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR6 { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR7 { get; }

        /// <summary>
        /// Filled by the constructor with R0 through R7, one view model per relay, so the Relay
        /// setter covers all eight.
        /// </summary>
        List<ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel> aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels = new List<ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel>();
        /// <summary>
        /// Builds one view model per relay from the shared MainModel and card, and registers each
        /// in the list used by the Relay setter.
        /// </summary>
        public ADQ_SCU_BB_AccessoryPowerSupplyModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB)
        {
            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR0 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel,aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R0);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR0);

            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR1 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R1);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR1);

            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR2 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R2);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR2);

            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR3 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R3);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR3);

            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR4 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R4);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR4);

            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR5 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R5);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR5);

            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR6 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R6);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR6);

            ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR7 = new ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.RelayAPS.R7);
            aDQ_SCU_BB_AccessoryPowerSupplyRelayViewModels.Add(ADQ_SCU_BB_AccessoryPowerSupplyRelayViewModelR7);
        }
    }
    /// <summary>
    /// Holds the operating mode of one accessory power supply relay.
    /// </summary>
    public class ADQ_SCU_BB_AccessoryPowerSupplyRelayModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Fixed at construction; the Relay setter of the group model compares it against the
        /// incoming flag value.
        /// </summary>
        public ADQ_SCU_BB.RelayAPS Relay { get; }
        private GlobalEnums.Mode mode;

        /// <summary>
        /// Raises a notification on every assignment, so each bulk Relay update refreshes the
        /// bindings of all eight relays.
        /// </summary>
        public GlobalEnums.Mode Mode { get => mode; set { mode = value; OnPropertyChanged("Mode"); } }

        public ADQ_SCU_BB_AccessoryPowerSupplyRelayModel(ADQ_SCU_BB.RelayAPS relay)
        {
            Relay = relay;
        }
    }
}
