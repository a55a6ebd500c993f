using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Stops thermocouple streaming by setting the button back to "run", which ends the stream
    /// loop, and resets both displayed temperatures to "0".
    /// </summary>
    class CDI_Temp_StopStreamingCommand : Command
    {
        #region Members

        // main model
        readonly MainModel mainModel;

        // cdi MCP960X model
        readonly MCP960XModel mCP960XModel;

        #endregion

        #region Constructor

        public CDI_Temp_StopStreamingCommand(MainModel mainModel, MCP960XModel mCP960XModel)
        {
            // main model
            this.mainModel = mainModel;

            // cdi MCP960X model
            this.mCP960XModel = mCP960XModel;
        }
        #endregion

        #region IsExecutable
        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }
        #endregion

        #region Execute

        public override async void Execute(object parameter)
        {
            // Set button content to "run"
            mCP960XModel.StringButtonContent = "run";

            // Set digital hot temp to 0
            mCP960XModel.TempHot = "0";

            // Set digital cold temp to 0
            mCP960XModel.TempCold = "0"; 
            
        }

        #endregion
    }
}
