using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// One channel of an ADQ_4X board: its number, its INA alert, and the INA226 configurations of
    /// its voltage and of its current measurement with their get and set commands.
    /// </summary>
    public class ADQ_4X_ChannelModel : NotifyPropertyChanged
    {
        private ADQ_4X.Alert inaAlert;

        public ADQ_4X_ChannelModel(MainModel mainModel, ADQ_4X aDQ_4X, uint channel)
        {
            // The channel is set first, because the configuration view models below read the card
            // through this model when they are created.
            Channel = channel;

            // Each measurement has a configuration model of its own; its one conversion time is
            // chosen as the shunt conversion time.
            var voltageConfigurationModel = new INA226ConfigurationModel(null, "Conversion time");
            VoltageINA226ConfigurationViewModel = new INA226ConfigurationViewModel(voltageConfigurationModel,
                new ADQ_4X_INASetCommand(true, mainModel, aDQ_4X, this, voltageConfigurationModel),
                new ADQ_4X_INAGetCommand(true, mainModel, aDQ_4X, this, voltageConfigurationModel));

            var currentConfigurationModel = new INA226ConfigurationModel(null, "Conversion time");
            CurrentINA226ConfigurationViewModel = new INA226ConfigurationViewModel(currentConfigurationModel,
                new ADQ_4X_INASetCommand(false, mainModel, aDQ_4X, this, currentConfigurationModel),
                new ADQ_4X_INAGetCommand(false, mainModel, aDQ_4X, this, currentConfigurationModel));
        }

        public uint Channel { get; }

        public ADQ_4X.Alert InaAlert { get => inaAlert; set { inaAlert = value; OnPropertyChanged(); } }

        public INA226ConfigurationViewModel VoltageINA226ConfigurationViewModel { get; }

        public INA226ConfigurationViewModel CurrentINA226ConfigurationViewModel { get; }
    }
}
