// Stand-in for the vendor library's module classes, on the simulated bench (see
// Simulation/Bench.cs). An AIModule measures through the simulated driver's functions.
using System;
using System.Runtime.InteropServices;
using ALLDAQ_DLL.Devices.Boards;

namespace ALLDAQ_DLL.Cards.Modules
{
    /// <summary>
    /// A module of an ADQ board.
    /// </summary>
    public class Module
    {
        public Module(uint boardIndex, uint moduleIndex, string name)
        {
            BoardIndex = boardIndex;
            ModuleIndex = moduleIndex;
            Name = name;
        }

        public uint BoardIndex { get; }
        public uint ModuleIndex { get; }
        public string Name { get; }

        public override string ToString() => Name;
    }

    /// <summary>
    /// An I2C module, behind which I2C cards are found.
    /// </summary>
    public class I2CModule : Module
    {
        public I2CModule(uint boardIndex, uint moduleIndex, string name) : base(boardIndex, moduleIndex, name)
        {
        }
    }

    /// <summary>
    /// An analog input module.
    /// </summary>
    public class AIModule : Module
    {
        public AIModule(uint boardIndex, uint moduleIndex, string name) : base(boardIndex, moduleIndex, name)
        {
        }

        /// <summary>
        /// Reads frames of one channel in its first range and gives their average physical value.
        /// Throws an exception when the driver reports an error.
        /// </summary>
        public double ReadAverage(uint channel, double sampleRate, uint numberOfFrames)
        {
            Check(AdqDriver.adqOpen());
            try
            {
                AdqDriver.ADQGeneralModuleInfo generalInfo = new AdqDriver.ADQGeneralModuleInfo((uint)AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
                AdqDriver.ADQAIModuleInfo aiInfo = new AdqDriver.ADQAIModuleInfo((uint)AdqDriver.ADQInfoId.ADQ_INFO_MODULE_AI_INFO);
                IntPtr buffer = Marshal.AllocHGlobal((int)aiInfo.Size);
                try
                {
                    Marshal.StructureToPtr(aiInfo, buffer, false);
                    Check(AdqDriver.adqGetModuleInfo(BoardIndex, ModuleIndex, ref generalInfo, aiInfo.Size, buffer, out _));
                    aiInfo = (AdqDriver.ADQAIModuleInfo)Marshal.PtrToStructure(buffer, typeof(AdqDriver.ADQAIModuleInfo));
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }

                AdqDriver.ADQAIChannel[] channels = new AdqDriver.ADQAIChannel[aiInfo.NumberOfChannels];
                channels[channel].AcquireChannel = true;
                Check(AdqDriver.adqAISetChannelListAndFrequency(BoardIndex, ModuleIndex, channels, (uint)channels.Length, sampleRate, out _));
                uint[] frames = new uint[numberOfFrames];
                Check(AdqDriver.adqAIReadBuffer(BoardIndex, ModuleIndex, 1, numberOfFrames, frames, out uint framesRead));

                AdqDriver.ADQAIRange range = aiInfo.Ranges[0];
                double resolution = (range.PhysicalMax - range.PhysicalMin) / (range.DigitalMax - range.DigitalMin);
                double sum = 0.0;
                for (int i = 0; i < framesRead; i++)
                {
                    sum += range.PhysicalMin + (frames[i] - (double)range.DigitalMin) * resolution;
                }
                return sum / framesRead;
            }
            finally
            {
                AdqDriver.adqClose();
            }
        }

        private void Check(uint error)
        {
            if (error != AdqDriver.ADQ_EOK)
            {
                throw new Exception($"{Name}: driver error 0x{error:X}");
            }
        }
    }
}
