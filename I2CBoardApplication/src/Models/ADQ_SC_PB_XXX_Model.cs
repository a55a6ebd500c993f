/*
 * Holds the bindable state behind the relay and I/O port screens, along with the code that builds
 * each board's relay view models. For the PB-50 board, one model creates a fixed set of relay view
 * models and hands each the shared main model plus itself. Per-relay models hold an ON/OFF mode,
 * and the auxiliary kind also holds voltage, current and a derived power as formatted strings. For
 * the RB-X board, the board version picks a 16/16 or 16/8 relay layout. A single flag value
 * written to the board model fans out through the groups' Synchronize methods, which switch each
 * relay model ON or OFF. Setters notify by property name through the NotifyPropertyChanged base.
 */
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using System;
using ALLDAQ_DLL.Cards;

namespace I2CBoardApplication.Models
{
    #region ADQ_SCU_PB_50_Rev2

    /// <summary>
    /// Top-level bindable model for one PB-50 Rev2 board: it owns the board object, the INA timer
    /// selections and alert label, and ten relay view models exposed as fixed properties.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_Model : NotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Builds six standard relay view models (RU0, RU1, both sense and both just relays) and
        /// four auxiliary ones (RUAux2 to RUAux5). Each one receives the shared main model and this
        /// board model, so it can reach both without further wiring.
        /// </summary>
        public ADQ_SCU_PB_50_Rev2_Model(MainModel mainModel, ADQ_SCU_PB_50_Rev2 aDQ_SCU_PB_50_Rev2)
        {
            // Assigned before any view model is created, so the board is already set when `this`
            // is handed to the view model constructors below.
            ADQ_SCU_PB_50_Rev2 = aDQ_SCU_PB_50_Rev2;

            ADQ_SCU_PB_50_Rev2_RelayViewModel_RU0 = new ADQ_SCU_PB_50_Rev2_RelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RU0);
            ADQ_SCU_PB_50_Rev2_RelayViewModel_RU1 = new ADQ_SCU_PB_50_Rev2_RelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RU1);
            ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux2 = new ADQ_SCU_PB_50_Rev2_AuxRelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUAux2);
            ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux3 = new ADQ_SCU_PB_50_Rev2_AuxRelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUAux3);
            ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux4 = new ADQ_SCU_PB_50_Rev2_AuxRelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUAux4);
            ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux5 = new ADQ_SCU_PB_50_Rev2_AuxRelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUAux5);
            ADQ_SCU_PB_50_Rev2_RelayViewModel_RUSense0 = new ADQ_SCU_PB_50_Rev2_RelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUSense0);
            ADQ_SCU_PB_50_Rev2_RelayViewModel_RUSense1 = new ADQ_SCU_PB_50_Rev2_RelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUSense1);
            ADQ_SCU_PB_50_Rev2_RelayViewModel_RUJust0 = new ADQ_SCU_PB_50_Rev2_RelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUJust0);
            ADQ_SCU_PB_50_Rev2_RelayViewModel_RUJust1 = new ADQ_SCU_PB_50_Rev2_RelayViewModel(mainModel, this, ADQ_SCU_PB_50_Rev2.RelayPB.RUJust1);
        }

        #endregion

        #region Properties

        public ADQ_SCU_PB_50_Rev2 ADQ_SCU_PB_50_Rev2 { get; private set; }

        /// <summary>
        /// The two timer selections start at 0, and the alert label starts as "Disabled" until
        /// something writes it.
        /// </summary>
        private int selectedInaAlertTimer;
        private int selectedInaReadTimer;
        private String inaAlertLabel = "Disabled";
        /// <summary>
        /// Every set raises a notification, even when the new value equals the old one.
        /// </summary>
        public int SelectedInaAlertTimer
        {
            get { return selectedInaAlertTimer; }
            set
            {
                selectedInaAlertTimer = value;
                OnPropertyChanged("SelectedInaAlertTimer");
            }
        }
        public int SelectedInaReadTimer
        {
            get { return selectedInaReadTimer; }
            set
            {
                selectedInaReadTimer = value;
                OnPropertyChanged("SelectedInaReadTimer");
            }
        }
        /// <summary>
        /// Display text for the INA alert state. Only the initial "Disabled" comes from this class;
        /// later values come from whoever sets it.
        /// </summary>
        public String InaAlertLabel
        {
            get { return inaAlertLabel; }
            set
            {
                inaAlertLabel = value;
                OnPropertyChanged("InaAlertLabel");
            }
        }

        /// <summary>
        /// Get-only, so each relay view model is fixed for the lifetime of the board model and
        /// bindings never need to re-resolve it.
        /// </summary>
        public ADQ_SCU_PB_50_Rev2_RelayViewModel ADQ_SCU_PB_50_Rev2_RelayViewModel_RU0 { get; }
        public ADQ_SCU_PB_50_Rev2_RelayViewModel ADQ_SCU_PB_50_Rev2_RelayViewModel_RU1 { get; }
        public ADQ_SCU_PB_50_Rev2_AuxRelayViewModel ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux2 { get; }
        public ADQ_SCU_PB_50_Rev2_AuxRelayViewModel ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux3 { get; }
        public ADQ_SCU_PB_50_Rev2_AuxRelayViewModel ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux4 { get; }
        public ADQ_SCU_PB_50_Rev2_AuxRelayViewModel ADQ_SCU_PB_50_Rev2_AuxRelayViewModel_RUAux5 { get; }
        public ADQ_SCU_PB_50_Rev2_RelayViewModel ADQ_SCU_PB_50_Rev2_RelayViewModel_RUSense0 { get; }
        public ADQ_SCU_PB_50_Rev2_RelayViewModel ADQ_SCU_PB_50_Rev2_RelayViewModel_RUSense1 { get; }
        public ADQ_SCU_PB_50_Rev2_RelayViewModel ADQ_SCU_PB_50_Rev2_RelayViewModel_RUJust0 { get; }
        public ADQ_SCU_PB_50_Rev2_RelayViewModel ADQ_SCU_PB_50_Rev2_RelayViewModel_RUJust1 { get; }
        #endregion
    }

    /// <summary>
    /// Per-relay state for one auxiliary relay: ON/OFF mode, voltage and current readings with a
    /// derived power value, the INA alert setting and a read-mode label.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_AuxRelayModel : NotifyPropertyChanged
    {
        #region Constructor
        public ADQ_SCU_PB_50_Rev2_AuxRelayModel(ADQ_SCU_PB_50_Rev2.RelayPB relay)
        {
            Relay = relay;
            // Assigned through the property rather than the field, so the initial OFF also raises
            // a Mode notification.
            Mode = GlobalEnums.Mode.OFF;
        }
        #endregion

        #region Properties
        public ADQ_SCU_PB_50_Rev2.RelayPB Relay { get; private set; }



        /// <summary>
        /// Defaults shown before any update arrives: alert setting SLOW and read label "Streaming".
        /// </summary>
        private GlobalEnums.Alert_ inaAlert = GlobalEnums.Alert_.SLOW;
        private String multiReadLabel = "Streaming";

        public GlobalEnums.Mode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
            }
        }

        /// <summary>
        /// The getter rounds to three decimals, so 1.23456 reads back as "1.235". The setter
        /// accepts text. If parsing fails, TryParse writes 0 into the field rather than keeping the
        /// old value. Parsing uses the current culture, so a decimal comma or point must match it.
        /// </summary>
        public String Voltage
        {
            get { return String.Format("{0:0.000}", voltage); }
            set
            {
                // The return value is ignored, so bad input silently shows "0.000" instead of
                // raising an error.
                Double.TryParse(value, out voltage);
                OnPropertyChanged("Voltage");
                // Power is computed from voltage, so it must be re-notified here or bound power
                // displays would keep the old product.
                OnPropertyChanged("Power");
            }
        }
        /// <summary>
        /// Same parse-and-format rules as Voltage. The stored value keeps full precision, and only
        /// the text shown is rounded.
        /// </summary>
        public String Current
        {
            get { return String.Format("{0:0.000}", current); }
            set
            {
                Double.TryParse(value, out current);
                OnPropertyChanged("Current");
                // Re-notified for the same reason as in the Voltage setter.
                OnPropertyChanged("Power");
            }
        }
        /// <summary>
        /// Read-only and derived from the unrounded fields, then rounded once. For example, voltage
        /// 5 and current 0.2 give "1.000". Rounding each factor first could give a different last
        /// digit.
        /// </summary>
        public String Power
        {
            get { return String.Format("{0:0.000}", current * voltage); }
        }
        public GlobalEnums.Alert_ InaAlert
        {
            get
            {
                return inaAlert;
            }
            set
            {
                inaAlert = value;
                OnPropertyChanged("InaAlert");
            }
        }
        public String MultiReadLabel
        {
            get
            {
                return multiReadLabel;
            }
            set
            {
                multiReadLabel = value;
                OnPropertyChanged("MultiReadLabel");
            }
        }
        /// <summary>
        /// Derived from the enum description of Relay. It needs no notification because Relay is
        /// only set in the constructor.
        /// </summary>
        public String RelayLabel
        {
            get
            {
                return EnumDescription.GetDescription(Relay);
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Backing fields for Mode, Voltage and Current. The fields start at 0, so Power starts at
        /// "0.000".
        /// </summary>
        private GlobalEnums.Mode mode;
        private Double voltage;
        private Double current;
        #endregion

        #region Delegates
        #endregion
    }

    /// <summary>
    /// Per-relay state for a standard PB-50 relay: the same Mode and RelayLabel behaviour as the
    /// auxiliary model, without measurements or alert settings.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_RelayModel : NotifyPropertyChanged
    {
        #region Constructor
        public ADQ_SCU_PB_50_Rev2_RelayModel(ADQ_SCU_PB_50_Rev2.RelayPB relay)
        {
            Relay = relay;
            // Set through the property, so the relay starts OFF and the notification fires once
            // during construction.
            Mode = GlobalEnums.Mode.OFF;
        }
        #endregion

        #region Properties
        public ADQ_SCU_PB_50_Rev2.RelayPB Relay { get; private set; }

        private GlobalEnums.Mode mode;
        public GlobalEnums.Mode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
            }
        }

        public String RelayLabel
        {
            get
            {
                return EnumDescription.GetDescription(Relay);
            }
        }
        #endregion

        #region Actions
        #endregion

        #region Delegates
        #endregion
    }

    #endregion

    #region ADQ_SCU_RB_X_16

    /// <summary>
    /// Groups sixteen RB-X relay view models. It exposes each one as a named property and keeps
    /// them in a list so a single flag value can update them all in one pass.
    /// </summary>
    public class ADQ_SCU_RB_X_16RelayModel
    {
        #region Constructors

        /// <summary>
        /// Requires exactly 16 relay values. Null throws ArgumentNullException and any other length
        /// throws ArgumentException, so the fixed indexing below can never go out of range.
        /// </summary>
        public ADQ_SCU_RB_X_16RelayModel(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_31_RB_X.RelayRB[] relayRBs)
        {
            if (relayRBs == null) { throw new ArgumentNullException("relayRBs"); }
            if (relayRBs.Length != 16) { throw new ArgumentException("relayRBs"); }

            // Each view model is created from the array entry at its index and added to the list
            // straight away. List order therefore matches array order, and the properties and the
            // list point to the same instances.
            ADQ_SCU_RB_X_RelayViewModelR0 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[0]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR0);
            ADQ_SCU_RB_X_RelayViewModelR1 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[1]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR1);
            ADQ_SCU_RB_X_RelayViewModelR2 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[2]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR2);
            ADQ_SCU_RB_X_RelayViewModelR3 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[3]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR3);
            ADQ_SCU_RB_X_RelayViewModelR4 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[4]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR4);
            ADQ_SCU_RB_X_RelayViewModelR5 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[5]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR5);
            ADQ_SCU_RB_X_RelayViewModelR6 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[6]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR6);
            ADQ_SCU_RB_X_RelayViewModelR7 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[7]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR7);
            ADQ_SCU_RB_X_RelayViewModelR8 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[8]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR8);
            ADQ_SCU_RB_X_RelayViewModelR9 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[9]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR9);
            ADQ_SCU_RB_X_RelayViewModelR10 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[10]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR10);
            ADQ_SCU_RB_X_RelayViewModelR11 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[11]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR11);
            ADQ_SCU_RB_X_RelayViewModelR12 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[12]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR12);
            ADQ_SCU_RB_X_RelayViewModelR13 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[13]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR13);
            ADQ_SCU_RB_X_RelayViewModelR14 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[14]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR14);
            ADQ_SCU_RB_X_RelayViewModelR15 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[15]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR15);
        }

        #endregion

        #region Properties

        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR0 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR1 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR2 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR3 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR4 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR5 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR6 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR7 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR8 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR9 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR10 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR11 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR12 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR13 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR14 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR15 { get; }

        #endregion

        #region Actions

        /// <summary>
        /// Writes every relay in the group from one combined flag value. For each view model,
        /// HasFlag tests whether all bits of its relay are set in relayRB. If so, the mode becomes
        /// ON; otherwise it becomes OFF. Every relay is written on every call, so a relay missing
        /// from the value is switched OFF rather than left as it was. For example, a value holding
        /// only the first and fourth relays' bits leaves those two ON and the other fourteen OFF.
        /// </summary>
        public void Synchronize(ADQ_31_RB_X.RelayRB relayRB)
        {
            for (Int32 i = 0; i < aDQ_SCU_RB_X_RelayViewModels.Count; i++)
            {
                if (relayRB.HasFlag(aDQ_SCU_RB_X_RelayViewModels[i].ADQ_SCU_RB_X_RelayModel.Relay))
                {
                    aDQ_SCU_RB_X_RelayViewModels[i].ADQ_SCU_RB_X_RelayModel.Mode = GlobalEnums.Mode.ON;
                }
                else
                {
                    aDQ_SCU_RB_X_RelayViewModels[i].ADQ_SCU_RB_X_RelayModel.Mode = GlobalEnums.Mode.OFF;
                }
            }
        }

        /// <summary>
        /// Filled only by the constructor, in array order. Synchronize walks it instead of the
        /// sixteen properties.
        /// </summary>
        private System.Collections.Generic.List<ADQ_SCU_RB_X_RelayViewModel> aDQ_SCU_RB_X_RelayViewModels = new System.Collections.Generic.List<ADQ_SCU_RB_X_RelayViewModel>();

        #endregion
    }

    /// <summary>
    /// Eight-relay counterpart of the sixteen-relay group, with identical creation and
    /// synchronization rules apart from the required array length.
    /// </summary>
    public class ADQ_SCU_RB_X_8RelayModel
    {
        #region Constructors

        public ADQ_SCU_RB_X_8RelayModel(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_31_RB_X.RelayRB[] relayRBs)
        {
            if (relayRBs == null) { throw new ArgumentNullException("relayRBs"); }
            // Exactly 8 entries are required. The checks and exceptions are the same as in the
            // 16-relay constructor.
            if (relayRBs.Length != 8) { throw new ArgumentException("relayRBs"); }

            ADQ_SCU_RB_X_RelayViewModelR0 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[0]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR0);
            ADQ_SCU_RB_X_RelayViewModelR1 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[1]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR1);
            ADQ_SCU_RB_X_RelayViewModelR2 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[2]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR2);
            ADQ_SCU_RB_X_RelayViewModelR3 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[3]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR3);
            ADQ_SCU_RB_X_RelayViewModelR4 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[4]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR4);
            ADQ_SCU_RB_X_RelayViewModelR5 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[5]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR5);
            ADQ_SCU_RB_X_RelayViewModelR6 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[6]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR6);
            ADQ_SCU_RB_X_RelayViewModelR7 = new ADQ_SCU_RB_X_RelayViewModel(mainModel, aDQ_31_RB_X, relayRBs[7]);
            aDQ_SCU_RB_X_RelayViewModels.Add(ADQ_SCU_RB_X_RelayViewModelR7);
        }

        #endregion

        #region Properties

        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR0 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR1 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR2 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR3 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR4 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR5 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR6 { get; }
        public ADQ_SCU_RB_X_RelayViewModel ADQ_SCU_RB_X_RelayViewModelR7 { get; }

        #endregion

        #region Actions

        /// <summary>
        /// Same ON/OFF rule as the 16-relay version: each of the eight relays is ON only when all
        /// of its bits are present in relayRB.
        /// </summary>
        public void Synchronize(ADQ_31_RB_X.RelayRB relayRB)
        {
            for (Int32 i = 0; i < aDQ_SCU_RB_X_RelayViewModels.Count; i++)
            {
                if (relayRB.HasFlag(aDQ_SCU_RB_X_RelayViewModels[i].ADQ_SCU_RB_X_RelayModel.Relay))
                {
                    aDQ_SCU_RB_X_RelayViewModels[i].ADQ_SCU_RB_X_RelayModel.Mode = GlobalEnums.Mode.ON;
                }
                else
                {
                    aDQ_SCU_RB_X_RelayViewModels[i].ADQ_SCU_RB_X_RelayModel.Mode = GlobalEnums.Mode.OFF;
                }
            }
        }

        /// <summary>
        /// Holds the eight view models in array order. Only the constructor adds to it.
        /// </summary>
        private System.Collections.Generic.List<ADQ_SCU_RB_X_RelayViewModel> aDQ_SCU_RB_X_RelayViewModels = new System.Collections.Generic.List<ADQ_SCU_RB_X_RelayViewModel>();

        #endregion
    }

    /// <summary>
    /// Board-level RB-X model. Its constructor chooses the relay group layout from the board
    /// version, and the RelayRBs setter pushes one flag value into whichever groups exist.
    /// </summary>
    public class ADQ_SCU_RB_X_Model
    {
        #region Constructors

        /// <summary>
        /// Only the three listed versions are accepted, and anything else throws
        /// NotSupportedException. The unknown-version case is accepted and treated as 16/16, the
        /// same as version 600. Version 450 gets a 16-relay group on C0 and an 8-relay group on C1.
        /// </summary>
        public ADQ_SCU_RB_X_Model(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X)
        {
            switch (aDQ_31_RB_X.Version)
            {
                case ADQ_31_RB_X.Adq31RBXBoardVersion.AdqRBXBoardUnknown:
                    #region AdqRBXBoardUnknown - 16/16

                    // Each group is given the board object and C0 or C1 as its RelayRB argument.
                    // Only the properties assigned in the chosen case are non-null afterwards.
                    ADQ_SCU_RB_X_16RelaysViewModelC0 = new ADQ_SCU_RB_X_16RelaysViewModel(mainModel, aDQ_31_RB_X, ADQ_31_RB_X.RelayRB.C0);
                    ADQ_SCU_RB_X_16RelaysViewModelC1 = new ADQ_SCU_RB_X_16RelaysViewModel(mainModel, aDQ_31_RB_X, ADQ_31_RB_X.RelayRB.C1);

                    #endregion

                    break;
                case ADQ_31_RB_X.Adq31RBXBoardVersion.AdqRBXBoardVersion450:
                    #region AdqRBXBoardVersion450 - 16/8

                    ADQ_SCU_RB_X_16RelaysViewModelC0 = new ADQ_SCU_RB_X_16RelaysViewModel(mainModel, aDQ_31_RB_X, ADQ_31_RB_X.RelayRB.C0);
                    ADQ_SCU_RB_X_8RelaysViewModelC1 = new ADQ_SCU_RB_X_8RelaysViewModel(mainModel, aDQ_31_RB_X, ADQ_31_RB_X.RelayRB.C1);

                    #endregion

                    break;
                case ADQ_31_RB_X.Adq31RBXBoardVersion.AdqRBXBoardVersion600:
                    #region AdqRBXBoardVersion600 - 16/16

                    ADQ_SCU_RB_X_16RelaysViewModelC0 = new ADQ_SCU_RB_X_16RelaysViewModel(mainModel, aDQ_31_RB_X, ADQ_31_RB_X.RelayRB.C0);
                    ADQ_SCU_RB_X_16RelaysViewModelC1 = new ADQ_SCU_RB_X_16RelaysViewModel(mainModel, aDQ_31_RB_X, ADQ_31_RB_X.RelayRB.C1);

                    #endregion

                    break;
                default:
                    throw new NotSupportedException("Unknown version.");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Write-only entry point for relay state. The same value goes to every group that exists,
        /// and each group's Synchronize tests only its own relays' bits. The null checks skip
        /// groups this board version did not create. For version 450, the 16-relay C1 group is null
        /// and skipped, while the 8-relay C1 group is synchronized.
        /// </summary>
        public ADQ_31_RB_X.RelayRB RelayRBs
        {
            set
            {
                #region ADQ_SCU_RB_X_16RelaysViewModel_C0

                if (ADQ_SCU_RB_X_16RelaysViewModelC0 != null)
                {
                    ADQ_SCU_RB_X_16RelaysViewModelC0.ADQ_SCU_RB_X_16RelayModel.Synchronize(value);
                }

                #endregion

                #region ADQ_SCU_RB_X_16RelaysViewModel_C1

                if (ADQ_SCU_RB_X_16RelaysViewModelC1 != null)
                {
                    ADQ_SCU_RB_X_16RelaysViewModelC1.ADQ_SCU_RB_X_16RelayModel.Synchronize(value);
                }

                #endregion

                #region ADQ_SCU_RB_X_8RelaysViewModel_C0

                if (ADQ_SCU_RB_X_8RelaysViewModelC0 != null)
                {
                    ADQ_SCU_RB_X_8RelaysViewModelC0.ADQ_SCU_RB_X_8RelayModel.Synchronize(value);
                }

                #endregion

                #region ADQ_SCU_RB_X_8RelaysViewModel_C1

                if (ADQ_SCU_RB_X_8RelaysViewModelC1 != null)
                {
                    ADQ_SCU_RB_X_8RelaysViewModelC1.ADQ_SCU_RB_X_8RelayModel.Synchronize(value);
                }

                #endregion
            }
        }

        #region ADQ_SCU_RB_X_16RelaysViewModel_C0

        /// <summary>
        /// Get-only and assigned only in the constructor, so which groups are null is fixed once
        /// the model is built.
        /// </summary>
        public ADQ_SCU_RB_X_16RelaysViewModel ADQ_SCU_RB_X_16RelaysViewModelC0 { get; }

        #endregion

        #region ADQ_SCU_RB_X_16RelaysViewModel_C1

        public ADQ_SCU_RB_X_16RelaysViewModel ADQ_SCU_RB_X_16RelaysViewModelC1 { get; }

        #endregion

        #region ADQ_SCU_RB_X_8RelaysViewModel_C0

        public ADQ_SCU_RB_X_8RelaysViewModel ADQ_SCU_RB_X_8RelaysViewModelC0 { get; }

        #endregion

        #region ADQ_SCU_RB_X_8RelaysViewModel_C1

        public ADQ_SCU_RB_X_8RelaysViewModel ADQ_SCU_RB_X_8RelaysViewModelC1 { get; }

        #endregion

        #endregion
    }

    /// <summary>
    /// Per-relay state for one RB-X relay: the relay flag it represents and its current mode.
    /// </summary>
    public class ADQ_SCU_RB_X_RelayModel : NotifyPropertyChanged
    {
        #region Constructor
        public ADQ_SCU_RB_X_RelayModel(ADQ_31_RB_X.RelayRB relay)
        {
            // Mode is not set here, unlike in the PB-50 models. It holds default(GlobalEnums.Mode)
            // until Synchronize writes ON or OFF.
            Relay = relay;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The flag whose bits Synchronize tests with HasFlag. It is get-only, so a model cannot be
        /// moved to another relay.
        /// </summary>
        public ADQ_31_RB_X.RelayRB Relay { get; }

        private GlobalEnums.Mode mode;
        public GlobalEnums.Mode Mode
        {
            get { return mode; }
            set
            {
                // No equality check, so every Synchronize call raises a Mode notification for
                // every relay, changed or not.
                mode = value;
                OnPropertyChanged("Mode");
            }
        }
        #endregion
    }

    #endregion

    #region ADQ_UCM_X_Port_Model

    /// <summary>
    /// A ByteModel tied to one PCA9698 port, keeping the port value alongside the byte state
    /// inherited from the base class.
    /// </summary>
    public class ADQ_UCM_X_ByteModel : ByteModel
    {
        #region Constructor
        /// <summary>
        /// The base class receives the port's enum description text, and the port value itself is
        /// stored for code that needs the enum rather than the text.
        /// </summary>
        public ADQ_UCM_X_ByteModel(PCA9698.Port port) : base(EnumDescription.GetDescription(port))
        {
            Port = port;
        }
        #endregion

        #region Properties

        public PCA9698.Port Port { get; private set; }
        #endregion
    }

    #endregion
}
