/*
 * Backs the analog-output section of an ADQ_SCU_BB card. One AO model is shared by five get
 * commands (enable, gain, mute, SeDiff and output-to-input), and Synchronize runs them all to load
 * it. The constructor builds the model, then the commands, then calls Synchronize. That order is
 * needed because Synchronize dereferences every command property, and any still unassigned would
 * be null.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_SCU_BB_AOViewModel
    {
        public ADQ_SCU_BB_AOModel ADQ_SCU_BB_AOModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_BB_GetAnalogOutputEnableCommand { get; }
        public ICommand ADQ_SCU_BB_GetAnalogOutputGainCommand { get; }
        public ICommand ADQ_SCU_BB_GetAnalogOutputMuteCommand { get; }
        public ICommand ADQ_SCU_BB_GetAnalogOutputSeDiffCommand { get; }
        public ICommand ADQ_SCU_BB_GetAnalogOutputToAnalogInputCommand { get; }
        #endregion

        public ADQ_SCU_BB_AOViewModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB)
        {
            // Unlike the per-channel models, this section model takes MainModel and the card.
            ADQ_SCU_BB_AOModel = new ADQ_SCU_BB_AOModel(mainModel, aDQ_SCU_BB);
            ADQ_SCU_BB_GetAnalogOutputEnableCommand = new ADQ_SCU_BB_GetAnalogOutputEnableCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOModel);
            ADQ_SCU_BB_GetAnalogOutputGainCommand = new ADQ_SCU_BB_GetAnalogOutputGainCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOModel);
            ADQ_SCU_BB_GetAnalogOutputMuteCommand = new ADQ_SCU_BB_GetAnalogOutputMuteCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOModel);
            ADQ_SCU_BB_GetAnalogOutputSeDiffCommand = new ADQ_SCU_BB_GetAnalogOutputSeDiffCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOModel);
            ADQ_SCU_BB_GetAnalogOutputToAnalogInputCommand = new ADQ_SCU_BB_GetAnalogOutputToAnalogInputCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOModel);
            Synchronize();
        }

        /// <summary>
        /// Can be called again after construction to reload the card state. Each read is gated by
        /// its own CanExecute, so one unavailable read does not stop the rest. They run in the
        /// order enable, gain, mute, SeDiff, output-to-input.
        /// </summary>
        public void Synchronize()
        {
            if (ADQ_SCU_BB_GetAnalogOutputEnableCommand.CanExecute(null))
                ADQ_SCU_BB_GetAnalogOutputEnableCommand.Execute(null);
            if (ADQ_SCU_BB_GetAnalogOutputGainCommand.CanExecute(null))
                ADQ_SCU_BB_GetAnalogOutputGainCommand.Execute(null);
            if (ADQ_SCU_BB_GetAnalogOutputMuteCommand.CanExecute(null))
                ADQ_SCU_BB_GetAnalogOutputMuteCommand.Execute(null);
            if (ADQ_SCU_BB_GetAnalogOutputSeDiffCommand.CanExecute(null))
                ADQ_SCU_BB_GetAnalogOutputSeDiffCommand.Execute(null);
            if (ADQ_SCU_BB_GetAnalogOutputToAnalogInputCommand.CanExecute(null))
                ADQ_SCU_BB_GetAnalogOutputToAnalogInputCommand.Execute(null);
        }
    }
}
