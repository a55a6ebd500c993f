// Stand-in for the ADQ board driver API: the functions and structs the programs call, acting on
// the simulated bench (ALLDAQ_DLL.Simulation.SimBench). Every function returns 0 when it
// succeeds, and a non-zero error code otherwise (driver not open, bad index, bad parameter).
using System;
using System.Runtime.InteropServices;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Devices.Boards
{
    /// <summary>
    /// The ADQ driver functions and their structs.
    /// </summary>
    public static partial class AdqDriver
    {
        public const uint ADQ_EOK = 0;

        /// <summary>Largest number of ranges an AI module info struct carries.</summary>
        public const int ADQ_MAX_RANGES = 16;

        private const int TextLength = 64;
        private const int DescriptionLength = 256;

        public enum ADQInfoId : uint
        {
            ADQ_INFO_SYSTEM_INFO = 0x00010001,
            ADQ_INFO_BOARD_INFO = 0x00020001,
            ADQ_INFO_MODULE_INFO = 0x00030001,
            ADQ_INFO_MODULE_AI_INFO = 0x00060000,
            ADQ_INFO_MODULE_AO_INFO = 0x00060001,
            ADQ_INFO_MODULE_DIO_INFO = 0x00060002,
            ADQ_INFO_MODULE_DI_INFO = 0x00060003,
            ADQ_INFO_MODULE_CNTR_INFO = 0x00060004,
            ADQ_INFO_MODULE_IRQ = 0x00060005,
            ADQ_INFO_MODULE_I2C_INFO = 0x00060006,
            ADQ_INFO_MODULE_PWM_INFO = 0x00060007,
            ADQ_INFO_HW_TRIGGER_INFO = 0x000B0000,
            ADQ_INFO_BOARD_PCI_INFO = 0x000D0000,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ADQBoardInfo
        {
            public uint Type;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = TextLength)]
            public string BoardName;
            public ushort DeviceID;
            public ushort VendorID;
            public uint SerialNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = DescriptionLength)]
            public string BoardDescription;
            public uint DriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = TextLength)]
            public string DriverName;
            /// <summary>Mask of the selectable TTL voltage levels (bit 0: 3.3 V, bit 1: 5 V).</summary>
            public uint TTLVoltageLevel;
            public uint BusType;
            public bool Remote;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = TextLength)]
            public string RemoteIPAddressOrHostName;
            public uint FirmwareVersion;

            public ADQBoardInfo(uint type) : this()
            {
                Type = type;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ADQGeneralModuleInfo
        {
            public uint Type;
            public uint ModuleType;
            public uint ClockType;
            public double ClockBaseFrequencyHz;
            public uint ClockMinimumDivider;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = DescriptionLength)]
            public string ModuleDescription;
            public bool IsIRQSource;
            public uint InternalDataBufferSizeValues;

            public ADQGeneralModuleInfo(uint type) : this()
            {
                Type = type;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQAIRange
        {
            public uint PhysicalUnit;
            public uint DigitalMin;
            public uint DigitalMax;
            public double PhysicalMin;
            public double PhysicalMax;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQAIModuleInfo
        {
            public uint Type;
            public uint Size;
            public uint NumberOfChannels;
            public uint NumberOfRanges;
            public bool SharedDataRate;
            public bool RangeInfoPerChannel;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADQ_MAX_RANGES)]
            public ADQAIRange[] Ranges;

            public ADQAIModuleInfo(uint type) : this()
            {
                Type = type;
                Size = (uint)Marshal.SizeOf(typeof(ADQAIModuleInfo));
                Ranges = new ADQAIRange[ADQ_MAX_RANGES];
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQAIChannel
        {
            public bool AcquireChannel;
            public uint RangeIndex;
        }

        private static SimBench Bench => SimBench.Instance;

        public static uint adqOpen()
        {
            Bench.OpenCount++;
            Bench.LibraryLoaded = true;
            return ADQ_EOK;
        }

        public static uint adqClose()
        {
            if (Bench.OpenCount <= 0) return SimErrors.NotOpen;
            Bench.OpenCount--;
            return ADQ_EOK;
        }

        public static uint adqGetNumberOfBoards(out uint numberOfBoards)
        {
            numberOfBoards = 0;
            if (Bench.OpenCount <= 0) return SimErrors.NotOpen;
            numberOfBoards = (uint)Bench.Boards.Count;
            return ADQ_EOK;
        }

        public static uint adqGetBoardInfo(uint boardIndex, ref ADQBoardInfo boardInfo)
        {
            uint error = Bench.GetBoard(boardIndex, out SimBoard board);
            if (error != ADQ_EOK) return error;
            if (boardInfo.Type != (uint)ADQInfoId.ADQ_INFO_BOARD_INFO) return SimErrors.InvalidInfoType;
            boardInfo.BoardName = board.Name;
            boardInfo.DeviceID = (ushort)board.DeviceId;
            boardInfo.VendorID = SimBench.VendorId;
            boardInfo.SerialNumber = board.SerialNumber;
            boardInfo.BoardDescription = board.Description;
            boardInfo.DriverVersion = SimVersion.Packed;
            boardInfo.DriverName = board.BusType == SimCodes.BusPci ? "adqpcie" : "adqusb";
            boardInfo.TTLVoltageLevel = board.TtlVoltageLevels;
            boardInfo.BusType = board.BusType;
            boardInfo.Remote = false;
            boardInfo.RemoteIPAddressOrHostName = string.Empty;
            boardInfo.FirmwareVersion = board.FirmwareVersion;
            return ADQ_EOK;
        }

        public static uint adqGetNumberOfModules(uint boardIndex, out uint numberOfModules)
        {
            numberOfModules = 0;
            uint error = Bench.GetBoard(boardIndex, out SimBoard board);
            if (error != ADQ_EOK) return error;
            numberOfModules = (uint)board.Modules.Count;
            return ADQ_EOK;
        }

        public static uint adqGetModuleType(uint boardIndex, uint moduleIndex, out uint moduleType)
        {
            moduleType = 0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            moduleType = module.ModuleType;
            return ADQ_EOK;
        }

        /// <summary>
        /// Fills the general module info, and writes the type-specific info into the caller's
        /// buffer (its first field names the info type), when a buffer is given.
        /// </summary>
        public static uint adqGetModuleInfo(uint boardIndex, uint moduleIndex, ref ADQGeneralModuleInfo generalInfo,
                                            uint size, IntPtr moduleInfo, out uint returnedSize)
        {
            returnedSize = 0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            if (generalInfo.Type != (uint)ADQInfoId.ADQ_INFO_MODULE_INFO) return SimErrors.InvalidInfoType;
            generalInfo.ModuleType = module.ModuleType;
            generalInfo.ClockType = module.ClockType;
            generalInfo.ClockBaseFrequencyHz = module.ClockBaseFrequencyHz;
            generalInfo.ClockMinimumDivider = module.ClockMinimumDivider;
            generalInfo.ModuleDescription = module.Description;
            generalInfo.IsIRQSource = module.IsIrqSource;
            generalInfo.InternalDataBufferSizeValues = module.InternalDataBufferSizeValues;
            if (moduleInfo == IntPtr.Zero) return ADQ_EOK;

            uint infoType = (uint)Marshal.ReadInt32(moduleInfo);
            object info = CreateModuleInfo(module, infoType);
            if (info == null) return SimErrors.InvalidInfoType;
            uint infoSize = (uint)Marshal.SizeOf(info);
            if (size < infoSize) return SimErrors.InvalidParameter;
            Marshal.StructureToPtr(info, moduleInfo, false);
            returnedSize = infoSize;
            return ADQ_EOK;
        }

        private static object CreateModuleInfo(SimModule module, uint infoType)
        {
            if (module is SimAiModule ai && infoType == (uint)ADQInfoId.ADQ_INFO_MODULE_AI_INFO)
            {
                ADQAIModuleInfo info = new ADQAIModuleInfo(infoType)
                {
                    NumberOfChannels = ai.NumberOfChannels,
                    NumberOfRanges = (uint)ai.Ranges.Length,
                    SharedDataRate = ai.SharedDataRate,
                    RangeInfoPerChannel = ai.RangeInfoPerChannel,
                };
                for (int i = 0; i < ai.Ranges.Length; i++)
                {
                    SimRange range = ai.Ranges[i];
                    info.Ranges[i] = new ADQAIRange
                    {
                        PhysicalUnit = range.PhysicalUnit,
                        DigitalMin = range.DigitalMin,
                        DigitalMax = range.DigitalMax,
                        PhysicalMin = range.PhysicalMin,
                        PhysicalMax = range.PhysicalMax,
                    };
                }
                return info;
            }
            return CreateOtherModuleInfo(module, infoType);
        }

        /// <summary>
        /// Sets which channels are acquired with which range, and the sample frequency; gives the
        /// actual frequency the clock divider reaches.
        /// </summary>
        public static uint adqAISetChannelListAndFrequency(uint boardIndex, uint moduleIndex, ADQAIChannel[] channelList,
                                                           uint numberOfChannels, double desiredFrequency, out double actualFrequency)
        {
            actualFrequency = 0.0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimAiModule module);
            if (error != ADQ_EOK) return error;
            if (channelList == null || channelList.Length != numberOfChannels) return SimErrors.InvalidParameter;
            bool[] acquire = new bool[numberOfChannels];
            uint[] ranges = new uint[numberOfChannels];
            for (int i = 0; i < numberOfChannels; i++)
            {
                acquire[i] = channelList[i].AcquireChannel;
                ranges[i] = channelList[i].RangeIndex;
            }
            return module.SetChannelListAndFrequency(acquire, ranges, desiredFrequency, out actualFrequency);
        }

        /// <summary>
        /// Reads frames into the buffer: one value per acquired channel, in ascending channel order.
        /// </summary>
        public static uint adqAIReadBuffer(uint boardIndex, uint moduleIndex, uint frameLength, uint numberOfFrames,
                                           uint[] frames, out uint numberOfFramesRead)
        {
            numberOfFramesRead = 0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimAiModule module);
            if (error != ADQ_EOK) return error;
            return module.ReadFrames(frameLength, numberOfFrames, frames, out numberOfFramesRead);
        }

        public static uint adqStop(uint boardIndex, uint moduleIndex)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            module.Stop();
            return ADQ_EOK;
        }

        public static uint adqResetModule(uint boardIndex, uint moduleIndex)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            module.Reset();
            return ADQ_EOK;
        }
    }
}
