/*
 * Holds the selected voltage, polarity and sink state of an ADQ_SCU_ADJ card, together with its
 * exact voltage values and adjustment date. Each of these raises a change notification when set,
 * and two text forms of them are provided for display. The card and the main model are stored from
 * the constructor.
 */
using I2CBoardApplication.ViewModels;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace I2CBoardApplication.Models
{
    public class ADQ_SCU_ADJ_Model : I2CDevice_Model
    {
        private ADQ_SCU_ADJ.VOLTAGE voltage;
        private ADQ_SCU_ADJ.POLARITY polarity;
        private ADQ_SCU_ADJ.SINKSTATE sink;
        private double[] exactVoltages;
        private DateTime adjustmentDate;

        public ADQ_SCU_ADJ ADQ_SCU_ADJ { get; private set; }
        public MainModel MainModel { get; private set; }

        public ADQ_SCU_ADJ_Model(ADQ_SCU_ADJ aDQ_SCU_ADJ, MainModel mainModel)
        {
            ADQ_SCU_ADJ = aDQ_SCU_ADJ;
            MainModel = mainModel;
        }

        public ADQ_SCU_ADJ.VOLTAGE Voltage
        {
            get { return voltage; }
            set { voltage = value; OnPropertyChanged(); }
        }

        public ADQ_SCU_ADJ.POLARITY Polarity
        {
            get { return polarity; }
            set { polarity = value; OnPropertyChanged(); }
        }

        public ADQ_SCU_ADJ.SINKSTATE Sink
        {
            get { return sink; }
            set { sink = value; OnPropertyChanged(); }
        }

        public double[] ExactVoltages
        {
            get { return exactVoltages; }
            set { exactVoltages = value; OnPropertyChanged(); }
        }

        public DateTime AdjustmentDate
        {
            get { return adjustmentDate; }
            // StringAdjustmentDate is derived from this field, so its change is raised here too.
            // The text puts the day first, then the month, then the four-digit year, separated by
            // dots.
            set { adjustmentDate = value; OnPropertyChanged(); OnPropertyChanged(nameof(StringAdjustmentDate)); }
        }

        public string StringAdjustmentDate { get { return adjustmentDate.ToString("dd.MM.yyyy"); } }

        /// <summary>
        /// Formats the first five exact values with six, five, four, three and three decimals. The
        /// first two get the unit mV and the rest V, so ExactVoltages must hold at least five
        /// values. For example, 1.5 in the fourth slot gives "1.500 V". The decimal separator
        /// follows the current culture.
        /// </summary>
        public string[] StringExactVoltages { get 
            { 
                return new string[] { 
                    string.Format("{0:0.000000}", exactVoltages[0]) + " mV",
                    string.Format("{0:0.00000}", exactVoltages[1]) + " mV",
                    string.Format("{0:0.0000}", exactVoltages[2]) + " V",
                    string.Format("{0:0.000}", exactVoltages[3]) + " V",
                    string.Format("{0:0.000}", exactVoltages[4]) + " V"
                };
            } }
    }
}
