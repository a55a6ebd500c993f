using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an LM75A sensor; it reads the limits and the temperature once when created, so
    /// the view opens with the chip's values.
    /// </summary>
    public class LM75AViewModel
    {
        public LM75AViewModel(LM75AModel lM75AModel, ICommand getLM75ACommand, ICommand getLM75ATemperatureCommand, ICommand setLM75ACommand)
        {
            LM75AModel = lM75AModel;
            GetLM75ACommand = getLM75ACommand;
            GetLM75ATemperatureCommand = getLM75ATemperatureCommand;
            SetLM75ACommand = setLM75ACommand;

            if (GetLM75ACommand.CanExecute(null))
                GetLM75ACommand.Execute(null);
            if (GetLM75ATemperatureCommand.CanExecute(null))
                GetLM75ATemperatureCommand.Execute(null);
        }

        #region INSTANCES
        public LM75AModel LM75AModel { get; }
        #endregion

        #region COMMANDS
        public ICommand GetLM75ACommand { get; }
        public ICommand GetLM75ATemperatureCommand { get; }
        public ICommand SetLM75ACommand { get; }
        #endregion
    }
}
