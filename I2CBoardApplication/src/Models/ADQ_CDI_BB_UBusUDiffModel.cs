/*
 * Builds one voltage readout for each of twelve positions on an ADQ_CDI_BB board, crossing Dut
 * indices 0 to 3 with Num indices 0 to 2. For each position the constructor asks the board for
 * UChip(dut, num). It wraps that chip, the same indices and the board's PathBaseBoard in a
 * CDI_UBusUDiffModel, then passes the model, the shared MainModel and the board to a new
 * CDI_UBusUDiffViewModel. Only the view models are kept, as fixed properties; the models live in
 * locals.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;

namespace I2CBoardApplication.Models {
    public class ADQ_CDI_BB_UBusUDiffModel {
        /// <summary>
        /// Set only in the constructor, and every view model below receives this same board
        /// instance.
        /// </summary>
        public ADQ_CDI_BB ADQ_CDI_BB { get; private set; }
        /// <summary>
        /// Names follow U_Dut{dut}_{num}, so U_Dut2_1_ViewModel wraps UChip(2, 1). The twelve are
        /// grouped by num first, then dut.
        /// </summary>
        public CDI_UBusUDiffViewModel U_Dut0_0_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut1_0_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut2_0_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut3_0_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut0_1_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut1_1_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut2_1_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut3_1_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut0_2_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut1_2_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut2_2_ViewModel { get; }
        public CDI_UBusUDiffViewModel U_Dut3_2_ViewModel { get; }

        public ADQ_CDI_BB_UBusUDiffModel(MainModel mainModel, ADQ_CDI_BB galleTec_CDI_BB) {
            // Assigned before the view models are built because each one is passed this property,
            // which is the same object as the galleTec_CDI_BB argument.
            ADQ_CDI_BB = galleTec_CDI_BB;

            // The indices given to UChip and to the model must match, since the model builds its
            // label from them: dut 0 and num 0 give "DuT 0 / #0".
            CDI_UBusUDiffModel U_Dut0_0_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(0, 0), 0, 0, galleTec_CDI_BB.PathBaseBoard);
            U_Dut0_0_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut0_0_Model);

            CDI_UBusUDiffModel U_Dut1_0_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(1, 0), 1, 0, galleTec_CDI_BB.PathBaseBoard);
            U_Dut1_0_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut1_0_Model);

            CDI_UBusUDiffModel U_Dut2_0_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(2, 0), 2, 0, galleTec_CDI_BB.PathBaseBoard);
            U_Dut2_0_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut2_0_Model);

            CDI_UBusUDiffModel U_Dut3_0_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(3, 0), 3, 0, galleTec_CDI_BB.PathBaseBoard);
            U_Dut3_0_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut3_0_Model);

            // Second group, num 1, again for dut 0 to 3 in order.
            CDI_UBusUDiffModel U_Dut0_1_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(0, 1), 0, 1, galleTec_CDI_BB.PathBaseBoard);
            U_Dut0_1_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut0_1_Model);

            CDI_UBusUDiffModel U_Dut1_1_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(1, 1), 1, 1, galleTec_CDI_BB.PathBaseBoard);
            U_Dut1_1_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut1_1_Model);

            CDI_UBusUDiffModel U_Dut2_1_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(2, 1), 2, 1, galleTec_CDI_BB.PathBaseBoard);
            U_Dut2_1_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut2_1_Model);

            CDI_UBusUDiffModel U_Dut3_1_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(3, 1), 3, 1, galleTec_CDI_BB.PathBaseBoard);
            U_Dut3_1_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut3_1_Model);

            // Third group, num 2. All twelve positions share the one PathBaseBoard object.
            CDI_UBusUDiffModel U_Dut0_2_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(0, 2), 0, 2, galleTec_CDI_BB.PathBaseBoard);
            U_Dut0_2_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut0_2_Model);

            CDI_UBusUDiffModel U_Dut1_2_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(1, 2), 1, 2, galleTec_CDI_BB.PathBaseBoard);
            U_Dut1_2_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut1_2_Model);

            CDI_UBusUDiffModel U_Dut2_2_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(2, 2), 2, 2, galleTec_CDI_BB.PathBaseBoard);
            U_Dut2_2_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut2_2_Model);

            CDI_UBusUDiffModel U_Dut3_2_Model = new CDI_UBusUDiffModel(galleTec_CDI_BB.UChip(3, 2), 3, 2, galleTec_CDI_BB.PathBaseBoard);
            U_Dut3_2_ViewModel = new CDI_UBusUDiffViewModel(mainModel, ADQ_CDI_BB, U_Dut3_2_Model);
        }
    }
}
