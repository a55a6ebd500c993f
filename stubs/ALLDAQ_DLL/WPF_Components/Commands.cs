// Stand-in for the vendor library's WPF command bases (part of the stand-in; no hardware behind
// them): a command WPF asks again whenever it suggests a requery, and the bases of the chip
// commands that hold the model they fill.
using System;
using System.Windows.Input;
using ALLDAQ_DLL.WPF_Components.Models;

namespace ALLDAQ_DLL.WPF_Components.Commands
{
    /// <summary>
    /// A command for a button or menu item.
    /// </summary>
    public abstract class Command : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public virtual bool CanExecute(object parameter) => true;

        public abstract void Execute(object parameter);
    }

    /// <summary>
    /// Reads an INA226 configuration into a configuration model.
    /// </summary>
    public abstract class INA226GetConfigurationCommand : Command
    {
        protected readonly INA226ConfigurationModel iNA226ConfigurationModel;

        protected INA226GetConfigurationCommand(INA226ConfigurationModel iNA226ConfigurationModel)
        {
            this.iNA226ConfigurationModel = iNA226ConfigurationModel;
        }
    }

    /// <summary>
    /// Writes the configuration chosen in a configuration model to an INA226.
    /// </summary>
    public abstract class INA226SetConfigurationCommand : Command
    {
        protected readonly INA226ConfigurationModel iNA226ConfigurationModel;

        protected INA226SetConfigurationCommand(INA226ConfigurationModel iNA226ConfigurationModel)
        {
            this.iNA226ConfigurationModel = iNA226ConfigurationModel;
        }
    }

    /// <summary>
    /// Reads the shutdown settings of an LM75A into the application's LM75A model.
    /// </summary>
    public abstract class GetLM75ACommand : Command
    {
        protected readonly ILM75AModel lM75AModel;

        protected GetLM75ACommand(ILM75AModel lM75AModel)
        {
            this.lM75AModel = lM75AModel;
        }
    }

    /// <summary>
    /// Reads the temperature of an LM75A into the application's LM75A model.
    /// </summary>
    public abstract class GetLM75ATemperatureCommand : Command
    {
        protected readonly ILM75AModel lM75AModel;

        protected GetLM75ATemperatureCommand(ILM75AModel lM75AModel)
        {
            this.lM75AModel = lM75AModel;
        }
    }

    /// <summary>
    /// Writes the shutdown settings of the application's LM75A model to an LM75A.
    /// </summary>
    public abstract class SetLM75ACommand : Command
    {
        protected readonly ILM75AModel lM75AModel;

        protected SetLM75ACommand(ILM75AModel lM75AModel)
        {
            this.lM75AModel = lM75AModel;
        }
    }
}
