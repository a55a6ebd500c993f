// Stand-in for the vendor library's WPF command bases (part of the stand-in; no hardware behind
// them): a command WPF asks again whenever it suggests a requery, and the bases of the chip
// commands that hold the model they fill.
using System;
using System.Linq;
using System.Windows.Input;
using ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature;
using ALLDAQ_DLL.Circuits.Chips.INA226;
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

        /// <summary>
        /// Shows one measurement's configuration: selects its averaging mode, its conversion time
        /// (as the shunt conversion time) and its alert function, and writes its alert limit.
        /// </summary>
        protected void SetView(INA226.AveragingMode averagingMode, INA226.ConversionTime conversionTime, INA226.AlertFunction alertFunction, double alertLimit)
        {
            iNA226ConfigurationModel.SelectedAveragingMode = iNA226ConfigurationModel.AveragingModes.First(e => e.AveragingMode == averagingMode);
            iNA226ConfigurationModel.SelectedShuntConversionTime = iNA226ConfigurationModel.ShuntConversionTimes.First(e => e.ConversionTime == conversionTime);
            iNA226ConfigurationModel.SelectedAlertFunction = iNA226ConfigurationModel.AlertFunctions.First(e => e.AlertFunction == alertFunction);
            iNA226ConfigurationModel.AlertLimit = alertLimit.ToString();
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
    /// Shows a card's factory signature in a factory signature model.
    /// </summary>
    public abstract class ReadFactorySignatureCommand : Command
    {
        protected readonly FactorySignatureModel factorySignatureModel;

        protected ReadFactorySignatureCommand(FactorySignatureModel factorySignatureModel)
        {
            this.factorySignatureModel = factorySignatureModel;
        }

        protected void SetFactorySignature(StructFactorySignature factorySignature)
        {
            factorySignatureModel.BoardInformation = factorySignature.BoardInformation().ToList();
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
