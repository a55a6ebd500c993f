/*
 * Builds the sixteen channel view models of the extension module and pushes a channel bit mask
 * down to their custom relay states. The module number is taken from the card's FIXED_MODULE_SLOT
 * rather than passed in. Every channel view model receives the main model, the card, this module
 * model and one of INT1 to INT16. The view models are added to a private list in that order, and
 * CustomRelays walks that list by index, so list position i carries channel INT(i+1). Change
 * notification comes from the NotifyPropertyChanged base.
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
    public class ADQ_LB_EXT1_ModuleModel : NotifyPropertyChanged
    {
        /// <summary>
        /// The setter is private, and the value is assigned only in the constructor, from the
        /// card's fixed slot.
        /// </summary>
        public uint Module { get; private set; }
        public double[] Voltage { get; set; }

        #region ADQ_LB_EXT1_ChannelViewModel

        /// <summary>
        /// Ordered list of the sixteen view models, with index 0 holding INT1 and index 15 holding
        /// INT16. CustomRelays indexes 0 to 15, so all sixteen must be added before that setter is
        /// used.
        /// </summary>
        List<ADQ_LB_EXT1_ChannelViewModel> aDQ_LB_EXT1_ChannelViewModels = new List<ADQ_LB_EXT1_ChannelViewModel>();

        /// <summary>
        /// The numbered properties expose the same objects as the list for binding, from ViewModel0
        /// for INT1 up to ViewModel15 for INT16.
        /// </summary>
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel0 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel1 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel2 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel3 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel4 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel5 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel6 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel7 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel8 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel9 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel10 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel11 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel12 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel13 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel14 { get; }
        public ADQ_LB_EXT1_ChannelViewModel ADQ_LB_EXT1_ChannelViewModel15 { get; }

        /// <summary>
        /// Spoločné prepojovanie.
        /// </summary>
        public ADQ_LB_UCM.ChannelCustom CustomRelays
        {
            // This write-only setter treats value as a mask over the custom channels. A channel
            // whose Channel bits are all present in value gets RelayValueCustom ON and all others
            // get OFF, so each assignment sets the full state of all sixteen relays. For example,
            // INT2 | INT16 turns on entries 1 and 15 and turns off the remaining fourteen. The
            // type is ADQ_LB_UCM.ChannelCustom, the same nested type the constructor names through
            // the static using.
            set
            {
                for (int i = 0; i < 16; i++)
                {
                    if (value.HasFlag(aDQ_LB_EXT1_ChannelViewModels[i].ADQ_LB_EXT1_ChannelModel.Channel))
                    {
                        aDQ_LB_EXT1_ChannelViewModels[i].ADQ_LB_EXT1_ChannelModel.RelayValueCustom = GlobalEnums.RelayValue.ON;
                    }
                    else
                    {
                        aDQ_LB_EXT1_ChannelViewModels[i].ADQ_LB_EXT1_ChannelModel.RelayValueCustom = GlobalEnums.RelayValue.OFF;
                    }
                }
            }
        }

        #endregion

        public ADQ_LB_EXT1_ModuleModel(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM)
        {
            // The module number comes from the card object, not from an argument, so every
            // instance built over the same card gets the same number.
            Module = aDQ_LB_UCM.FIXED_MODULE_SLOT;

            #region  ADQ_LB_EXT1_ChannelViewModel

            // Passing this gives each channel view model a reference to a module model whose list
            // is still being filled, so at the time of each call only the entries added before it
            // exist.
            ADQ_LB_EXT1_ChannelViewModel0 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT1);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel0);

            ADQ_LB_EXT1_ChannelViewModel1 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT2);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel1);

            ADQ_LB_EXT1_ChannelViewModel2 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT3);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel2);

            ADQ_LB_EXT1_ChannelViewModel3 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT4);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel3);

            ADQ_LB_EXT1_ChannelViewModel4 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT5);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel4);

            ADQ_LB_EXT1_ChannelViewModel5 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT6);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel5);

            ADQ_LB_EXT1_ChannelViewModel6 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT7);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel6);

            ADQ_LB_EXT1_ChannelViewModel7 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT8);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel7);

            ADQ_LB_EXT1_ChannelViewModel8 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT9);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel8);

            ADQ_LB_EXT1_ChannelViewModel9 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT10);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel9);

            ADQ_LB_EXT1_ChannelViewModel10 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT11);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel10);

            ADQ_LB_EXT1_ChannelViewModel11 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT12);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel11);

            ADQ_LB_EXT1_ChannelViewModel12 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT13);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel12);

            ADQ_LB_EXT1_ChannelViewModel13 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT14);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel13);

            ADQ_LB_EXT1_ChannelViewModel14 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT15);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel14);

            ADQ_LB_EXT1_ChannelViewModel15 = new ADQ_LB_EXT1_ChannelViewModel(mainModel, aDQ_LB_UCM, this, ChannelCustom.INT16);
            aDQ_LB_EXT1_ChannelViewModels.Add(ADQ_LB_EXT1_ChannelViewModel15);

            #endregion
        }
    }
}
