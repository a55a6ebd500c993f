/*
 * Stops the power streams of all four DUTs on the CDI board at once. For each of the DUT 0 to 3
 * power view models, Execute sets the button text to "run" and blanks the shown voltage and
 * current. A power stream loop, as in CDI_Power_StreamCommand, keeps running only while its
 * model's button text is "stop". Setting "run" therefore ends each such loop at its next check,
 * after its current delay.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    public class CDI_Power_StopStreamingCommand : Command
    {
        #region Members

        // main model
        readonly MainModel mainModel;

        // dut power model
        readonly DutPowerModel dutPowerModel;

        // cdi board power model
        readonly ADQ_CDI_BB_PowerModel aDQ_CDI_BB_PowerModel;
        #endregion

        #region Constructor
        /// <summary>
        /// Only the main model and the board power model are taken; the board power model gives
        /// access to all four DUT power models.
        /// </summary>
        public CDI_Power_StopStreamingCommand(MainModel mainModel,  
                                              ADQ_CDI_BB_PowerModel aDQ_CDI_BB_PowerModel)
        {
            // main model
            this.mainModel = mainModel;

            // cdi board power model
            this.aDQ_CDI_BB_PowerModel = aDQ_CDI_BB_PowerModel;

        }

        #endregion

        #region IsExecutable
        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }
        #endregion

        #region Execute
        /// <summary>
        /// Each block acts on a different DUT view model and the blocks share no state, so their
        /// order has no effect.
        /// </summary>
        public async override void Execute(object parameter)
        {
            aDQ_CDI_BB_PowerModel.DutPower_0_ViewModel.DutPowerModel.StrButtonContent = "run";
            aDQ_CDI_BB_PowerModel.DutPower_0_ViewModel.DutPowerModel.VoltageValue = "";
            aDQ_CDI_BB_PowerModel.DutPower_0_ViewModel.DutPowerModel.CurrentValue = "";

            aDQ_CDI_BB_PowerModel.DutPower_1_ViewModel.DutPowerModel.StrButtonContent = "run";
            aDQ_CDI_BB_PowerModel.DutPower_1_ViewModel.DutPowerModel.VoltageValue = "";
            aDQ_CDI_BB_PowerModel.DutPower_1_ViewModel.DutPowerModel.CurrentValue = "";

            aDQ_CDI_BB_PowerModel.DutPower_2_ViewModel.DutPowerModel.StrButtonContent = "run";
            aDQ_CDI_BB_PowerModel.DutPower_2_ViewModel.DutPowerModel.VoltageValue = "";
            aDQ_CDI_BB_PowerModel.DutPower_2_ViewModel.DutPowerModel.CurrentValue = "";

            aDQ_CDI_BB_PowerModel.DutPower_3_ViewModel.DutPowerModel.StrButtonContent = "run";
            aDQ_CDI_BB_PowerModel.DutPower_3_ViewModel.DutPowerModel.VoltageValue = "";
            aDQ_CDI_BB_PowerModel.DutPower_3_ViewModel.DutPowerModel.CurrentValue = "";
        }
        #endregion
    }
}
