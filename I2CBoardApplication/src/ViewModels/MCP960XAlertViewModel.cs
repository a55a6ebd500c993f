using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for one alert of a thermocouple unit; its command sets the alert or switches it
    /// off, depending on the alert model's button text.
    /// </summary>
    public class MCP960XAlertViewModel
    {
        public MCP960XAlertViewModel(MainModel mainModel, MCP960XModel mCP960XModel, MCP960XAlertModel mCP960XAlertModel)
        {
            MCP960XAlertModel = mCP960XAlertModel;
            SetAlertCommand = new MCP960X_SetAlertCommand(mainModel, mCP960XModel, mCP960XAlertModel);
        }

        #region INSTANCES
        public MCP960XAlertModel MCP960XAlertModel { get; }
        #endregion

        #region COMMANDS
        public ICommand SetAlertCommand { get; }
        #endregion
    }
}
