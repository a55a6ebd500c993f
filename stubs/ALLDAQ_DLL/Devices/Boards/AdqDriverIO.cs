// Stand-in for the ADQ board driver API (continued from AdqDriver.cs): single values, continuous
// analog input and the selection of an analog module's adjustment set, on the simulated bench.
using System;
using System.Collections.Concurrent;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Devices.Boards
{
    public static partial class AdqDriver
    {
        /// <summary>
        /// Called after each block a continuous read gives, with the context given at its start.
        /// </summary>
        public delegate void ADQNotifyCallback(uint boardIndex, uint moduleIndex, IntPtr context);

        /// <summary>The callback of each module's continuous acquisition (null: none).</summary>
        private static readonly ConcurrentDictionary<SimAiModule, Action> Callbacks = new ConcurrentDictionary<SimAiModule, Action>();

        private static uint GetAdjustments(uint boardIndex, uint moduleIndex, out SimAdjustmentStorage adjustments)
        {
            adjustments = null;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            adjustments = module.Adjustments;
            return adjustments == null ? SimErrors.WrongModuleType : ADQ_EOK;
        }

        /// <summary>
        /// The adjustment set an analog module uses: factory (0x70000) or user 1..4 (0x70001..).
        /// </summary>
        public static uint adqAnalogGetSelectedCalibration(uint boardIndex, uint moduleIndex, out uint calibrationId)
        {
            calibrationId = 0;
            uint error = GetAdjustments(boardIndex, moduleIndex, out SimAdjustmentStorage adjustments);
            if (error != ADQ_EOK) return error;
            calibrationId = adjustments.SelectedId;
            return ADQ_EOK;
        }

        public static uint adqAnalogGetNumberOfUserCalibrations(uint boardIndex, uint moduleIndex, out uint numberOfUserCalibrations)
        {
            numberOfUserCalibrations = 0;
            uint error = GetAdjustments(boardIndex, moduleIndex, out SimAdjustmentStorage _);
            if (error != ADQ_EOK) return error;
            numberOfUserCalibrations = SimAdjustmentStorage.NumberOfUserSets;
            return ADQ_EOK;
        }

        public static uint adqAnalogSelectCalibration(uint boardIndex, uint moduleIndex, uint calibrationId)
        {
            uint error = GetAdjustments(boardIndex, moduleIndex, out SimAdjustmentStorage adjustments);
            if (error != ADQ_EOK) return error;
            return adjustments.Select(calibrationId);
        }

        /// <summary>
        /// Selects the channel and range an analog input module reads single values from.
        /// </summary>
        public static uint adqAISetChannelAndRange(uint boardIndex, uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimAiModule module);
            if (error != ADQ_EOK) return error;
            return module.SetSingleChannel(channelIndex, rangeIndex);
        }

        /// <summary>
        /// Reads one frame of the channel list (acquired channels in ascending order) at once.
        /// </summary>
        public static uint adqAIReadSingle(uint boardIndex, uint moduleIndex, uint frameLength, uint[] frame)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimAiModule module);
            if (error != ADQ_EOK) return error;
            return module.ReadSingleFrame(frameLength, frame);
        }

        /// <summary>
        /// Reads one value: an analog input's single-value channel, a digital port's lines (what
        /// was written, for an output).
        /// </summary>
        public static uint adqReadSingle(uint boardIndex, uint moduleIndex, out uint value)
        {
            value = 0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            switch (module)
            {
                case SimAiModule ai:
                    return ai.ReadSingle(out value);
                case SimDigitalModule digital:
                    return digital.Read(out value);
                default:
                    return SimErrors.WrongModuleType;
            }
        }

        /// <summary>
        /// Writes one value: a digital value to an analog output, or a digital output port's lines.
        /// </summary>
        public static uint adqWriteSingle(uint boardIndex, uint moduleIndex, uint value)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            switch (module)
            {
                case SimAoModule ao:
                    return ao.WriteSingle(value);
                case SimDigitalModule digital:
                    return digital.Write(value);
                default:
                    return SimErrors.WrongModuleType;
            }
        }

        /// <summary>
        /// Starts a continuous acquisition of the channel list set before; it ends after
        /// stopAfterFrames frames (0: when stopped). The callback, when given, is called after
        /// each block read.
        /// </summary>
        public static uint adqAIReadContinuousStart(uint boardIndex, uint moduleIndex, uint notifyAfterFrames, uint stopAfterFrames,
                                                    ADQNotifyCallback callback, IntPtr context)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimAiModule module);
            if (error != ADQ_EOK) return error;
            error = module.StartContinuous(notifyAfterFrames, stopAfterFrames);
            if (error == ADQ_EOK)
            {
                Callbacks[module] = callback == null ? null : new Action(() => callback(boardIndex, moduleIndex, context));
            }
            return error;
        }

        /// <summary>
        /// Reads the next block of a continuous acquisition: numberOfFrames frames of the acquired
        /// channels in ascending channel order, or the rest up to the end. With wait, it blocks
        /// until the block is sampled; the block that reaches the end returns 0 as well, and a
        /// read after the end or after adqStop returns an error.
        /// </summary>
        public static uint adqAIReadContinuous(uint boardIndex, uint moduleIndex, uint frameLength, uint numberOfFrames,
                                               uint[] frames, bool wait, out uint numberOfFramesRead)
        {
            numberOfFramesRead = 0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimAiModule module);
            if (error != ADQ_EOK) return error;
            error = module.ReadContinuous(frameLength, numberOfFrames, frames, wait, out numberOfFramesRead);
            if (error == ADQ_EOK && numberOfFramesRead > 0 && Callbacks.TryGetValue(module, out Action notify))
            {
                notify?.Invoke();
            }
            return error;
        }
    }
}
