/*
 * Backs one analog-output channel of an ADQ_SCU_BB card. It holds a channel model wrapping the
 * card's AOChannel object and five set commands (enable, gain, mute, SeDiff and output-to-input).
 * All five receive the same channel model instance, so edits the view makes there are what each
 * command sees.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_SCU_BB_AOChannelViewModel
    {
        public ADQ_SCU_BB_AOChannelModel ADQ_SCU_BB_AOChannelModel { get; private set; }

        #region COMMANDS
        public ICommand ADQ_SCU_BB_SetAnalogOutputEnableCommand { get; }
        public ICommand ADQ_SCU_BB_SetAnalogOutputGainCommand { get; }
        public ICommand ADQ_SCU_BB_SetAnalogOutputMuteCommand { get; }
        public ICommand ADQ_SCU_BB_SetAnalogOutputSeDiffCommand { get; }
        public ICommand ADQ_SCU_BB_SetAnalogOutputToAnalogInputCommand { get; }
        #endregion

        public ADQ_SCU_BB_AOChannelViewModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB.AOChannel aOChannel)
        {
            // Built from the channel object alone; the card and MainModel go only to the commands.
            ADQ_SCU_BB_AOChannelModel = new ADQ_SCU_BB_AOChannelModel(aOChannel);
            // Unlike the AO section view model, this class has no Synchronize, so nothing is read
            // from the card when a channel is built.
            ADQ_SCU_BB_SetAnalogOutputEnableCommand = new ADQ_SCU_BB_SetAnalogOutputEnableCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel);
            ADQ_SCU_BB_SetAnalogOutputGainCommand = new ADQ_SCU_BB_SetAnalogOutputGainCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel);
            ADQ_SCU_BB_SetAnalogOutputMuteCommand = new ADQ_SCU_BB_SetAnalogOutputMuteCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel);
            ADQ_SCU_BB_SetAnalogOutputSeDiffCommand = new ADQ_SCU_BB_SetAnalogOutputSeDiffCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel);
            ADQ_SCU_BB_SetAnalogOutputToAnalogInputCommand = new ADQ_SCU_BB_SetAnalogOutputToAnalogInputCommand(mainModel, aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel);
        }
    }
}
