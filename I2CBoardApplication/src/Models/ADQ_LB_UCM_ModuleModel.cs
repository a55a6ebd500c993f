/*
 * Holds the eight channel view models of one ADQ_LB_UCM module and spreads per-module values
 * across them. The constructor creates one view model per channel, LB1 to LB8. It exposes each
 * through its own property for binding and also collects them in a list. The write-only properties
 * take an array of eight values or a channel mask and copy each entry or flag onto the matching
 * channel model by list position, so the list must be complete before any of these setters runs.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using System.Collections.Generic;

namespace I2CBoardApplication.Models {
    /// <summary>
    /// Has no change notification of its own; the UI sees updates through the channel models that
    /// the setters write to.
    /// </summary>
    public class ADQ_LB_UCM_ModuleModel {
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel0 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel1 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel2 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel3 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel4 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel5 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel6 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel7 { get; }

        /// <summary>
        /// Write-only: value[i] goes to channel LB(i+1), so value must hold at least eight entries.
        /// A shorter array throws IndexOutOfRangeException partway through, after the earlier
        /// channels were already set, and entries past the eighth are ignored.
        /// </summary>
        public double[] Resistor {
            set {
                for (int i = 0; i < 8; i++) {
                    galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Resistor = value[i];
                }
            }
        }
        /// <summary>
        /// Same position mapping and length rule as Resistor, applied to the power of each channel.
        /// </summary>
        public double[] Power {
            set {
                for (int i = 0; i < 8; i++) {
                    galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Power = value[i];
                }
            }
        }

        /// <summary>
        /// Takes a ChannelLB mask rather than an array; for example, a mask of LB1 and LB3 sets
        /// list entries 0 and 2 ON and the other six OFF.
        /// </summary>
        public ADQ_LB_UCM.ChannelLB RefRelays {
            set {
                for (int i = 0;i < 8; i++) {
                    // A channel whose flag is set in the mask is switched ON, every other channel
                    // OFF, so all eight are always written.
                    if (value.HasFlag(galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Channel)) {
                        galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueRef = GlobalEnums.RelayValue.ON;
                    } else {
                        galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueRef = GlobalEnums.RelayValue.OFF;
                    }
                }
            }
        }
        /// <summary>
        /// Same mask rule as RefRelays, applied to the load relay of each channel.
        /// </summary>
        public ADQ_LB_UCM.ChannelLB LoadRelays {
            set {
                for (int i = 0;i < 8; i++) {
                    if (value.HasFlag(galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Channel)) {
                        galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueLoad = GlobalEnums.RelayValue.ON;
                    } else {
                        galleTec_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueLoad = GlobalEnums.RelayValue.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Set once from the constructor argument; the channel view models receive this whole model
        /// as a parameter.
        /// </summary>
        public uint Module { get; }

        /// <summary>
        /// Filled in LB1 to LB8 order by the constructor; the setters rely on this
        /// order and on exactly eight entries.
        /// </summary>
        List<ADQ_LB_UCM_ChannelViewModel> galleTec_LB_UCM_ChannelViewModels = new List<ADQ_LB_UCM_ChannelViewModel>();
        public ADQ_LB_UCM_ModuleModel(MainModel mainModel, ADQ_LB_UCM galleTec_LB_UCM, uint module) {
            Module = module;
            // Each channel view model gets this model before the list holds all eight entries, so
            // a setter called during channel construction would index past the end of the list.
            ADQ_LB_UCM_ChannelViewModel0 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB1);
            // Adding right after each creation keeps list index i paired with channel LB(i+1),
            // which the mask and array setters depend on.
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel0);
            ADQ_LB_UCM_ChannelViewModel1 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB2);
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel1);
            ADQ_LB_UCM_ChannelViewModel2 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB3);
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel2);
            ADQ_LB_UCM_ChannelViewModel3 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB4);
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel3);
            ADQ_LB_UCM_ChannelViewModel4 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB5);
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel4);
            ADQ_LB_UCM_ChannelViewModel5 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB6);
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel5);
            ADQ_LB_UCM_ChannelViewModel6 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB7);
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel6);
            ADQ_LB_UCM_ChannelViewModel7 = new ADQ_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, ADQ_LB_UCM.ChannelLB.LB8);
            galleTec_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel7);
        }
    }
}
