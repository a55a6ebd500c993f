/*
 * Holds the analog-input settings of one ADQ_SCU_BB card as five arrays (couplings, AI gains,
 * attenuations, gains, filters) and passes every change on to 37 per-channel view models. The
 * constructor builds those view models in a fixed order: one covering indices 0 to 31, four
 * covering eight consecutive indices each, and 32 that each get a single index from 0 to 31. Each
 * view model is kept both in its own read-only property and in one private list. Assigning any
 * array property first calls the matching Sync method on every view model's
 * ADQ_SCU_BB_AIChannelModel, in list order, and only then raises the property-changed
 * notification.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Derives from NotifyPropertyChanged so bindings to the five array properties hear when those
    /// arrays are reassigned. The per-channel view model properties are get-only and set once in
    /// the constructor, so they raise no change notification.
    /// </summary>
    public class ADQ_SCU_BB_AIModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Every view model is handed this instance before the constructor returns, so while they
        /// are being built all five array properties are still null. The list that collects them is
        /// created by its field initializer, which C# runs before this body; without that
        /// initializer each Add below would throw NullReferenceException.
        /// </summary>
        public ADQ_SCU_BB_AIModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB)
        {
            // Group view models get an explicit list of channel indices, while the single-channel
            // ones below get one int. This list holds all 32 indices, 0 through 31, which is
            // exactly the union of the four eight-index groups that follow.
            ADQ_SCU_BB_AIChannelViewModelAll = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.All, this,new List<int>{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31 });
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelAll);
            
            // The four groups split 0 to 31 into non-overlapping blocks of eight: Zero takes 0 to
            // 7, One 8 to 15, Two 16 to 23 and Three 24 to 31. If the channel count changes, these
            // lists, the all-channel list above and the single-channel entries must be changed
            // together.
            ADQ_SCU_BB_AIChannelViewModelZero = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.Zero, this, new List<int>{0,1,2,3,4,5,6,7});
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelZero);
            
            ADQ_SCU_BB_AIChannelViewModelOne = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.One, this, new List<int>{8,9,10,11,12,13,14,15});
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelOne);
            
            ADQ_SCU_BB_AIChannelViewModelTwo = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.Two,this, new List<int>{16,17,18,19,20,21,22,23});
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelTwo);

            ADQ_SCU_BB_AIChannelViewModelThree = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.Three, this, new List<int> { 24, 25, 26, 27, 28, 29, 30, 31 });
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelThree);

            // From here on each AIChannel value Cn is paired with the int n, so C0 gets 0 and C31
            // gets 31. This constructor does not check that the enum member and the number agree,
            // so they must be kept in step by hand.
            ADQ_SCU_BB_AIChannelViewModelC0 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C0, this,0);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC0);
            
            ADQ_SCU_BB_AIChannelViewModelC1 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C1, this,1);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC1);

            ADQ_SCU_BB_AIChannelViewModelC2 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C2, this, 2);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC2);
            
            ADQ_SCU_BB_AIChannelViewModelC3 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C3, this, 3);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC3);

            ADQ_SCU_BB_AIChannelViewModelC4 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C4, this, 4);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC4);

            ADQ_SCU_BB_AIChannelViewModelC5 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C5, this, 5);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC5);

            ADQ_SCU_BB_AIChannelViewModelC6 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C6, this, 6);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC6);

            ADQ_SCU_BB_AIChannelViewModelC7 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C7, this, 7);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC7);

            ADQ_SCU_BB_AIChannelViewModelC8 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C8, this, 8);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC8);

            ADQ_SCU_BB_AIChannelViewModelC9 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C9, this, 9);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC9);

            ADQ_SCU_BB_AIChannelViewModelC10 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C10, this, 10);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC10);

            ADQ_SCU_BB_AIChannelViewModelC11 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C11, this, 11);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC11);

            ADQ_SCU_BB_AIChannelViewModelC12 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C12, this, 12);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC12);

            ADQ_SCU_BB_AIChannelViewModelC13 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C13, this, 13);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC13);

            ADQ_SCU_BB_AIChannelViewModelC14 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C14, this, 14);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC14);

            ADQ_SCU_BB_AIChannelViewModelC15 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C15, this, 15);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC15);

            ADQ_SCU_BB_AIChannelViewModelC16 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C16, this, 16);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC16);

            ADQ_SCU_BB_AIChannelViewModelC17 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C17, this, 17);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC17);

            ADQ_SCU_BB_AIChannelViewModelC18 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C18, this, 18);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC18);

            ADQ_SCU_BB_AIChannelViewModelC19 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C19, this, 19);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC19);

            ADQ_SCU_BB_AIChannelViewModelC20 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C20, this, 20);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC20);

            ADQ_SCU_BB_AIChannelViewModelC21 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C21, this, 21);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC21);

            ADQ_SCU_BB_AIChannelViewModelC22 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C22, this, 22);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC22);

            ADQ_SCU_BB_AIChannelViewModelC23 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C23, this, 23);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC23);

            ADQ_SCU_BB_AIChannelViewModelC24 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C24, this, 24);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC24);

            ADQ_SCU_BB_AIChannelViewModelC25 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C25, this, 25);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC25);

            ADQ_SCU_BB_AIChannelViewModelC26 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C26, this, 26);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC26);

            ADQ_SCU_BB_AIChannelViewModelC27 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C27, this, 27);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC27);

            ADQ_SCU_BB_AIChannelViewModelC28 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C28, this, 28);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC28);

            ADQ_SCU_BB_AIChannelViewModelC29 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C29, this, 29);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC29);

            ADQ_SCU_BB_AIChannelViewModelC30 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C30, this, 30);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC30);

            // Last entry; the list now holds 37 view models in the order All, Zero to Three, then
            // C0 to C31, which is the order every Sync method below visits them.
            ADQ_SCU_BB_AIChannelViewModelC31 = new ADQ_SCU_BB_AIChannelViewModel(mainModel, aDQ_SCU_BB, ADQ_SCU_BB.AIChannel.C31, this, 31);
            aDQ_SCU_BB_AIChannelViewModels.Add(ADQ_SCU_BB_AIChannelViewModelC31);
        }
        /// <summary>
        /// Backing field for Couplings; like the other four arrays it starts as null and stays null
        /// until its setter is used, since the constructor assigns none of them.
        /// </summary>
        ADQ_SCU_BB.Coupling[] couplings;
        public ADQ_SCU_BB.Coupling[] Couplings
        {
            get => couplings;
            // The setter stores the caller's array reference as is, so changing its elements in
            // place later runs no sync and raises no notification; either assign an array again or
            // call SyncCoupling directly. Assigning the same array again, or null, still runs the
            // sync and the notification, because no equality check is made.
            set
            {
                couplings = value;
                // The sync runs before the notification so that by the time listeners react to
                // Couplings changing, every channel model has already been called; swapping these
                // two lines would let listeners act while channel models have not yet been called.
                SyncCoupling();
                OnPropertyChanged(nameof(Couplings));
            }
        }

        private ADQ_SCU_BB.AIGain[] aIGains;
        /// <summary>
        /// Same pattern as Couplings: store the reference, call SyncAIGain on every channel model,
        /// then notify; in-place element changes need a reassignment or a direct SyncAIGain call.
        /// </summary>
        public ADQ_SCU_BB.AIGain[] AIGains
        {
            get => aIGains;
            set
            {
                aIGains = value;
                SyncAIGain();
                OnPropertyChanged(nameof(AIGains));
            }
        }

        private ADQ_SCU_BB.Attenuation[] attenuations;
        /// <summary>
        /// Same store, sync, notify order as the other arrays, using SyncAttenuation.
        /// </summary>
        public ADQ_SCU_BB.Attenuation[] Attenuations
        {
            get => attenuations;
            set
            {
                attenuations = value;
                SyncAttenuation();
                OnPropertyChanged(nameof(Attenuations));
            }
        }

        private ADQ_SCU_BB.Gain[] gains;
        /// <summary>
        /// Same store, sync, notify order as the other arrays, using SyncGains.
        /// </summary>
        public ADQ_SCU_BB.Gain[] Gains
        {
            get => gains;
            set
            {
                gains = value;
                SyncGains();
                OnPropertyChanged(nameof(Gains));
            }
        }
        private ADQ_SCU_BB.Filter[] filters;
        /// <summary>
        /// Same store, sync, notify order as the other arrays, using SyncFilters.
        /// </summary>
        public ADQ_SCU_BB.Filter[] Filters
        {
            get => filters;
            set
            {
                filters = value;
                SyncFilters();
                OnPropertyChanged(nameof(Filters));
            }
        }
        /// <summary>
        /// Each view model is exposed by its own get-only property so a view can bind to one
        /// channel or group by name; the same instances also sit in the private list used for
        /// syncing.
        /// </summary>
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelAll { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelZero { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelOne { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelTwo { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelThree { get; }
        /// <summary>
        /// Single-channel view models C0 to C31, each built with the index equal to its number.
        /// </summary>
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC0 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC1 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC2 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC3 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC4 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC5 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC6 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC7 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC8 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC9 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC10 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC11 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC12 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC13 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC14 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC15 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC16 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC17 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC18 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC19 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC20 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC21 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC22 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC23 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC24 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC25 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC26 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC27 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC28 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC29 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC30 { get; }
        public ViewModels.ADQ_SCU_BB_AIChannelViewModel ADQ_SCU_BB_AIChannelViewModelC31 { get; }
        /// <summary>
        /// Holds the same 37 instances as the properties above, in construction order, and only the
        /// Sync methods read it. A view model that is created but not added here would never be
        /// called when a setting changes.
        /// </summary>
        private List<ADQ_SCU_BB_AIChannelViewModel> aDQ_SCU_BB_AIChannelViewModels = new List<ADQ_SCU_BB_AIChannelViewModel>();

        /// <summary>
        /// Walks all 37 view models and calls each one's channel model to sync coupling. It takes
        /// no arguments, so it can also be called on its own after an element of Couplings is
        /// changed in place. Group and single-channel view models are treated alike, and because of
        /// the list order every group is visited before the single channels it covers.
        /// </summary>
        public void SyncCoupling()
        {
            // If one channel model throws, the loop stops there: view models later in the list are
            // not called, and when reached from a setter the new array is already stored but no
            // notification is raised.
            foreach (var item in aDQ_SCU_BB_AIChannelViewModels)
            {
                item.ADQ_SCU_BB_AIChannelModel.SyncCoupling();
            }
        }
        /// <summary>
        /// Same walk as SyncCoupling, for attenuation; called by the Attenuations setter and public
        /// for the same in-place case.
        /// </summary>
        public void SyncAttenuation()
        {
            foreach (var item in aDQ_SCU_BB_AIChannelViewModels)
            {
                item.ADQ_SCU_BB_AIChannelModel.SyncAttenuation();
            }
        }
        /// <summary>
        /// Same walk as SyncCoupling, for AI gain; called by the AIGains setter.
        /// </summary>
        public void SyncAIGain()
        {
            foreach (var item in aDQ_SCU_BB_AIChannelViewModels)
            {
                item.ADQ_SCU_BB_AIChannelModel.SyncAIGain();
            }
        }
        /// <summary>
        /// Same walk as SyncCoupling, for gains; called by the Gains setter.
        /// </summary>
        public void SyncGains()
        {
            foreach (var item in aDQ_SCU_BB_AIChannelViewModels)
            {
                item.ADQ_SCU_BB_AIChannelModel.SyncGains();
            }
        }
        /// <summary>
        /// Same walk as SyncCoupling, for filters; called by the Filters setter, and like the
        /// others it stops at the first channel model that throws.
        /// </summary>
        public void SyncFilters()
        {
            foreach (var item in aDQ_SCU_BB_AIChannelViewModels)
            {
                item.ADQ_SCU_BB_AIChannelModel.SyncFilters();
            }
        }
    }
}
