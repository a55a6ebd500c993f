using System;
using System.Collections.Generic;
using System.Linq;

using ALLDAQ_DLL.Circuits.Chips.MCP960X;
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

using I2CBoardApplication.ViewModels;


namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Model for one MCP960X thermocouple unit, holding its configuration, the last readings and
    /// four alert view models.
    /// </summary>
    public class MCP960XModel : NotifyPropertyChanged
    {
        private string strTCUnit;

        public MCP960X MCP960X { get; private set; }

        private I2CPath i2cPath { get; set; }

        public string StrTCUnit { get => strTCUnit; private set { strTCUnit = value; OnPropertyChanged("StrTCUnit"); } }
        /// <summary>
        /// The setter writes the backing field directly and so raises no StrTCUnit notification.
        /// For example, TCUnit 3 gives "DuT 3".
        /// </summary>
        public uint TCUnit
        {
            get => tcUnit; private set
            {
                tcUnit = value;
                strTCUnit = "DuT " + tcUnit.ToString();
            }
        }
        private uint tcUnit;


        public MCP960X.ThermoCoupleType TCType
        {
            get => tcType;
            set
            {
                tcType = value;
                OnPropertyChanged("TCType");
            }
        }
        private MCP960X.ThermoCoupleType tcType;

        public MCP960X.FilterCoefficient FilterCoefficient
        {
            get => filterCoefficient;
            set
            {
                filterCoefficient = value;
                OnPropertyChanged("FilterCoefficient");
            }
        }
        private MCP960X.FilterCoefficient filterCoefficient;

        public MCP960X.ADCMeasurementResolution ADCMeasurementResolution
        {
            get => adcMeasurementResolution;
            set
            {
                adcMeasurementResolution = value;
                OnPropertyChanged("ADCMeasurementResolution");
            }
        }
        private MCP960X.ADCMeasurementResolution adcMeasurementResolution;

        /// <summary>
        /// Getter and setter for the temperature hot TextBox of the MCP960X view
        /// </summary>
        public string TempHot
        {
            // Shown with one decimal place, for example 23.456 is displayed as "23.5".
            get => $"{tempHot:0.0}";
            set
            {
                // TryParse uses the current culture. On failure tempHot becomes 0 and no error is
                // shown.
                Double.TryParse(value, out tempHot);
                OnPropertyChanged("TempHot");
            }
        }
        double tempHot;

        /// <summary>
        /// Getter and setter for the temperature cold TextBox of the MCP960X view
        /// </summary>
        public string TempCold
        {
            get => $"{tempCold:0.0}";
            set
            {
                // Like TempHot, invalid input silently becomes 0.
                Double.TryParse(value, out tempCold);
                OnPropertyChanged("TempCold");
            }
        }
        double tempCold;

        /// <summary>
        /// Getter and setter for the connect/disconnect button of the MCP960X view
        /// </summary>
        public string StringButtonContent
        {
            get => stringButtonContent;
            set
            {
                stringButtonContent = value;
                OnPropertyChanged("StringButtonContent");
            }
        }
        private string stringButtonContent;

        /// <summary>
        /// Getter and setter for the OpenCircuit CheckBox after reading temperature values
        /// </summary>
        public bool OpenCircuit
        {
            get => openCircuit;
            set
            {
                openCircuit = value;
                OnPropertyChanged("OpenCircuit");
            }
        }
        private bool openCircuit;

        /// <summary>
        /// Getter and setter for the ShortCircuit CheckBox after reading temperature values
        /// </summary>
        public bool ShortCircuit
        {
            get => shortCircuit;
            set
            {
                shortCircuit = value;
                OnPropertyChanged("ShortCircuit");
            }
        }
        private bool shortCircuit;

        /// <summary>
        /// Getter for alert channel 1
        /// </summary>
        public MCP960XAlertViewModel MCP960XAlert_1_ViewModel { get; }
        /// <summary>
        /// Getter for alert channel 2
        /// </summary>
        public MCP960XAlertViewModel MCP960XAlert_2_ViewModel { get; }
        /// <summary>
        /// Getter for alert channel 3
        /// </summary>
        public MCP960XAlertViewModel MCP960XAlert_3_ViewModel { get; }
        /// <summary>
        /// Getter for alert channel 4
        /// </summary>
        public MCP960XAlertViewModel MCP960XAlert_4_ViewModel { get; }

        /// <summary>
        /// Constructor for the MCP960XModel object
        /// </summary>
        /// <param name="mainModel">The MainModel instance needed to handle interactions with the board</param>
        /// <param name="mCP960X">An MCP960X instance which of which the mainModel will use</param>
        /// <param name="tcUnit">The TC Unit being attached to</param>
        /// <param name="i2cPath">The i2cPath needed for routing.</param>
        public MCP960XModel(MainModel mainModel, MCP960X mCP960X, uint tcUnit, I2CPath i2cPath = null)
        {
            MCP960X = mCP960X;
            TCUnit = tcUnit;
            this.i2cPath = i2cPath;

            MCP960XAlertModel alertModel, alertModel2, alertModel3, alertModel4;

            alertModel = new MCP960XAlertModel(mCP960X, tcUnit, MCP960X.Alerts.Alert1, i2cPath);
            alertModel2 = new MCP960XAlertModel(mCP960X, tcUnit, MCP960X.Alerts.Alert2, i2cPath);
            alertModel3 = new MCP960XAlertModel(mCP960X, tcUnit, MCP960X.Alerts.Alert3, i2cPath);
            alertModel4 = new MCP960XAlertModel(mCP960X, tcUnit, MCP960X.Alerts.Alert4, i2cPath);

            MCP960XAlert_1_ViewModel = new MCP960XAlertViewModel(mainModel, this, alertModel);
            MCP960XAlert_2_ViewModel = new MCP960XAlertViewModel(mainModel, this, alertModel2);
            MCP960XAlert_3_ViewModel = new MCP960XAlertViewModel(mainModel, this, alertModel3);
            MCP960XAlert_4_ViewModel = new MCP960XAlertViewModel(mainModel, this, alertModel4);
        }

        /// <summary>
        /// Gets a list of the ThermoCoupleType enum
        /// </summary>
        public List<MCP960X.ThermoCoupleType> ThermoCoupleTypes { get { return ((MCP960X.ThermoCoupleType[])Enum.GetValues(typeof(MCP960X.ThermoCoupleType))).ToList(); } }

        /// <summary>
        /// Gets a List of the FilterCoefficient enum
        /// </summary>
        public List<MCP960X.FilterCoefficient> FilterCoefficients { get { return ((MCP960X.FilterCoefficient[])Enum.GetValues(typeof(MCP960X.FilterCoefficient))).ToList(); } }

        /// <summary>
        /// Gets a List of the ADCMeasurementResolution enum
        /// </summary>
        public List<MCP960X.ADCMeasurementResolution> ADCMeasurementResolutions { get { return ((MCP960X.ADCMeasurementResolution[])Enum.GetValues(typeof(MCP960X.ADCMeasurementResolution))).ToList(); } }

        /// <summary>
        /// Enters the i2cPath
        /// </summary>
        public void EnterPath()
        {
            // A null path means the chip is reached directly, so entering and leaving do nothing.
            if (i2cPath != null)
                i2cPath.Enter();
        }

        /// <summary>
        /// Leaves the i2cPath
        /// </summary>
        public void LeavePath()
        {
            if (i2cPath != null)
                i2cPath.Leave();
        }

    }
}
