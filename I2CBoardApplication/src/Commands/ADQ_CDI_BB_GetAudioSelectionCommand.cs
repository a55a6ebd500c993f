/*
 * Reads the audio port routing from the board and sets the model's selected audio port either to a
 * DUT or to OFF. It runs only while the main model is Ready, and failures become info messages.
 */
using System;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static I2CBoardApplication.Models.ADQ_CDI_BB_DigitalPortsModel;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads which DUT the audio port is routed to, or that it is off, into the digital ports model.
    /// </summary>
    public class ADQ_CDI_BB_GetAudioSelectionCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel;

        public ADQ_CDI_BB_GetAudioSelectionCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.aDQ_CDI_BB_DigitalPortsModel = aDQ_CDI_BB_DigitalPortsModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                aDQ_CDI_BB.GetAudioPort(out bool on, out uint dut);
                // The DUT number is cast straight to AudioPort, so AudioPort's DUT members must
                // carry the board's DUT numbers. When the port is off, the DUT number is ignored.
                aDQ_CDI_BB_DigitalPortsModel.SelectedAudioPort = on ? (AudioPort)dut : AudioPort.OFF;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
