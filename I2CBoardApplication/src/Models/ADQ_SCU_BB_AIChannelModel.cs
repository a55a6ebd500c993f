/*
 * Presents one analog-input channel, or a group of channels, from a parent model as bindable state
 * for a user interface. It holds pairs of bool flags for coupling, attenuation and input gain,
 * plus a selected entry from shared lists of gain and filter choices. Indexes ties the channel to
 * one or more positions in the parent model's per-channel collections. Each Sync method reads the
 * parent's values at those positions and sets its flags or selection to match when all positions
 * agree, or clears them when they differ, so a group shows a definite value only if every member
 * shares it. Nothing here watches the parent, so the Sync methods must be called again whenever
 * parent values or Indexes change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.Models.Elements;
using static ALLDAQ_DLL.Cards.ADQ_SCU_BB;

namespace I2CBoardApplication.Models
{
    public class ADQ_SCU_BB_AIChannelModel : NotifyPropertyChanged
    {
        #region private fields

        /// <summary>
        /// Parent model whose Couplings, Attenuations, AIGains, Gains and Filters collections every
        /// Sync method reads by index; the constructor sets it and nothing replaces it.
        /// </summary>
        readonly ADQ_SCU_BB_AIModel galleTec_SCU_BB_AIModel;

        /// <summary>
        /// The two coupling flags work as a pair: when the selected positions agree, exactly one is
        /// true, and when they differ, both are false. Both stay false until SyncCoupling runs.
        /// </summary>
        bool couplingDC = false;

        bool couplingAC = false;

        /// <summary>
        /// Paired with attenuationHigh under the same rule, filled by SyncAttenuation; both false
        /// means the grouped positions disagree.
        /// </summary>
        bool attenuationLow = false;

        bool attenuationHigh = false;

        /// <summary>
        /// Paired with aIGainHigh under the same rule, filled by SyncAIGain.
        /// </summary>
        bool aIGainLow = false;

        bool aIGainHigh = false;

        /// <summary>
        /// Null until SyncGains finds a match, and set back to null when the grouped positions hold
        /// different gains.
        /// </summary>
        EnumElement selectedgain = null;

        EnumElement selectedfilter = null;

        /// <summary>
        /// Positions in the parent model's per-channel collections that this model stands for: one
        /// entry for a single channel, several for a group.
        /// </summary>
        List<int> indexes;

        #endregion private fields
        #region public properties

        public AIChannel AIChannel { get; }

        public bool CouplingDC
        {
            get { return couplingDC; }
            set
            {
                couplingDC = value;
                OnPropertyChanged(nameof(CouplingDC));
            }
        }

        public bool CouplingAC
        {
            get { return couplingAC; }
            set
            {
                couplingAC = value;
                OnPropertyChanged(nameof(CouplingAC));
            }
        }

        public bool AttenuationLow
        {
            get { return attenuationLow; }
            set
            {
                attenuationLow = value;
                OnPropertyChanged(nameof(AttenuationLow));
            }
        }

        public bool AttenuationHigh
        {
            get { return attenuationHigh; }
            set
            {
                attenuationHigh = value;
                OnPropertyChanged(nameof(AttenuationHigh));
            }
        }

        public bool AIGainLow
        {
            get => aIGainLow; set
            {
                aIGainLow = value;
                OnPropertyChanged(nameof(AIGainLow));
            }
        }

        public bool AIGainHigh
        {
            get => aIGainHigh; set
            {
                aIGainHigh = value;
                OnPropertyChanged(nameof(AIGainHigh));
            }
        }


        /// <summary>
        /// Shared by every instance, sixteen entries in enum order; when SyncGains sets
        /// SelectedGain, the value is one of these same objects.
        /// </summary>
        static List<EnumElement> gains = new List<EnumElement>() {
            new EnumElement(Gain.dB_0),
            new EnumElement(Gain.dB_1),
            new EnumElement(Gain.dB_2),
            new EnumElement(Gain.dB_3),
            new EnumElement(Gain.dB_4),
            new EnumElement(Gain.dB_5),
            new EnumElement(Gain.dB_6),
            new EnumElement(Gain.dB_7),
            new EnumElement(Gain.dB_8),
            new EnumElement(Gain.dB_9),
            new EnumElement(Gain.dB_10),
            new EnumElement(Gain.dB_11),
            new EnumElement(Gain.dB_12),
            new EnumElement(Gain.dB_13),
            new EnumElement(Gain.dB_14),
            new EnumElement(Gain.dB_15),
        };

        public List<EnumElement> Gains
        {
            get => gains;
        }

        public EnumElement SelectedGain
        {
            get => selectedgain;
            set
            {
                selectedgain = value;
                OnPropertyChanged(nameof(SelectedGain));
            }
        }

        /// <summary>
        /// Shared list of filter choices that SyncFilters searches in this order; the first entry
        /// whose enum value matches the parent's filter becomes SelectedFilter.
        /// </summary>
        static List<EnumElement> filters = new List<EnumElement>() {
            new EnumElement(Filter._490kHz_40kHz),
            new EnumElement(Filter._411kHz_36kHz),
            new EnumElement(Filter._357kHz_460kHz),
            new EnumElement(Filter._318kHz_490kHz),
            new EnumElement(Filter._278kHz_696kHz),
            new EnumElement(Filter._254kHz_768kHz),
            new EnumElement(Filter._235kHz_924kHz),
            new EnumElement(Filter._219kHz_10MHz),
            new EnumElement(Filter._352kHz_400kHz),
            new EnumElement(Filter._314kHz_338kHz),
            new EnumElement(Filter._281kHz_306kHz),
            new EnumElement(Filter._254kHz_290kHz),
            new EnumElement(Filter._231kHz_262kHz),
            new EnumElement(Filter._212kHz_246kHz),
            new EnumElement(Filter._196kHz_232kHz),
            new EnumElement(Filter._182kHz_222kHz),
        };

        public List<EnumElement> Filters
        {
            get => filters;
        }

        public EnumElement SelectedFilter
        {
            get => selectedfilter;
            set
            {
                selectedfilter = value;
                OnPropertyChanged(nameof(SelectedFilter));
            }
        }

        public List<int> Indexes
        {
            get => indexes; set
            {
                indexes = value;
                OnPropertyChanged(nameof(Indexes));
            }
        }

        #endregion public properties
        #region constructor

        /// <summary>
        /// Stores the parent and the position list as given and calls no Sync method, so all flags
        /// stay false and both selections stay null until the caller syncs. An empty list later
        /// makes every Sync method throw through AllSame.
        /// </summary>
        public ADQ_SCU_BB_AIChannelModel(
            ADQ_SCU_BB_AIModel galleTec_SCU_BB_AIModel,
            AIChannel aIChannel,
            List<int> indexes)
        {
            this.galleTec_SCU_BB_AIModel = galleTec_SCU_BB_AIModel;
            this.AIChannel = aIChannel;
            this.Indexes = indexes;
        }

        /// <summary>
        /// Single-channel form: wraps index in a one-element list, so each Sync method takes its
        /// direct single-index branch.
        /// </summary>
        public ADQ_SCU_BB_AIChannelModel(
            ADQ_SCU_BB_AIModel galleTec_SCU_BB_AIModel,
            AIChannel aIChannel,
            int index)
            : this(galleTec_SCU_BB_AIModel, aIChannel, new List<int>() { index })
        {

        }

        #endregion constructor
        #region public methods

        /// <summary>
        /// If all input data have the same value in the item of data,
        /// specified in the method body <see cref="SyncCoupling"/>,
        /// according to the index in indexes,
        /// then <see cref="CouplingAC"/> and <see cref="CouplingDC"/>
        /// will be set properly.
        /// Otherwise, <see cref="CouplingAC"/> and <see cref="CouplingDC"/>
        /// will be set as <see langword="false"/>.
        /// </summary>
        public void SyncCoupling()
        {
            // With several indexes, the listed elements are compared and the first one's value is
            // read: {4,5,6} compares elements 4 to 6, and {2,7} compares elements 2 and 7.
            if (this.Indexes.Count() == 1)
            {
                // Only Coupling.AC counts as AC; any other coupling value makes CouplingDC true.
                this.CouplingAC = galleTec_SCU_BB_AIModel.Couplings[this.Indexes.First()] == Coupling.AC;
                this.CouplingDC = !this.CouplingAC;
            }
            else if (AllSame(this.Indexes
                .Select(index => this.galleTec_SCU_BB_AIModel.Couplings[index]).ToArray()))
            {
                // All positions hold the same value, so the first one stands for the group: for
                // {4,5,6} all AC, CouplingAC becomes true and CouplingDC false.
                this.CouplingAC = galleTec_SCU_BB_AIModel.Couplings[this.Indexes.First()] == Coupling.AC;
                this.CouplingDC = !this.CouplingAC;
            }
            else
            {
                // Mixed couplings: both flags false, so neither option appears chosen.
                this.CouplingAC = false;
                this.CouplingDC = false;
            }
            // The setters above already raise these events; these calls raise them once more after
            // both flags hold their final values.
            OnPropertyChanged(nameof(CouplingAC));
            OnPropertyChanged(nameof(CouplingDC));
        }

        /// <summary>
        /// Same three-way rule as SyncCoupling over Attenuations: Low sets AttenuationLow, any
        /// other value sets AttenuationHigh, and disagreeing positions clear both.
        /// </summary>
        public void SyncAttenuation()
        {
            if (this.Indexes.Count() == 1)
            {
                this.AttenuationLow = galleTec_SCU_BB_AIModel.Attenuations[this.Indexes.First()] == Attenuation.Low;
                this.AttenuationHigh = !this.AttenuationLow;
            }
            else if (AllSame(this.Indexes
                .Select(index => this.galleTec_SCU_BB_AIModel.Attenuations[index]).ToArray()))
            {
                this.AttenuationLow = galleTec_SCU_BB_AIModel.Attenuations[this.Indexes.First()] == Attenuation.Low;
                this.AttenuationHigh = !this.AttenuationLow;
            }
            else
            {
                this.AttenuationLow = false;
                this.AttenuationHigh = false;
            }
            OnPropertyChanged(nameof(AttenuationLow));
            OnPropertyChanged(nameof(AttenuationHigh));
        }

        /// <summary>
        /// Same three-way rule over AIGains: Low sets AIGainLow, any other value sets AIGainHigh,
        /// and disagreeing positions clear both.
        /// </summary>
        public void SyncAIGain()
        {
            if (this.Indexes.Count() == 1)
            {
                this.AIGainLow = galleTec_SCU_BB_AIModel.AIGains[this.Indexes.First()] == AIGain.Low;
                this.AIGainHigh = !this.AIGainLow;
            }
            else if (AllSame(this.Indexes
                .Select(index => this.galleTec_SCU_BB_AIModel.AIGains[index]).ToArray()))
            {
                this.AIGainLow = galleTec_SCU_BB_AIModel.AIGains[this.Indexes.First()] == AIGain.Low;
                this.AIGainHigh = !this.AIGainLow;
            }
            else
            {
                this.AIGainLow = false;
                this.AIGainHigh = false;
            }
            OnPropertyChanged(nameof(AIGainLow));
            OnPropertyChanged(nameof(AIGainHigh));
        }

        /// <summary>
        /// Looks for the entry in Gains whose enum value equals the parent's gain at the first
        /// position. If no entry matches, the loop ends without setting anything and SelectedGain
        /// keeps its earlier value rather than becoming null.
        /// </summary>
        public void SyncGains()
        {
            if (this.Indexes.Count() == 1)
            {
                foreach (var item in Gains)
                {
                    // Compares enum values, not EnumElement objects; the cast throws if an entry's
                    // EnumValue is not a Gain.
                    if ((Gain)item.EnumValue
                        == this.galleTec_SCU_BB_AIModel.Gains[this.Indexes.First()])
                    {
                        this.SelectedGain = item;
                        break;
                    }
                }
            }
            else if (AllSame(this.Indexes
                .Select(index => this.galleTec_SCU_BB_AIModel.Gains[index]).ToArray()))
            {
                foreach (var item in Gains)
                {
                    if ((Gain)item.EnumValue
                        == this.galleTec_SCU_BB_AIModel.Gains[this.Indexes.First()])
                    {
                        this.SelectedGain = item;
                        break;
                    }
                }
            }
            else
            {
                // Mixed gains across the group: no entry is selected.
                this.SelectedGain = null;
            }
            OnPropertyChanged(nameof(SelectedGain));
        }

        /// <summary>
        /// Mirrors SyncGains over Filters: for Indexes {2,7} with the same filter at both
        /// positions, that filter's entry is selected, and with different filters SelectedFilter
        /// becomes null.
        /// </summary>
        public void SyncFilters()
        {
            if (this.Indexes.Count == 1)
            {
                foreach (var item in Filters)
                {
                    if ((Filter)item.EnumValue
                        == this.galleTec_SCU_BB_AIModel.Filters[this.Indexes.First()])
                    {
                        this.SelectedFilter = item;
                        break;
                    }
                }
            }
            else if (AllSame(this.Indexes
                .Select(index => this.galleTec_SCU_BB_AIModel.Filters[index]).ToArray()))
            {
                foreach (var item in Filters)
                {
                    if ((Filter)item.EnumValue
                        == this.galleTec_SCU_BB_AIModel.Filters[this.Indexes.First()])
                    {
                        this.SelectedFilter = item;
                        break;
                    }
                }
            }
            else
            {
                this.SelectedFilter = null;
            }
            OnPropertyChanged(nameof(SelectedFilter));
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Returns true when every element equals the first, using the default equality comparer
        /// for TEnum, so enum values compare by value without a type constraint. A one-element
        /// array returns true. A null array throws ArgumentNullException and an empty one throws
        /// ArgumentException, which is how an empty Indexes list shows up in the Sync methods.
        /// </summary>
        static bool AllSame<TEnum>(TEnum[] values)
        {
            if( values == null )
            {
                throw new ArgumentNullException(nameof(values));
            }
            if(values.Length < 1)
            {
                throw new ArgumentException(nameof(values));
            }
            var first = values[0];
            // The first pass compares the first element with itself and always succeeds; the loop
            // returns false at the first element that differs.
            foreach (var item in values)
            {
                if(!EqualityComparer<TEnum>.Default.Equals(item, first))
                {
                    return false;
                }
            }
            return true;

        }

        #endregion private methods

    }
}
