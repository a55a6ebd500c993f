/*
 * Reads one group of four port bytes (DI, DIO or DO, fixed at construction) from the board and
 * shows them in that group's four DUT byte view models. A single GetDigitalPorts call returns all
 * four bytes, which are then assigned to DUT0 through DUT3. Other port types throw
 * NotSupportedException. Board errors are not caught here, so unlike the LM75A commands they reach
 * the caller.
 */
using System;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;
using static I2CBoardApplication.Models.ADQ_CDI_BB_DigitalPortsModel;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_CDI_BB_ReadAllDigitalPortsCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel;
        /// <summary>
        /// Chooses both which ports are read on the board and which set of four view models
        /// receives the bytes.
        /// </summary>
        private readonly DigitalPortType digitalPortType;

        public ADQ_CDI_BB_ReadAllDigitalPortsCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB,
            ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel, DigitalPortType digitalPortType)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.aDQ_CDI_BB_DigitalPortsModel = aDQ_CDI_BB_DigitalPortsModel;
            this.digitalPortType = digitalPortType;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.Ready;
        }

        public override void Execute(object parameter)
        {
            // These zeros are never shown: every branch that assigns the view models first sets
            // all four bytes through out parameters, and the default branch throws.
            byte digitalPort0 = 0;
            byte digitalPort1 = 0;
            byte digitalPort2 = 0;
            byte digitalPort3 = 0;

            switch (digitalPortType)
            {
                case DigitalPortType.DI:
                    // The four out parameters come back in DUT order, and the assignments below
                    // pair digitalPort0 with DUT0 through digitalPort3 with DUT3.
                    aDQ_CDI_BB.GetDigitalPorts(DigitalPortType.DI, out digitalPort0, out digitalPort1, out digitalPort2, out digitalPort3);

                    aDQ_CDI_BB_DigitalPortsModel.DIDut0ByteExtViewModel.ByteExtModel.ByteValue = digitalPort0;
                    aDQ_CDI_BB_DigitalPortsModel.DIDut1ByteExtViewModel.ByteExtModel.ByteValue = digitalPort1;
                    aDQ_CDI_BB_DigitalPortsModel.DIDut2ByteExtViewModel.ByteExtModel.ByteValue = digitalPort2;
                    aDQ_CDI_BB_DigitalPortsModel.DIDut3ByteExtViewModel.ByteExtModel.ByteValue = digitalPort3;
                    break;
                case DigitalPortType.DIO:
                    aDQ_CDI_BB.GetDigitalPorts(DigitalPortType.DIO, out digitalPort0, out digitalPort1, out digitalPort2, out digitalPort3);

                    aDQ_CDI_BB_DigitalPortsModel.DIODut0ByteExtViewModel.ByteExtModel.ByteValue = digitalPort0;
                    aDQ_CDI_BB_DigitalPortsModel.DIODut1ByteExtViewModel.ByteExtModel.ByteValue = digitalPort1;
                    aDQ_CDI_BB_DigitalPortsModel.DIODut2ByteExtViewModel.ByteExtModel.ByteValue = digitalPort2;
                    aDQ_CDI_BB_DigitalPortsModel.DIODut3ByteExtViewModel.ByteExtModel.ByteValue = digitalPort3;
                    break;
                case DigitalPortType.DO:
                    aDQ_CDI_BB.GetDigitalPorts(DigitalPortType.DO, out digitalPort0, out digitalPort1, out digitalPort2, out digitalPort3);

                    aDQ_CDI_BB_DigitalPortsModel.DODut0ByteExtViewModel.ByteExtModel.ByteValue = digitalPort0;
                    aDQ_CDI_BB_DigitalPortsModel.DODut1ByteExtViewModel.ByteExtModel.ByteValue = digitalPort1;
                    aDQ_CDI_BB_DigitalPortsModel.DODut2ByteExtViewModel.ByteExtModel.ByteValue = digitalPort2;
                    aDQ_CDI_BB_DigitalPortsModel.DODut3ByteExtViewModel.ByteExtModel.ByteValue = digitalPort3;
                    break;
                default:
                    // Reached for any port type other than DI, DIO or DO. The message formats the
                    // Execute parameter, not the port type.
                    throw new NotSupportedException(string.Format("The Port '{0}' can not be read !", parameter));
            }
        }
    }
}
