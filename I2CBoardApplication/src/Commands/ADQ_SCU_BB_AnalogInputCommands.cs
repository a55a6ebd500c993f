/*
 * A pair of commands for the board's analog inputs. The get command reads the coupling, input
 * gain, attenuation, gain and filter of all inputs in one call and stores them in the input model.
 * The set command writes one setting for the channel or group in a channel model, then reuses the
 * same static Read so the model matches the board again. Both run only while the main model is
 * Ready, and exceptions become info messages.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads the settings of the 32 analog inputs into the input model, which passes them on to
    /// every channel and group view model.
    /// </summary>
    public class ADQ_SCU_BB_GetAnalogInputsCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_BB aDQ_SCU_BB;
        private readonly ADQ_SCU_BB_AIModel aDQ_SCU_BB_AIModel;

        public ADQ_SCU_BB_GetAnalogInputsCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AIModel aDQ_SCU_BB_AIModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
            this.aDQ_SCU_BB_AIModel = aDQ_SCU_BB_AIModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Read is static so the set command can share it for its read-back.
                Read(aDQ_SCU_BB, aDQ_SCU_BB_AIModel);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

        /// <summary>
        /// All five settings are read before any is assigned, so a failed read leaves the model
        /// unchanged.
        /// </summary>
        internal static void Read(ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AIModel aDQ_SCU_BB_AIModel)
        {
            aDQ_SCU_BB.GetAnalogInputs(out ADQ_SCU_BB.Coupling[] couplings, out ADQ_SCU_BB.AIGain[] aIGains,
                out ADQ_SCU_BB.Attenuation[] attenuations, out ADQ_SCU_BB.Gain[] gains, out ADQ_SCU_BB.Filter[] filters);
            // Each array replaces the model's previous one as a whole.
            aDQ_SCU_BB_AIModel.Couplings = couplings;
            aDQ_SCU_BB_AIModel.AIGains = aIGains;
            aDQ_SCU_BB_AIModel.Attenuations = attenuations;
            aDQ_SCU_BB_AIModel.Gains = gains;
            aDQ_SCU_BB_AIModel.Filters = filters;
        }
    }

    /// <summary>
    /// Writes one setting chosen in a channel model to its channel or group of analog inputs, then
    /// reads all inputs back so every channel and group shows the result. A setting whose channels
    /// disagree (nothing chosen) is not written.
    /// </summary>
    public class ADQ_SCU_BB_SetAnalogInputCommand : Command
    {
        /// <summary>The setting a command writes.</summary>
        public enum Setting { Coupling, AIGain, Attenuation, Gain, Filter }

        private readonly MainModel mainModel;
        private readonly ADQ_SCU_BB aDQ_SCU_BB;
        private readonly ADQ_SCU_BB_AIModel aDQ_SCU_BB_AIModel;
        private readonly ADQ_SCU_BB_AIChannelModel aDQ_SCU_BB_AIChannelModel;
        /// <summary>
        /// Fixed at construction, so each setting of each channel model needs its own command
        /// instance.
        /// </summary>
        private readonly Setting setting;

        public ADQ_SCU_BB_SetAnalogInputCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AIModel aDQ_SCU_BB_AIModel,
            ADQ_SCU_BB_AIChannelModel aDQ_SCU_BB_AIChannelModel, Setting setting)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
            this.aDQ_SCU_BB_AIModel = aDQ_SCU_BB_AIModel;
            this.aDQ_SCU_BB_AIChannelModel = aDQ_SCU_BB_AIChannelModel;
            this.setting = setting;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            var channelModel = aDQ_SCU_BB_AIChannelModel;
            try
            {
                switch (setting)
                {
                    // Each case applies only when its model shows a choice. If neither AC nor DC
                    // is set, control reaches default and nothing is written. When both are set,
                    // AC wins.
                    case Setting.Coupling when channelModel.CouplingAC || channelModel.CouplingDC:
                        aDQ_SCU_BB.SetCoupling(channelModel.AIChannel, channelModel.CouplingAC ? ADQ_SCU_BB.Coupling.AC : ADQ_SCU_BB.Coupling.DC);
                        break;
                    // Low wins when both flags are set, and with neither set nothing is written.
                    case Setting.AIGain when channelModel.AIGainLow || channelModel.AIGainHigh:
                        aDQ_SCU_BB.SetAIGain(channelModel.AIChannel, channelModel.AIGainLow ? ADQ_SCU_BB.AIGain.Low : ADQ_SCU_BB.AIGain.High);
                        break;
                    case Setting.Attenuation when channelModel.AttenuationLow || channelModel.AttenuationHigh:
                        aDQ_SCU_BB.SetAttenuation(channelModel.AIChannel, channelModel.AttenuationLow ? ADQ_SCU_BB.Attenuation.Low : ADQ_SCU_BB.Attenuation.High);
                        break;
                    // A null selection means no common value, so nothing is written.
                    case Setting.Gain when channelModel.SelectedGain != null:
                        // The chosen entry's EnumValue is cast directly to the board's enum, so
                        // the list entries must carry the board's values.
                        aDQ_SCU_BB.SetGain(channelModel.AIChannel, (ADQ_SCU_BB.Gain)channelModel.SelectedGain.EnumValue);
                        break;
                    case Setting.Filter when channelModel.SelectedFilter != null:
                        aDQ_SCU_BB.SetFilter(channelModel.AIChannel, (ADQ_SCU_BB.Filter)channelModel.SelectedFilter.EnumValue);
                        break;
                    default:
                        // Returning here also skips the read-back, so the models stay exactly as
                        // they were.
                        return;
                }
                // The read-back runs only after a successful write. If the read-back fails, the
                // board keeps the new setting while the model keeps its old values, and the
                // message is logged.
                ADQ_SCU_BB_GetAnalogInputsCommand.Read(aDQ_SCU_BB, aDQ_SCU_BB_AIModel);
            }
            catch (Exception ex)
            {
                // Errors from both the write and the read-back end up here.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
