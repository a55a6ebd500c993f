/*
 * Wraps each analog output setting of an ADQ_SCU_BB card (enable, gain, mute, single-ended or
 * differential mode, and routing to the analog input) in a pair of UI commands. The Get commands
 * ask the card for the setting of every channel in one call and assign the returned array to one
 * property of the shared output model. The Set commands send the current setting of a single
 * channel model to the card. Both bases allow execution only while the main model is Ready and
 * turn any exception into a line of the info log, so a subclass supplies just the one card call in
 * Read or Write.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Base of the commands that read one analog output setting of all eight channels into the
    /// output model; a failed read is logged and the model keeps its values.
    /// </summary>
    public abstract class ADQ_SCU_BB_GetAnalogOutputCommand : Command
    {
        /// <summary>
        /// The main model serves both as the source of the Ready check and as the sink of error
        /// messages.
        /// </summary>
        protected readonly MainModel mainModel;
        protected readonly ADQ_SCU_BB aDQ_SCU_BB;
        /// <summary>
        /// Shared by every Get command of the board, so each read replaces only its own array and
        /// leaves the other settings as they were.
        /// </summary>
        protected readonly ADQ_SCU_BB_AOModel aDQ_SCU_BB_AOModel;

        protected ADQ_SCU_BB_GetAnalogOutputCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOModel aDQ_SCU_BB_AOModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
            this.aDQ_SCU_BB_AOModel = aDQ_SCU_BB_AOModel;
        }

        public override bool CanExecute(object parameter)
        {
            // Returns false in any state of the main model other than Ready.
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                Read();
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller gets a normal return whether or not
                // the read succeeded.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

        /// <summary>
        /// Each subclass implements this as one card Get call whose out array is stored in one
        /// property of the output model.
        /// </summary>
        protected abstract void Read();
    }

    /// <summary>
    /// Base of the commands that write one analog output setting of a channel model to its channel,
    /// or to all channels for CAll; a failed write is logged.
    /// </summary>
    public abstract class ADQ_SCU_BB_SetAnalogOutputCommand : Command
    {
        protected readonly MainModel mainModel;
        protected readonly ADQ_SCU_BB aDQ_SCU_BB;
        /// <summary>
        /// Holds both the target channel and the value to write; both are read when Write runs, not
        /// at construction, so the latest edits in the view are what gets sent.
        /// </summary>
        protected readonly ADQ_SCU_BB_AOChannelModel aDQ_SCU_BB_AOChannelModel;

        protected ADQ_SCU_BB_SetAnalogOutputCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel aDQ_SCU_BB_AOChannelModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB = aDQ_SCU_BB;
            this.aDQ_SCU_BB_AOChannelModel = aDQ_SCU_BB_AOChannelModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                Write();
            }
            catch (Exception ex)
            {
                // Swallowed after logging, as in the Get base, so the channel model still shows
                // the value that did not reach the card.
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

        /// <summary>
        /// Each subclass implements this as one card Set call that passes AOChannel and one setting
        /// of the channel model.
        /// </summary>
        protected abstract void Write();
    }

    public class ADQ_SCU_BB_GetAnalogOutputEnableCommand : ADQ_SCU_BB_GetAnalogOutputCommand
    {
        public ADQ_SCU_BB_GetAnalogOutputEnableCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOModel aDQ_SCU_BB_AOModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOModel) { }

        protected override void Read()
        {
            // The array filled by the card is handed to the model's Enables property as it is.
            aDQ_SCU_BB.GetAnalogOutputEnable(out ADQ_SCU_BB.Enable[] enables);
            aDQ_SCU_BB_AOModel.Enables = enables;
        }
    }

    public class ADQ_SCU_BB_GetAnalogOutputGainCommand : ADQ_SCU_BB_GetAnalogOutputCommand
    {
        public ADQ_SCU_BB_GetAnalogOutputGainCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOModel aDQ_SCU_BB_AOModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOModel) { }

        protected override void Read()
        {
            aDQ_SCU_BB.GetAnalogOutputGain(out ADQ_SCU_BB.AOGain[] gains);
            aDQ_SCU_BB_AOModel.AOGains = gains;
        }
    }

    public class ADQ_SCU_BB_GetAnalogOutputMuteCommand : ADQ_SCU_BB_GetAnalogOutputCommand
    {
        public ADQ_SCU_BB_GetAnalogOutputMuteCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOModel aDQ_SCU_BB_AOModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOModel) { }

        protected override void Read()
        {
            aDQ_SCU_BB.GetAnalogOutputMute(out ADQ_SCU_BB.Mute[] mutes);
            aDQ_SCU_BB_AOModel.Mutes = mutes;
        }
    }

    public class ADQ_SCU_BB_GetAnalogOutputSeDiffCommand : ADQ_SCU_BB_GetAnalogOutputCommand
    {
        public ADQ_SCU_BB_GetAnalogOutputSeDiffCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOModel aDQ_SCU_BB_AOModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOModel) { }

        protected override void Read()
        {
            aDQ_SCU_BB.GetAnalogOutputSeDiff(out ADQ_SCU_BB.SeDiff[] seDiffs);
            aDQ_SCU_BB_AOModel.SeDiffs = seDiffs;
        }
    }

    public class ADQ_SCU_BB_GetAnalogOutputToAnalogInputCommand : ADQ_SCU_BB_GetAnalogOutputCommand
    {
        public ADQ_SCU_BB_GetAnalogOutputToAnalogInputCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOModel aDQ_SCU_BB_AOModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOModel) { }

        protected override void Read()
        {
            // Routing to the analog input is reported as one relay value per channel, so this read
            // uses GlobalEnums.RelayValue instead of a type of the card class.
            aDQ_SCU_BB.GetAnalogOutputToAnalogInput(out GlobalEnums.RelayValue[] relays);
            aDQ_SCU_BB_AOModel.AOToAI = relays;
        }
    }

    public class ADQ_SCU_BB_SetAnalogOutputEnableCommand : ADQ_SCU_BB_SetAnalogOutputCommand
    {
        public ADQ_SCU_BB_SetAnalogOutputEnableCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel aDQ_SCU_BB_AOChannelModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOChannelModel) { }

        protected override void Write() => aDQ_SCU_BB.SetAnalogOutputEnable(aDQ_SCU_BB_AOChannelModel.AOChannel, aDQ_SCU_BB_AOChannelModel.Enable);
    }

    public class ADQ_SCU_BB_SetAnalogOutputGainCommand : ADQ_SCU_BB_SetAnalogOutputCommand
    {
        public ADQ_SCU_BB_SetAnalogOutputGainCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel aDQ_SCU_BB_AOChannelModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOChannelModel) { }

        protected override void Write() => aDQ_SCU_BB.SetAnalogOutputGain(aDQ_SCU_BB_AOChannelModel.AOChannel, aDQ_SCU_BB_AOChannelModel.AOGain);
    }

    public class ADQ_SCU_BB_SetAnalogOutputMuteCommand : ADQ_SCU_BB_SetAnalogOutputCommand
    {
        public ADQ_SCU_BB_SetAnalogOutputMuteCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel aDQ_SCU_BB_AOChannelModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOChannelModel) { }

        protected override void Write() => aDQ_SCU_BB.SetAnalogOutputMute(aDQ_SCU_BB_AOChannelModel.AOChannel, aDQ_SCU_BB_AOChannelModel.Mute);
    }

    public class ADQ_SCU_BB_SetAnalogOutputSeDiffCommand : ADQ_SCU_BB_SetAnalogOutputCommand
    {
        public ADQ_SCU_BB_SetAnalogOutputSeDiffCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel aDQ_SCU_BB_AOChannelModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOChannelModel) { }

        protected override void Write() => aDQ_SCU_BB.SetAnalogOutputSeDiff(aDQ_SCU_BB_AOChannelModel.AOChannel, aDQ_SCU_BB_AOChannelModel.SeDiff);
    }

    public class ADQ_SCU_BB_SetAnalogOutputToAnalogInputCommand : ADQ_SCU_BB_SetAnalogOutputCommand
    {
        public ADQ_SCU_BB_SetAnalogOutputToAnalogInputCommand(MainModel mainModel, ADQ_SCU_BB aDQ_SCU_BB, ADQ_SCU_BB_AOChannelModel aDQ_SCU_BB_AOChannelModel)
            : base(mainModel, aDQ_SCU_BB, aDQ_SCU_BB_AOChannelModel) { }

        /// <summary>
        /// The Set subclasses differ only in which channel model property they pass to which card
        /// method.
        /// </summary>
        protected override void Write() => aDQ_SCU_BB.SetAnalogOutputToAnalogInput(aDQ_SCU_BB_AOChannelModel.AOChannel, aDQ_SCU_BB_AOChannelModel.AOToAI);
    }
}
