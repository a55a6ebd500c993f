/*
 * Holds the editable settings of one alert channel of an MCP960X thermocouple unit for binding.
 * The temperature limit and hysteresis are entered as text and parsed into doubles with the
 * installed UI culture, and the limit also sets a sign flag. The button text decides whether
 * editing is enabled. The constructor records the chip, unit, channel and optional path, then
 * calls ResetModel, so every string property holds a value from the start.
 */
using System;
using System.Globalization;

using ALLDAQ_DLL.Circuits.Chips.MCP960X;
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Models
{
    public class MCP960XAlertModel : NotifyPropertyChanged
    {
        public MCP960X MCP960X { get; private set; }

        private I2CPath i2cPath { get; set; }

        /// <summary>
        /// Computed from AlertChannel on every read and raises no notification of its own, since
        /// AlertChannel is a plain field.
        /// </summary>
        public string StrAlertChannel { get => AlertChannel.ToString(); }
        public uint TCUnit;

        public MCP960X.Alerts AlertChannel;

        /// <summary>
        /// Setting TempValue directly stores the number without updating StrTempValue or
        /// TempNegative and without notifying the view.
        /// </summary>
        public double TempValue
        {
            get => tempValue;
            set => tempValue = value;
        }
        private double tempValue;

        public string StrTempValue
        {
            get => strTempValue;
            set
            {
                try
                {
                    strTempValue = value;
                    // Parsing uses the installed UI culture, not the current culture. With a
                    // culture that uses a comma as decimal separator, "1,5" gives 1.5 with
                    // TempNegative false, and "-2" gives -2 with TempNegative true.
                    tempValue = Double.Parse(value, CultureInfo.InstalledUICulture);
                    tempNegative = (TempValue < 0) ? true : false;
                }
                catch (Exception)
                {
                    // Text that fails to parse re-enters this setter with "0", which parses to 0.
                    // The stored text, value and sign flag end as "0", 0 and false, and
                    // notifications fire for both passes.
                    StrTempValue = "0";
                    tempValue = 0;
                    tempNegative = false;
                }

                OnPropertyChanged("StrTempValue");
                OnPropertyChanged("TempValue");
                OnPropertyChanged("TempNegative");
            }
        }
        private string strTempValue;

        public double TempHysteresis
        {
            get => tempHysteresis;
            set => tempHysteresis = value;
        }
        private double tempHysteresis;

        public string StrTempHysteresis
        {
            get => strTempHysteresis;
            set
            {
                strTempHysteresis = value;
                tempHysteresis = Double.Parse(value, CultureInfo.InstalledUICulture);

                OnPropertyChanged("StrTempHysteresis");
                OnPropertyChanged("TempHysteresis");
            }
        }
        private string strTempHysteresis;

        public bool TempNegative
        {
            get => tempNegative;
            set => tempNegative = value;
        }
        bool tempNegative;

        public bool TempRising
        {
            get => tempRising;
            set
            {
                tempRising = value;
                OnPropertyChanged("TempRising");
            }
        }
        private bool tempRising;

        public string BackColor
        {
            get => backColor;
            set
            {
                backColor = value;
                OnPropertyChanged("BackColor");
            }
        }
        private string backColor;

        public string StrButtonContent
        {
            get => strButtonContent;
            set
            {
                strButtonContent = value;
                // Editing is disabled only for the exact, case-sensitive text off; "set alert" and
                // "Off" both enable it.
                EnableEdit = !strButtonContent.Equals("off");
                OnPropertyChanged("StrButtonContent");
                OnPropertyChanged("EnableEdit");
            }
        }
        private string strButtonContent;

        public bool EnableEdit
        {
            get => enableEdit;
            private set
            {
                enableEdit = value;
                OnPropertyChanged("EnableEditing");
            }
        }
        private bool enableEdit;

        /// <summary>
        /// Constructor for MCP960XAlertModel
        /// </summary>
        /// <param name="mCP960X">Instance of MCP960X</param>
        /// <param name="tcUnit">The tcUnit being attached to.</param>
        /// <param name="alertChannel">The Alert Channel 1, 2, 3, 4</param>
        /// <param name="i2cPath">The I2C Path</param>
        public MCP960XAlertModel(MCP960X mCP960X, uint tcUnit, MCP960X.Alerts alertChannel, I2CPath i2cPath = null)
        {
            MCP960X = mCP960X;
            TCUnit = tcUnit;
            this.i2cPath = i2cPath;

            AlertChannel = alertChannel;

            ResetModel();
        }

        /// <summary>
        /// Resets the alert values and values when new MCP960X object is attached
        /// </summary>
        public void ResetModel()
        {
            // Restores the defaults: rising direction, both limits parsed from "0", and the button
            // text "set alert", which enables editing.
            TempRising = true;
            StrTempHysteresis = "0";
            StrTempValue = "0";
            StrButtonContent = "set alert";
        }
    }
}
