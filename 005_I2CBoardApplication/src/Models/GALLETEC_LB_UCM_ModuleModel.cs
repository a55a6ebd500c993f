using CYNOTEC_DLL.Cards;
using CYNOTEC_DLL.Cards.Constants;
using CYNOTEC_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using System.Collections.Generic;

namespace I2CBoardApplication.Models {
    /// <summary>
    /// Groups the eight channels of one module; the array and mask setters fan out to them in list
    /// order.
    /// </summary>
    public class GALLETEC_LB_UCM_ModuleModel {
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel0 { get; }
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel1 { get; }
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel2 { get; }
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel3 { get; }
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel4 { get; }
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel5 { get; }
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel6 { get; }
        public GALLETEC_LB_UCM_ChannelViewModel GALLETEC_LB_UCM_ChannelViewModel7 { get; }

        /// <summary>
        /// Expects at least eight values; element i goes to channel i+1, and a shorter array
        /// throws.
        /// </summary>
        public double[] Resistor {
            set {
                for (int i = 0; i < 8; i++) {
                    galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.Resistor = value[i];
                }
            }
        }
        public double[] Power {
            set {
                for (int i = 0; i < 8; i++) {
                    galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.Power = value[i];
                }
            }
        }

        public GALLETEC_LB_UCM.ChannelLB RefRelays {
            set {
                for (int i = 0;i < 8; i++) {
                    // A channel whose flag is set in the mask gets SW1, every other channel gets
                    // SW2, so all eight are always written.
                    if (value.HasFlag(galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.Channel)) {
                        galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.RelayValueRef = GlobalEnums.RelayValue.SW1;
                    } else {
                        galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.RelayValueRef = GlobalEnums.RelayValue.SW2;
                    }
                }
            }
        }
        public GALLETEC_LB_UCM.ChannelLB LoadRelays {
            set {
                for (int i = 0;i < 8; i++) {
                    if (value.HasFlag(galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.Channel)) {
                        galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.RelayValueLoad = GlobalEnums.RelayValue.SW1;
                    } else {
                        galleTec_LB_UCM_ChannelViewModels[i].GALLETEC_LB_UCM_ChannelModel.RelayValueLoad = GlobalEnums.RelayValue.SW2;
                    }
                }
            }
        }

        public uint Module { get; }

        /// <summary>
        /// Filled in Channel_1 to Channel_8 order by the constructor; the setters rely on this
        /// order and on exactly eight entries.
        /// </summary>
        List<GALLETEC_LB_UCM_ChannelViewModel> galleTec_LB_UCM_ChannelViewModels = new List<GALLETEC_LB_UCM_ChannelViewModel>();
        public GALLETEC_LB_UCM_ModuleModel(MainModel mainModel, GALLETEC_LB_UCM galleTec_LB_UCM, uint module) {
            Module = module;
            GALLETEC_LB_UCM_ChannelViewModel0 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_1);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel0);
            GALLETEC_LB_UCM_ChannelViewModel1 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_2);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel1);
            GALLETEC_LB_UCM_ChannelViewModel2 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_3);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel2);
            GALLETEC_LB_UCM_ChannelViewModel3 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_4);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel3);
            GALLETEC_LB_UCM_ChannelViewModel4 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_5);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel4);
            GALLETEC_LB_UCM_ChannelViewModel5 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_6);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel5);
            GALLETEC_LB_UCM_ChannelViewModel6 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_7);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel6);
            GALLETEC_LB_UCM_ChannelViewModel7 = new GALLETEC_LB_UCM_ChannelViewModel(mainModel, galleTec_LB_UCM, this, GALLETEC_LB_UCM.ChannelLB.Channel_8);
            galleTec_LB_UCM_ChannelViewModels.Add(GALLETEC_LB_UCM_ChannelViewModel7);
        }
    }
}
