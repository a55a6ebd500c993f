/*
 * Switches the board's audio selection to one of ports 0 to 3, or off, depending on the string
 * passed as the command parameter. It runs only while the main model is Ready.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;
using static I2CBoardApplication.Models.ADQ_CDI_BB_DigitalPortsModel;

namespace I2CBoardApplication.Commands
{
    public class ADQ_CDI_BB_SetAudioSelectionCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        private readonly ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel;

        public ADQ_CDI_BB_SetAudioSelectionCommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, ADQ_CDI_BB_DigitalPortsModel aDQ_CDI_BB_DigitalPortsModel)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.aDQ_CDI_BB_DigitalPortsModel = aDQ_CDI_BB_DigitalPortsModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.Ready;
        }

        public override void Execute(object parameter)
        {
            // Only "OFF" and "0" to "3" are recognised. A null, non-string or other value matches
            // no case and falls to the default branch.
            switch (parameter as string)
            {
                // Switching off still passes a port number, and 0 is given together with false.
                case "OFF":
                    aDQ_CDI_BB.SelectAudioPort(false, 0);
                    break;
                case "0":
                    // The true flag goes with the port number that matches the string, so "0" to
                    // "3" select ports 0 to 3.
                    aDQ_CDI_BB.SelectAudioPort(true, 0);
                    break;
                case "1":
                    aDQ_CDI_BB.SelectAudioPort(true, 1);
                    break;
                case "2":
                    aDQ_CDI_BB.SelectAudioPort(true, 2);
                    break;
                case "3":
                    aDQ_CDI_BB.SelectAudioPort(true, 3);
                    break;
                default:
                    // No port named by the parameter: the model selection decides, and OFF
                    // switches the port off.
                    if (aDQ_CDI_BB_DigitalPortsModel.SelectedAudioPort == AudioPort.OFF)
                        aDQ_CDI_BB.SelectAudioPort(false, 0);
                    break;
            }
        }
    }
}
