/*
 * Reads the ports of one type for all four DUTs, then stores only the byte of the DUT chosen at
 * construction in that DUT's byte model. The port type and the DUT are fixed per instance, so each
 * port and DUT pair needs its own command. Port picks the target model, and Execute fills it. The
 * command runs only while the main model is Ready.
 */
using System;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads the byte of one DUT's port of the type fixed at construction into its view model.
    /// </summary>
    public class ADQ_CDI_BB_GetDigitalPortsCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel;
        private readonly DigitalPortType digitalPortType;
        /// <summary>
        /// Used as an index from 0 to 3 in both Execute and Port, so DUT values must lie in that
        /// range.
        /// </summary>
        private readonly ADQ_CDI_BB.DUT dut;

        public ADQ_CDI_BB_GetDigitalPortsCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB,
            ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel, DigitalPortType digitalPortType, ADQ_CDI_BB.DUT dut)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.aDQ_CDI_BB_DigitalPortsModel = aDQ_CDI_BB_DigitalPortsModel;
            this.digitalPortType = digitalPortType;
            this.dut = dut;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // The board gives the ports of all four DUTs at once; only this DUT's byte is taken.
                aDQ_CDI_BB.GetDigitalPorts(digitalPortType, out byte dut0, out byte dut1, out byte dut2, out byte dut3);
                // Ordered by DUT number, so a DUT cast to 2 picks dut2.
                byte[] ports = { dut0, dut1, dut2, dut3 };
                Port().ByteValue = ports[(int)dut];
            }
            catch (Exception ex)
            {
                // Because the call fails before any assignment, the byte model keeps its old
                // value.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

        /// <summary>
        /// The byte model of this command's port type and DUT.
        /// </summary>
        private ByteExtModel Port()
        {
            // DI and DO select their own view models. Every other port type falls to the DIO view
            // models. A four-element array is built on each call and indexed by the DUT.
            var model = aDQ_CDI_BB_DigitalPortsModel;
            switch (digitalPortType)
            {
                case DigitalPortType.DI:
                    return new[] { model.DIDut0ByteExtViewModel, model.DIDut1ByteExtViewModel, model.DIDut2ByteExtViewModel, model.DIDut3ByteExtViewModel }[(int)dut].ByteExtModel;
                case DigitalPortType.DO:
                    return new[] { model.DODut0ByteExtViewModel, model.DODut1ByteExtViewModel, model.DODut2ByteExtViewModel, model.DODut3ByteExtViewModel }[(int)dut].ByteExtModel;
                default:
                    return new[] { model.DIODut0ByteExtViewModel, model.DIODut1ByteExtViewModel, model.DIODut2ByteExtViewModel, model.DIODut3ByteExtViewModel }[(int)dut].ByteExtModel;
            }
        }
    }
}
