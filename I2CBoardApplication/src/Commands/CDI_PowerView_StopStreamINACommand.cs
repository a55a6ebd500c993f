using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Stops a single device's power display: it resets the button to "run", which ends the stream
    /// loop of the power stream command, and blanks both readings.
    /// </summary>
    public class CDI_PowerView_StopStreamINACommand : Command
    {
        #region Members

        // main model
        readonly MainModel mainModel;
        // dut power model
        readonly DutPowerModel dutPowerModel;

        #endregion

        #region Constructor
        public CDI_PowerView_StopStreamINACommand(MainModel mainModel, DutPowerModel dutPowerModel)
        {
            // main model
            this.mainModel = mainModel;
            // dut power model
            this.dutPowerModel = dutPowerModel;
        }

        #endregion

        #region IsExecutable
        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }
        #endregion
        /// <summary>
        /// The stream loop exits only after its current 2 s delay, so one more measurement may
        /// overwrite the blanked values.
        /// </summary>
        public async override void Execute(object parameter)
        {
            // Set dutPowerModel button string to "run"
            dutPowerModel.StrButtonContent = "run";
            // Set dutPowerModel's voltage value model as ""
            dutPowerModel.VoltageValue = "";
            // Set dutPowerModel's current value model as ""
            dutPowerModel.CurrentValue = "";
        }
    }
}
