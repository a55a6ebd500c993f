using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ_SCU_BB_LC board tab: its LM75A, read once when created, and the
    /// signature popup.
    /// </summary>
    public class ADQ_SCU_BB_LC_ViewModel
    {
        public LM75AViewModel LM75AViewModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_BB_LC_OpenSignatureCommand { get; }
        #endregion

        public ADQ_SCU_BB_LC_ViewModel(MainModel mainModel, ADQ_SCU_BB_LC aDQ_SCU_BB_LC)
        {
            // The board's LM75A limits can only be read, so the view model has no set command.
            var lM75AModel = new LM75AModel();
            LM75AViewModel = new LM75AViewModel(lM75AModel,
                                                new ADQ_SCU_BB_LC_GetLM75ACommand(mainModel, aDQ_SCU_BB_LC, lM75AModel),
                                                new ADQ_SCU_BB_LC_GetLM75ATemperatureCommand(mainModel, aDQ_SCU_BB_LC, lM75AModel),
                                                null);
            ADQ_SCU_BB_LC_OpenSignatureCommand = new ADQ_SCU_BB_LC_OpenSignatureCommand(mainModel, aDQ_SCU_BB_LC);
        }
    }
}
