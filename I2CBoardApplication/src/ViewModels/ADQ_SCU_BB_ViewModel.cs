using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ_SCU_BB board tab: the LM75A, the analog outputs, the accessory power
    /// supply and the analog inputs; each part reads the board once when created.
    /// </summary>
    public class ADQ_SCU_BB_ViewModel
    {
        public LM75AViewModel LM75AViewModel { get; }
        public ADQ_SCU_BB_AOViewModel ADQ_SCU_BB_AOViewModel { get; }
        public ADQ_SCU_BB_AccessoryPowerSupplyViewModel ADQ_SCU_BB_AccessoryPowerSupplyViewModel { get; }
        public ADQ_SCU_BB_AIModel ADQ_SCU_BB_AIModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_BB_GetAnalogInputsCommand { get; }
        public ICommand ADQ_SCU_BB_OpenSignatureCommand { get; }
        #endregion

        public ADQ_SCU_BB_ViewModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB)
        {
            // The board's LM75A limits can only be read, so the view model has no set command.
            var lM75AModel = new LM75AModel();
            LM75AViewModel = new LM75AViewModel(lM75AModel,
                                                new ADQ_SCU_BB_GetLM75ACommand(mainModel, aDQ_SCU_BB, lM75AModel),
                                                new ADQ_SCU_BB_GetLM75ATemperatureCommand(mainModel, aDQ_SCU_BB, lM75AModel),
                                                null);

            ADQ_SCU_BB_AOViewModel = new ADQ_SCU_BB_AOViewModel(mainModel, aDQ_SCU_BB);
            ADQ_SCU_BB_AccessoryPowerSupplyViewModel = new ADQ_SCU_BB_AccessoryPowerSupplyViewModel(mainModel, aDQ_SCU_BB);

            // The input model's setting arrays stay null until this first read fills them.
            ADQ_SCU_BB_AIModel = new ADQ_SCU_BB_AIModel(mainModel, aDQ_SCU_BB);
            ADQ_SCU_BB_GetAnalogInputsCommand = new ADQ_SCU_BB_GetAnalogInputsCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AIModel);
            if (ADQ_SCU_BB_GetAnalogInputsCommand.CanExecute(null))
                ADQ_SCU_BB_GetAnalogInputsCommand.Execute(null);

            ADQ_SCU_BB_OpenSignatureCommand = new ADQ_SCU_BB_OpenSignatureCommand(mainModel, aDQ_SCU_BB);
        }
    }
}
