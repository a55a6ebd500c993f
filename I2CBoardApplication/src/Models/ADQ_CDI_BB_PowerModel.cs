/*
 * Sets up power monitoring for four DUT channels on one board. Each channel gets a DutPowerModel
 * built from its own INA power chip, the board's shared relay chip, its channel index and the
 * board's base I2C path. Each channel also gets its own stream command. A single stop-streaming
 * command, built with this whole model, is shared by all four view models.
 */
using I2CBoardApplication.ViewModels;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;

namespace I2CBoardApplication.Models
{
    public class ADQ_CDI_BB_PowerModel
    {
        public ADQ_CDI_BB ADQ_CDI_BB { get; private set; }

        #region View Models

        public DutPowerViewModel DutPower_0_ViewModel { get; }
        public DutPowerViewModel DutPower_1_ViewModel { get; }
        public DutPowerViewModel DutPower_2_ViewModel { get; }
        public DutPowerViewModel DutPower_3_ViewModel { get; }

        #endregion

        public ADQ_CDI_BB_PowerModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            // Must run before the stream commands are built, because they read the ADQ_CDI_BB
            // property instead of the parameter.
            ADQ_CDI_BB = aDQ_CDI_BB;

            // The index 0–3 both picks the INA chip and is passed on as the channel number. All
            // four models share the same PCA9698_Relays object.
            var dutPowerModel_0 = new DutPowerModel(aDQ_CDI_BB.INAPowerChip(0), aDQ_CDI_BB.PCA9698_Relays, 0, aDQ_CDI_BB.PathBaseBoard);
            var dutPowerModel_1 = new DutPowerModel(aDQ_CDI_BB.INAPowerChip(1), aDQ_CDI_BB.PCA9698_Relays, 1, aDQ_CDI_BB.PathBaseBoard);
            var dutPowerModel_2 = new DutPowerModel(aDQ_CDI_BB.INAPowerChip(2), aDQ_CDI_BB.PCA9698_Relays, 2, aDQ_CDI_BB.PathBaseBoard);
            var dutPowerModel_3 = new DutPowerModel(aDQ_CDI_BB.INAPowerChip(3), aDQ_CDI_BB.PCA9698_Relays, 3, aDQ_CDI_BB.PathBaseBoard);


            var cDI_power_StreamCommand_0 = new CDI_Power_StreamCommand(mainModel, dutPowerModel_0, ADQ_CDI_BB);
            var cDI_power_StreamCommand_1 = new CDI_Power_StreamCommand(mainModel, dutPowerModel_1, ADQ_CDI_BB);
            var cDI_power_StreamCommand_2 = new CDI_Power_StreamCommand(mainModel, dutPowerModel_2, ADQ_CDI_BB);
            var cDI_power_StreamCommand_3 = new CDI_Power_StreamCommand(mainModel, dutPowerModel_3, ADQ_CDI_BB);


            // One instance serves all four channels, unlike the temperature model, which builds a
            // stop command per channel.
            var cDI_power_StopStreamingCommand_S = new CDI_Power_StopStreamingCommand(mainModel, this);

            DutPower_0_ViewModel = new DutPowerViewModel(mainModel, dutPowerModel_0, cDI_power_StreamCommand_0, cDI_power_StopStreamingCommand_S);
            DutPower_1_ViewModel = new DutPowerViewModel(mainModel, dutPowerModel_1, cDI_power_StreamCommand_1, cDI_power_StopStreamingCommand_S);
            DutPower_2_ViewModel = new DutPowerViewModel(mainModel, dutPowerModel_2, cDI_power_StreamCommand_2, cDI_power_StopStreamingCommand_S);
            DutPower_3_ViewModel = new DutPowerViewModel(mainModel, dutPowerModel_3, cDI_power_StreamCommand_3, cDI_power_StopStreamingCommand_S);
        }


    }
}
