// Stand-in for the vendor library's WPF view models (part of the stand-in; no hardware behind
// them): each holds its model and the commands of its view.
using System.Windows.Input;
using ALLDAQ_DLL.WPF_Components.Models;

namespace ALLDAQ_DLL.WPF_Components.ViewModels
{
    /// <summary>
    /// A card's factory signature for its popup.
    /// </summary>
    public class FactorySignatureViewModel
    {
        public FactorySignatureViewModel(FactorySignatureModel factorySignatureModel)
        {
            FactorySignatureModel = factorySignatureModel;
        }

        public FactorySignatureModel FactorySignatureModel { get; }
    }

    /// <summary>
    /// An INA226 configuration with its get and set commands; it reads the configuration once when
    /// it is created.
    /// </summary>
    public class INA226ConfigurationViewModel
    {
        public INA226ConfigurationViewModel(INA226ConfigurationModel iNA226ConfigurationModel, ICommand setConfigurationCommand, ICommand getConfigurationCommand)
        {
            INA226ConfigurationModel = iNA226ConfigurationModel;
            SetConfigurationCommand = setConfigurationCommand;
            GetConfigurationCommand = getConfigurationCommand;
            if (getConfigurationCommand.CanExecute(null))
                getConfigurationCommand.Execute(null);
        }

        public INA226ConfigurationModel INA226ConfigurationModel { get; }
        public ICommand SetConfigurationCommand { get; }
        public ICommand GetConfigurationCommand { get; }
    }

    /// <summary>
    /// A port byte with its set and get commands.
    /// </summary>
    public class ByteViewModel
    {
        public ByteViewModel(ByteModel byteModel, ICommand setCommand, ICommand getCommand)
        {
            ByteModel = byteModel;
            SetCommand = setCommand;
            GetCommand = getCommand;
        }

        public ByteModel ByteModel { get; }
        public ICommand SetCommand { get; }
        public ICommand GetCommand { get; }
    }

    /// <summary>
    /// A digital port byte with its set, get and configuration commands (null where the port has
    /// none).
    /// </summary>
    public class ByteExtViewModel
    {
        public ByteExtViewModel(ByteExtModel byteExtModel, ICommand setCommand, ICommand getCommand, ICommand configurationCommand)
        {
            ByteExtModel = byteExtModel;
            SetCommand = setCommand;
            GetCommand = getCommand;
            ConfigurationCommand = configurationCommand;
        }

        public ByteExtModel ByteExtModel { get; }
        public ICommand SetCommand { get; }
        public ICommand GetCommand { get; }
        public ICommand ConfigurationCommand { get; }
    }
}
