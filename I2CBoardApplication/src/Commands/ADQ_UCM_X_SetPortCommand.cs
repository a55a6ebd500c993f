/*
 * Writes one port of the ADQ_UCM_X board from the byte currently held in that port's view model.
 * The port is fixed when the command is constructed, so one instance is needed per port; all
 * instances can share the same MainModel and ADQ_UCM_X_Model. Execute selects the matching byte
 * view model with a switch and logs any failure to MainModel's info log.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using I2CBoardApplication.ViewModels;
using System;

namespace I2CBoardApplication.Commands
{
    public class ADQ_UCM_X_SetPortCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_UCM_X_Model aDQ_UCM_X_Model;
        /// <summary>
        /// Chosen once at construction; Execute never looks at its parameter to pick a port.
        /// </summary>
        private readonly PCA9698.Port port;

        public ADQ_UCM_X_SetPortCommand(MainModel mainModel, ADQ_UCM_X_Model aDQ_UCM_X_Model, PCA9698.Port port)
        {
            this.mainModel = mainModel;
            this.aDQ_UCM_X_Model = aDQ_UCM_X_Model;
            this.port = port;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Example: an instance built with PortTwo, whose PortTwo byte value is 0x0F, calls
                // SetPort(PortTwo, 0x0F). The other four view models are not read.
                switch (port)
                {
                    case PCA9698.Port.PortZero:
                        aDQ_UCM_X_Model.ADQ_UCM_X.SetPort(PCA9698.Port.PortZero, aDQ_UCM_X_Model.PortZeroByteViewModel.ByteModel.ByteValue);
                        break;
                    case PCA9698.Port.PortOne:
                        aDQ_UCM_X_Model.ADQ_UCM_X.SetPort(PCA9698.Port.PortOne, aDQ_UCM_X_Model.PortOneByteViewModel.ByteModel.ByteValue);
                        break;
                    case PCA9698.Port.PortTwo:
                        aDQ_UCM_X_Model.ADQ_UCM_X.SetPort(PCA9698.Port.PortTwo, aDQ_UCM_X_Model.PortTwoByteViewModel.ByteModel.ByteValue);
                        break;
                    case PCA9698.Port.PortThree:
                        aDQ_UCM_X_Model.ADQ_UCM_X.SetPort(PCA9698.Port.PortThree, aDQ_UCM_X_Model.PortThreeByteViewModel.ByteModel.ByteValue);
                        break;
                    case PCA9698.Port.PortFour:
                        aDQ_UCM_X_Model.ADQ_UCM_X.SetPort(PCA9698.Port.PortFour, aDQ_UCM_X_Model.PortFourByteViewModel.ByteModel.ByteValue);
                        break;
                    default:
                        // A port value outside the five cases throws here, but the catch below
                        // turns it into an info-log entry, so Execute still returns normally.
                        throw new ArgumentException(nameof(port));
                }
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

    }
}
