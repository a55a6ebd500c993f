/*
 * Wraps a set of the board's analog inputs in a channel model with five setter commands. Every
 * command is the same command type, built with the same card, input model and channel model. They
 * differ only in which Setting they write, so adding a setting means one more property and one
 * more line here. The single-index constructor forwards to the list form with a one-element list,
 * so one input is treated as a group of size one.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Collections.Generic;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for one analog input, a group of eight or all of them; each setter command writes
    /// one setting of the channel model to these inputs.
    /// </summary>
    public class ADQ_SCU_BB_AIChannelViewModel
    {
        public ADQ_SCU_BB_AIChannelModel ADQ_SCU_BB_AIChannelModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_BB_SetCouplingCommand { get; }
        public ICommand ADQ_SCU_BB_SetAIGainCommand { get; }
        public ICommand ADQ_SCU_BB_SetAttenuationCommand { get; }
        public ICommand ADQ_SCU_BB_SetGainCommand { get; }
        public ICommand ADQ_SCU_BB_SetFilterCommand { get; }
        #endregion

        /// <summary>
        /// The indexes are the positions of the covered inputs in the input model's arrays.
        /// </summary>
        public ADQ_SCU_BB_AIChannelViewModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB.AIChannel aIChannel, ADQ_SCU_BB_AIModel aDQ_SCU_BB_AIModel, List<int> indexes)
        {
            // The channel model gets the shared input model and the index list. Every command
            // below gets this same channel model instance, so the values the view edits there are
            // the ones each command writes.
            ADQ_SCU_BB_AIChannelModel = new ADQ_SCU_BB_AIChannelModel(aDQ_SCU_BB_AIModel, aIChannel, indexes);
            ADQ_SCU_BB_SetCouplingCommand = new ADQ_SCU_BB_SetAnalogInputCommand(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AIModel, ADQ_SCU_BB_AIChannelModel, ADQ_SCU_BB_SetAnalogInputCommand.Setting.Coupling);
            ADQ_SCU_BB_SetAIGainCommand = new ADQ_SCU_BB_SetAnalogInputCommand(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AIModel, ADQ_SCU_BB_AIChannelModel, ADQ_SCU_BB_SetAnalogInputCommand.Setting.AIGain);
            ADQ_SCU_BB_SetAttenuationCommand = new ADQ_SCU_BB_SetAnalogInputCommand(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AIModel, ADQ_SCU_BB_AIChannelModel, ADQ_SCU_BB_SetAnalogInputCommand.Setting.Attenuation);
            ADQ_SCU_BB_SetGainCommand = new ADQ_SCU_BB_SetAnalogInputCommand(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AIModel, ADQ_SCU_BB_AIChannelModel, ADQ_SCU_BB_SetAnalogInputCommand.Setting.Gain);
            ADQ_SCU_BB_SetFilterCommand = new ADQ_SCU_BB_SetAnalogInputCommand(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AIModel, ADQ_SCU_BB_AIChannelModel, ADQ_SCU_BB_SetAnalogInputCommand.Setting.Filter);
        }

        /// <summary>
        /// For example, index 3 becomes the list { 3 } and is handled exactly like a group.
        /// </summary>
        public ADQ_SCU_BB_AIChannelViewModel(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB.AIChannel aIChannel, ADQ_SCU_BB_AIModel aDQ_SCU_BB_AIModel, int index)
            : this(mainModel, aDQ_SCU_BB, aIChannel, aDQ_SCU_BB_AIModel, new List<int> { index })
        {
        }
    }
}
