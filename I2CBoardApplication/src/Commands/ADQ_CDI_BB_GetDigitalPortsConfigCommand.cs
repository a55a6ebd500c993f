/*
 * Reads the output configuration of the four DIO ports from the board and stores it in the port
 * configuration of the matching DUT view models in the digital ports model. The port type is fixed
 * when the command is built, and Execute switches on that field, not on its parameter. DO is
 * accepted and changes nothing. DIO queries DUT0 to DUT3 in that order. Any other type throws
 * NotSupportedException. CanExecute allows a run only while the main model is in the Ready state.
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

namespace I2CBoardApplication.Commands
{
    public class ADQ_CDI_BB_GetDigitalPortsConfigCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel;
        /// <summary>
        /// Fixed for the life of the command; it alone chooses the branch taken in Execute.
        /// </summary>
        private readonly DigitalPortType digitalPortType;

        public ADQ_CDI_BB_GetDigitalPortsConfigCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB,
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
            switch (digitalPortType)
            {
                // DO is accepted without any board access, so executing the command for DO leaves
                // the model unchanged.
                case DigitalPortType.DO:
                {
                    break;
                }
                case DigitalPortType.DIO:
                {
                    // Each GetConfigDigitalPort call returns two values, the direction and the
                    // output structure. The nested conditional checks the direction first, so the
                    // structure is looked at only when the direction is not Input.
                    aDQ_CDI_BB.GetConfigDigitalPort((uint)ADQ_CDI_BB.DUT.DUT0, out OutConfig outConfig, out OutStructureConfig outStructureConfig);
                    aDQ_CDI_BB_DigitalPortsModel.DIODut0ByteExtViewModel.ByteExtModel.PortConfiguration = outConfig == OutConfig.Input ? DigitalPortConfiguration.Output : outStructureConfig == OutStructureConfig.PushPull ? DigitalPortConfiguration.bidirectionalPushPull : DigitalPortConfiguration.bidirectionalOpenDrain;

                    // The same out variables are reused for DUT1 to DUT3, so each pair is
                    // overwritten by the next call. Each mapping line must stay directly after its
                    // own call, or it would read the next port's values.
                    aDQ_CDI_BB.GetConfigDigitalPort((uint)ADQ_CDI_BB.DUT.DUT1, out  outConfig, out  outStructureConfig);
                    aDQ_CDI_BB_DigitalPortsModel.DIODut1ByteExtViewModel.ByteExtModel.PortConfiguration = outConfig == OutConfig.Input ? DigitalPortConfiguration.Output : outStructureConfig == OutStructureConfig.PushPull ? DigitalPortConfiguration.bidirectionalPushPull : DigitalPortConfiguration.bidirectionalOpenDrain;

                    aDQ_CDI_BB.GetConfigDigitalPort((uint)ADQ_CDI_BB.DUT.DUT2, out  outConfig, out  outStructureConfig);
                    aDQ_CDI_BB_DigitalPortsModel.DIODut2ByteExtViewModel.ByteExtModel.PortConfiguration = outConfig == OutConfig.Input ? DigitalPortConfiguration.Output : outStructureConfig == OutStructureConfig.PushPull ? DigitalPortConfiguration.bidirectionalPushPull : DigitalPortConfiguration.bidirectionalOpenDrain;

                    aDQ_CDI_BB.GetConfigDigitalPort((uint)ADQ_CDI_BB.DUT.DUT3, out  outConfig, out  outStructureConfig);
                    aDQ_CDI_BB_DigitalPortsModel.DIODut3ByteExtViewModel.ByteExtModel.PortConfiguration = outConfig == OutConfig.Input ? DigitalPortConfiguration.Output : outStructureConfig == OutStructureConfig.PushPull ? DigitalPortConfiguration.bidirectionalPushPull : DigitalPortConfiguration.bidirectionalOpenDrain;
                   
                    break;
                }
                default:
                    // Reached for DI and any other type. The message formats the Execute
                    // parameter, not the port type, so a null parameter shows as empty quotes.
                    throw new NotSupportedException(string.Format("The Port '{0}' is a input port which can not be configured !", parameter));
            }
        }
    }
}
