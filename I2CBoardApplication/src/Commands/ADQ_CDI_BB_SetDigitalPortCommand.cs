/*
 * Writes one byte from the model to one port on the board. Both the port type (DO or DIO) and the
 * DUT are fixed when the command is built. Execute picks the view model that matches that type and
 * DUT and passes its ByteValue to SetDigitalPort, together with the same type and DUT. DI and any
 * other type throw NotSupportedException, and a DUT outside DUT0 to DUT3 writes nothing. The byte
 * is read from the model when the command executes, so it is the value shown at that moment.
 */
using System;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;
using static ALLDAQ_DLL.Circuits.Chips.PCA9698.PCA9698;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;
using static I2CBoardApplication.Models.ADQ_CDI_BB_DigitalPortsModel;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static ALLDAQ_DLL.Cards.ADQ_CDI_BB;

namespace I2CBoardApplication.Commands
{
    internal class ADQ_CDI_BB_SetDigitalPortCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel;
        private readonly DigitalPortType digitalPortType;
        /// <summary>
        /// The DUT selects both the target port on the board and which of the four view models
        /// supplies the byte.
        /// </summary>
        private readonly DUT dut;

        public ADQ_CDI_BB_SetDigitalPortCommand(MainModel mainModel,
            ADQ_CDI_BB aDQ_CDI_BB,
            ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel,
            DigitalPortType digitalPortType,
            DUT dut)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.aDQ_CDI_BB_DigitalPortsModel = aDQ_CDI_BB_DigitalPortsModel;
            this.digitalPortType = digitalPortType;
            this.dut = dut;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.Ready;
        }

        public override void Execute(object parameter)
        {
            switch (digitalPortType)
            {
                case DigitalPortType.DO:
                {
                    switch (dut)
                    {
                        case ADQ_CDI_BB.DUT.DUT0:
                            // The type and DUT sent to the board are the command's own fields, so
                            // the byte goes to the same port whose view model it came from.
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut, aDQ_CDI_BB_DigitalPortsModel.DODut0ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        case ADQ_CDI_BB.DUT.DUT1:
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut,aDQ_CDI_BB_DigitalPortsModel.DODut1ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        case ADQ_CDI_BB.DUT.DUT2:
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut,aDQ_CDI_BB_DigitalPortsModel.DODut2ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        case ADQ_CDI_BB.DUT.DUT3:
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut,aDQ_CDI_BB_DigitalPortsModel.DODut3ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        // A DUT value outside the four known ones leaves the board untouched and
                        // raises no error.
                        default:
                            break;
                    }
                   
                    break;
                }
                case DigitalPortType.DIO:
                {
                    switch (dut)
                    {
                        case ADQ_CDI_BB.DUT.DUT0:
                            // Same pattern as the DO branch, but the bytes come from the DIO view
                            // models, so the DO and DIO values for one DUT are kept separate.
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut,aDQ_CDI_BB_DigitalPortsModel.DIODut0ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        case ADQ_CDI_BB.DUT.DUT1:
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut,aDQ_CDI_BB_DigitalPortsModel.DIODut1ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        case ADQ_CDI_BB.DUT.DUT2:
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut,aDQ_CDI_BB_DigitalPortsModel.DIODut2ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        case ADQ_CDI_BB.DUT.DUT3:
                            aDQ_CDI_BB.SetDigitalPort(digitalPortType, dut,aDQ_CDI_BB_DigitalPortsModel.DIODut3ByteExtViewModel.ByteExtModel.ByteValue);
                            break;
                        default:
                            break;
                    }
                   
                    break;
                }
                default:
                    // Reached for DI or any other type. The message formats the Execute parameter,
                    // not the port type.
                    throw new NotSupportedException(string.Format("The Port '{0}' can not be written !", parameter));
            }
        }
    }
}
