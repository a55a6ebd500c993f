using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using System.Collections.Generic;
using System.Linq;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Model for one ADQ_4X board: its fan and temperature, one channel model per channel, and the
    /// INA alert polling with its interval and label.
    /// </summary>
    public class ADQ_4X_Model : I2CDevice_Model
    {
        private GlobalEnums.RelayValue fan;
        private double temperature;
        private int selectedInaAlertTimer = 1000;
        private string inaAlertLabel = "Disabled";

        public ADQ_4X_Model(MainModel mainModel, ADQ_4X aDQ_4X)
        {
            ADQ_4X = aDQ_4X;

            // One channel model per channel of the card, in channel order.
            aDQ_4X.GetChannelNumbers(out List<uint> channelNumbers);
            ADQ_4X_ChannelModels = channelNumbers.Select(channel => new ADQ_4X_ChannelModel(mainModel, aDQ_4X, channel)).ToList();
        }

        public ADQ_4X ADQ_4X { get; private set; }

        public List<ADQ_4X_ChannelModel> ADQ_4X_ChannelModels { get; }

        public GlobalEnums.RelayValue Fan { get => fan; set { fan = value; OnPropertyChanged(); } }

        public double Temperature { get => temperature; set { temperature = value; OnPropertyChanged(); } }

        /// <summary>
        /// The alert polling intervals offered, in milliseconds.
        /// </summary>
        public List<int> InaAlertTimers { get; } = new List<int> { 250, 500, 1000, 2000 };

        public int SelectedInaAlertTimer { get => selectedInaAlertTimer; set { selectedInaAlertTimer = value; OnPropertyChanged(); } }

        public string InaAlertLabel { get => inaAlertLabel; set { inaAlertLabel = value; OnPropertyChanged(); } }

        /// <summary>
        /// Shows one alert per channel; entries beyond the card's channels are ignored, so the eight
        /// NoAlert entries of a stopped poll clear the alerts of any card.
        /// </summary>
        public void UpdateInaAlert(ADQ_4X.Alert[] alerts)
        {
            for (int i = 0; i < ADQ_4X_ChannelModels.Count && i < alerts.Length; i++)
            {
                ADQ_4X_ChannelModels[i].InaAlert = alerts[i];
            }
        }
    }
}
