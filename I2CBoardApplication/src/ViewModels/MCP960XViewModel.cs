using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for one thermocouple unit: the stream and stop commands handed in, and the
    /// configuration, temperature and alert commands of the chip. The stream starts stopped ("run")
    /// and the configuration is read once when the view model is created.
    /// </summary>
    public class MCP960XViewModel
    {
        public MCP960XViewModel(MainModel mainModel, MCP960XModel mCP960XModel, ICommand streamCommand, ICommand stopStreamingCommand)
        {
            MCP960XModel = mCP960XModel;
            MCP960XModel.StringButtonContent = "run";

            StreamCommand = streamCommand;
            StopStreamingCommand = stopStreamingCommand;
            GetConfigCommand = new MCP960X_GetConfigCommand(mainModel, mCP960XModel);
            SetConfigCommand = new MCP960X_SetConfigCommand(mainModel, mCP960XModel);
            GetTemperatureCommand = new MCP960X_GetTemperatureCommand(mainModel, mCP960XModel);
            DeleteAllAlertsCommand = new MCP960X_DeleteAllAlertsCommand(mainModel, mCP960XModel);

            if (GetConfigCommand.CanExecute(null))
                GetConfigCommand.Execute(null);
        }

        #region INSTANCES
        public MCP960XModel MCP960XModel { get; }
        #endregion

        #region COMMANDS
        public ICommand StreamCommand { get; }
        public ICommand StopStreamingCommand { get; }
        public ICommand GetConfigCommand { get; }
        public ICommand SetConfigCommand { get; }
        public ICommand GetTemperatureCommand { get; }
        public ICommand DeleteAllAlertsCommand { get; }
        #endregion
    }
}
