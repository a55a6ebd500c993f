/*
 * Refreshes all twelve INA readings of the bus/differential model, three channels for each of DUT0
 * to DUT3, by running each view model's own GetSingleValueINACommand. This command does no board
 * access itself; each child command does its own read. It runs only while the main model is Ready.
 */
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_CDI_BB_RefreshAllINACommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB_UBusUDiffModel model;

        public ADQ_CDI_BB_RefreshAllINACommand(MainModel mainModel, ADQ_CDI_BB_UBusUDiffModel model)
        {
            this.mainModel = mainModel;
            this.model = model;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.Ready;
        }

        /// <summary>
        /// Each child command is checked with CanExecute first, so a child that refuses is skipped
        /// and the rest still run. The order is DUT0 to DUT3, with channels 0 to 2 within each.
        /// Nothing here catches exceptions, so a child that throws stops the refreshes after it.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (model.U_Dut0_0_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut0_0_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut0_1_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut0_1_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut0_2_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut0_2_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut1_0_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut1_0_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut1_1_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut1_1_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut1_2_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut1_2_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut2_0_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut2_0_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut2_1_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut2_1_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut2_2_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut2_2_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut3_0_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut3_0_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut3_1_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut3_1_ViewModel.GetSingleValueINACommand.Execute(null);

            if (model.U_Dut3_2_ViewModel.GetSingleValueINACommand.CanExecute(null))
                model.U_Dut3_2_ViewModel.GetSingleValueINACommand.Execute(null);
        }
    }
}
