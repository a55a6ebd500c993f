/*
 * Writes the output-structure settings held in ADQ_UCM_X_Model for ports zero and four to the
 * board, passing OpenDrain as the third argument for both. Ports one to three are not touched by
 * this command.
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
    public class ADQ_UCM_X_SetOutStructureConfigCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_UCM_X_Model aDQ_UCM_X_Model;

        public ADQ_UCM_X_SetOutStructureConfigCommand(MainModel mainModel, ADQ_UCM_X_Model aDQ_UCM_X_Model)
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
                // The two writes run in order inside one try. If the port-zero write throws, the
                // port-four write is never attempted and the error is logged.
                aDQ_UCM_X_Model.ADQ_UCM_X.SetOutStructureConfig(PCA9698.Port.PortZero, aDQ_UCM_X_Model.PortZeroOutStructureConfig, PCA9698.OutConfig.OpenDrain);
                aDQ_UCM_X_Model.ADQ_UCM_X.SetOutStructureConfig(PCA9698.Port.PortFour, aDQ_UCM_X_Model.PortFourOutStructureConfig, PCA9698.OutConfig.OpenDrain);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

    }
}
