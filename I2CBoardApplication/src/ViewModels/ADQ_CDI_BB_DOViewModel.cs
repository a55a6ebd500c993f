/*
 * Backs the digital-output screen of an ADQ_CDI_BB card with one port model and a read-all command
 * that fills it.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_CDI_BB_DOViewModel
    {
        public ADQ_CDI_BB_DOViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB_DigitalPortsModel = new ADQ_CDI_BB_DigitalPortsModel(mainModel, aDQ_CDI_BB);

            // Same wiring as the DI screen; only the DO port type differs. The command keeps this
            // model instance, so the view must bind to the same one.
            ReadAllDigitalPortsCommand = new ADQ_CDI_BB_ReadAllDigitalPortsCommand(mainModel, aDQ_CDI_BB, ADQ_CDI_BB_DigitalPortsModel, GlobalEnums.DigitalPortType.DO);
        }

        #region COMMANDS
        public ADQ_CDI_BB_ReadAllDigitalPortsCommand ReadAllDigitalPortsCommand { get; }
        #endregion

        #region INSTANCES
        public ADQ_CDI_BB_DigitalPortsModel ADQ_CDI_BB_DigitalPortsModel { get; private set; }
        #endregion
    }
}
