/*
 * Builds and holds the eight channel view models of one load-board module, and passes array and
 * bit-mask values down to their channel models. For channels LB1 to LB8 in turn, the constructor
 * creates a channel model, a load-relay command and a reference-relay command over that model, and
 * a view model that receives the channel and both commands. Each view model is exposed as a
 * numbered property and added to a private list. The Resistor, Power, RefRelays and LoadRelays
 * setters walk that list by index, so the list order set in the constructor decides which input
 * element or bit reaches which channel. All four of these properties are write-only.
 */
using I2CBoardApplication.Commands;
using I2CBoardApplication.ViewModels;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using System.Collections.Generic;
using static ALLDAQ_DLL.Cards.ADQ_LB_UCM;

namespace I2CBoardApplication.Models
{
    public class ADQ_LB_UCM_ModuleModel
    {
        /// <summary>
        /// Copies value[i] into the channel model of list entry i for i from 0 to 7, so element 0
        /// goes to the LB1 channel and element 7 to LB8. The value must hold at least eight
        /// elements. Extra elements are ignored; fewer make the indexer throw partway through,
        /// after the earlier channels have already been updated.
        /// </summary>
        public double[] Resistor { set
            {
                for (int i = 0; i < 8; i++)
                {
                    aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Resistor = value[i];
                }
            } 
        }

        /// <summary>
        /// Uses the same index mapping as Resistor, for the per-channel power value: it needs at
        /// least eight elements, and element i reaches the channel built in the i-th block of the
        /// constructor.
        /// </summary>
        public double[] Power
        {
            set
            {
                for (int i = 0; i < 8; i++)
                {
                    aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Power = value[i];
                }
            }
        }

        public double[] Voltage { get; set; }

        #region ADQ_LB_UCM_ChannelViewModels

        /// <summary>
        /// Holds the view models in constructor order, index 0 for LB1 up to index 7 for LB8. Every
        /// setter of this class indexes it from 0 to 7, so it must hold eight entries before any of
        /// them runs.
        /// </summary>
        List<ADQ_LB_UCM_ChannelViewModel> aDQ_LB_UCM_ChannelViewModels = new List<ADQ_LB_UCM_ChannelViewModel>();

        /// <summary>
        /// The numbered properties give each channel view model a fixed name for binding and are
        /// the same objects as in the list: ViewModel0 is the LB1 channel and ViewModel7 the LB8
        /// channel.
        /// </summary>
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel0 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel1 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel2 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel3 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel4 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel5 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel6 { get; }
        public ADQ_LB_UCM_ChannelViewModel ADQ_LB_UCM_ChannelViewModel7 { get; }

        /// <summary>
        /// Treats value as a bit mask of channels. A channel whose Channel bits are all set in
        /// value gets its reference relay state ON, and every other channel gets OFF, so the mask
        /// replaces the whole state rather than adding to it. For example, LB1 | LB3 turns on list
        /// entries 0 and 2 and turns off the other six.
        /// </summary>
        public ChannelLB RefRelays { set
            {
                for (int i = 0; i < 8; i++)
                {
                    if (value.HasFlag(aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Channel))
                    {
                        aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueRef = GlobalEnums.RelayValue.ON;
                    }
                    else
                    {
                        aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueRef = GlobalEnums.RelayValue.OFF;
                    }
                }
            } 
        }

        /// <summary>
        /// Handles the mask the same way as RefRelays, but writes the load relay state of each
        /// channel instead of the reference relay state.
        /// </summary>
        public ChannelLB LoadRelays
        {
            set
            {
                for (int i = 0; i < 8; i++)
                {
                    if (value.HasFlag(aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.Channel))
                    {
                        aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueLoad = GlobalEnums.RelayValue.ON;
                    }
                    else
                    {
                        aDQ_LB_UCM_ChannelViewModels[i].ADQ_LB_UCM_ChannelModel.RelayValueLoad = GlobalEnums.RelayValue.OFF;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set once in the constructor, before the channel blocks, which pass it to every
        /// load-relay command.
        /// </summary>
        public uint Module { get; }

        public ADQ_LB_UCM_ModuleModel(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM, uint module)
        {
            // Module must be assigned first because each load-relay command below reads the
            // property, while the reference-relay commands read the module parameter; both carry
            // the same number.
            Module = module;

            #region ADQ_LB_UCM_ChannelViewModels
            // These locals are reused for each channel. Every block replaces all three with new
            // objects, so the two commands of one channel share that channel's model and no model
            // is shared across channels.
            ADQ_LB_UCM_ChannelModel aDQ_LB_UCM_ChannelModel = null;
            ADQ_LB_UCM_SetLoadRelayCommand aDQ_LB_UCM_SetLoadRelayCommand = null;
            ADQ_LB_UCM_SetRefRelayCommand aDQ_LB_UCM_SetRefRelayCommand = null;

            // Each block follows the same order. The model must exist before the commands that
            // take it, and both commands must exist before the view model that takes them. The
            // view model is then appended, so its list index matches its number.
            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB1);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel0 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB1, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel0);

            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB2);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel1 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB2, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel1);

            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB3);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel2 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB3, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel2);

            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB4);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel3 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB4, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel3);

            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB5);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel4 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB5, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel4);

            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB6);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel5 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB6, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel5);

            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB7);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel6 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB7, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel6);

            aDQ_LB_UCM_ChannelModel = new ADQ_LB_UCM_ChannelModel(ChannelLB.LB8);
            aDQ_LB_UCM_SetLoadRelayCommand = new ADQ_LB_UCM_SetLoadRelayCommand(mainModel, aDQ_LB_UCM, Module, aDQ_LB_UCM_ChannelModel);
            aDQ_LB_UCM_SetRefRelayCommand = new ADQ_LB_UCM_SetRefRelayCommand(mainModel, aDQ_LB_UCM, module, aDQ_LB_UCM_ChannelModel);
            ADQ_LB_UCM_ChannelViewModel7 = new ADQ_LB_UCM_ChannelViewModel(mainModel, ChannelLB.LB8, aDQ_LB_UCM_SetLoadRelayCommand, aDQ_LB_UCM_SetRefRelayCommand);
            aDQ_LB_UCM_ChannelViewModels.Add(ADQ_LB_UCM_ChannelViewModel7);
            #endregion

        }
    }
}
