/*
 * Reads all five ports of the ADQ_UCM_X board in one GetPorts call and copies each byte into the
 * matching port view model inside ADQ_UCM_X_Model. The board is reached through that model, not
 * held directly. The command is enabled only in MainModel's Normal state.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;

namespace I2CBoardApplication.Commands
{
    public class ADQ_UCM_X_GetPortsCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_UCM_X_Model aDQ_UCM_X_Model;

        public ADQ_UCM_X_GetPortsCommand(MainModel mainModel, ADQ_UCM_X_Model aDQ_UCM_X_Model)     
        {
            this.mainModel = mainModel;
            this.aDQ_UCM_X_Model = aDQ_UCM_X_Model;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {
                this.aDQ_UCM_X_Model.ADQ_UCM_X.GetPorts(out byte portZero, out byte portOne, out byte portTwo, out byte portThree, out byte portFour);
                // The assignments run only after GetPorts has returned all five values, so a
                // failed read updates none of the view models. Ports map one to one, e.g. portTwo
                // goes to PortTwoByteViewModel.
                aDQ_UCM_X_Model.PortZeroByteViewModel.ByteModel.ByteValue = portZero;
                aDQ_UCM_X_Model.PortOneByteViewModel.ByteModel.ByteValue = portOne;
                aDQ_UCM_X_Model.PortTwoByteViewModel.ByteModel.ByteValue = portTwo;
                aDQ_UCM_X_Model.PortThreeByteViewModel.ByteModel.ByteValue = portThree;
                aDQ_UCM_X_Model.PortFourByteViewModel.ByteModel.ByteValue = portFour;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
