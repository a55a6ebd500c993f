/*
 * Backs the HAT screen of an ADQ_CDI_BB card. One digital-ports model is shared by four commands:
 * one reads the DIO ports, one reads their configuration, and two get or set the audio selection.
 * Because all four hold the same model instance, the values one command stores are what the others
 * and the view see.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_CDI_BB_HATViewModel
    {
        public ADQ_CDI_BB_HATViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            // Built before the commands, since each command receives this instance in its
            // constructor.
            ADQ_CDI_BB_DigitalPortsModel = new ADQ_CDI_BB_DigitalPortsModel(mainModel, aDQ_CDI_BB);

            // Both port commands act on the DIO ports, which the HAT screen shows; the DI and DO
            // screens pass their own port type.
            ReadAllDigitalPortsCommand = new ADQ_CDI_BB_ReadAllDigitalPortsCommand(mainModel, aDQ_CDI_BB, ADQ_CDI_BB_DigitalPortsModel, GlobalEnums.DigitalPortType.DIO);
            GetPortsConfigurationCommand = new ADQ_CDI_BB_GetDigitalPortsConfigCommand(mainModel, aDQ_CDI_BB, ADQ_CDI_BB_DigitalPortsModel, GlobalEnums.DigitalPortType.DIO);
            // The audio pair takes no port type and works only through the card and the shared
            // model.
            SelectAudioCommand = new ADQ_CDI_BB_SetAudioSelectionCommand(mainModel, aDQ_CDI_BB, ADQ_CDI_BB_DigitalPortsModel);
            GetAudioSelectionCommand = new ADQ_CDI_BB_GetAudioSelectionCommand(mainModel, aDQ_CDI_BB, ADQ_CDI_BB_DigitalPortsModel);
        }

        #region COMMANDS
        public ADQ_CDI_BB_ReadAllDigitalPortsCommand ReadAllDigitalPortsCommand { get; }
        public ADQ_CDI_BB_GetDigitalPortsConfigCommand GetPortsConfigurationCommand { get; }
        public ADQ_CDI_BB_SetAudioSelectionCommand SelectAudioCommand { get; }
        public ADQ_CDI_BB_GetAudioSelectionCommand GetAudioSelectionCommand { get; }
        #endregion

        #region INSTANCES
        public ADQ_CDI_BB_DigitalPortsModel ADQ_CDI_BB_DigitalPortsModel { get; private set; }
        #endregion
    }
}
