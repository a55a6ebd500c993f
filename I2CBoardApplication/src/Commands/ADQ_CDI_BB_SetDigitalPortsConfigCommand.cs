/*
 * Sets the direction and output structure of one DIO port on the board from a string parameter,
 * with the port type and DUT fixed at construction. "Input" sets an input with no output
 * structure, "OutputSink" an open-drain output and "OutputSource" a push-pull output. Any other
 * string, or null, changes nothing. DO does nothing, and other types throw NotSupportedException.
 * This command never updates the model.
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
    internal class ADQ_CDI_BB_SetDigitalPortsConfigCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly DigitalPortType digitalPortType;
        private readonly DUT dut;

        public ADQ_CDI_BB_SetDigitalPortsConfigCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, DigitalPortType digitalPortType, DUT dut)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.digitalPortType = digitalPortType;
            this.dut = dut;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.Ready;
        }

        public override void Execute(object parameter)
        {
            // A parameter that is not a string becomes null, matches no case below and is ignored.
            string portConfiguration = parameter as string;

            switch (digitalPortType)
            {
                case DigitalPortType.DO:
                {
                    break;
                }
                case DigitalPortType.DIO:
                {
                    switch (portConfiguration)
                    {
                        case "Input":
                        {
                            // The DUT enum is cast to uint for SetConfigDigitalPort, which keeps
                            // each DUT's underlying enum value as the port number.
                            aDQ_CDI_BB.SetConfigDigitalPort((uint)dut, OutConfig.Input, OutStructureConfig.None);
                            break;
                        }
                        case "OutputSink":
                        {
                            aDQ_CDI_BB.SetConfigDigitalPort((uint)dut, OutConfig.Output, OutStructureConfig.OpenDrain);
                            break;
                        }
                        case "OutputSource":
                        {
                            aDQ_CDI_BB.SetConfigDigitalPort((uint)dut, OutConfig.Output, OutStructureConfig.PushPull);
                            break;
                        }
                        default:
                        {
                            break;
                        }
                    }
                    break;
                }
                default:
                    throw new NotSupportedException(string.Format("The Port '{0}' is a input port which can not be configured !", parameter));
            }
        }
    }
}
