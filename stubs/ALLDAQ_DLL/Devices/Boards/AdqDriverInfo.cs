// Stand-in for the ADQ board driver API (continued from AdqDriver.cs): the system, board and
// module information functions and their structs, for every module type of the simulated bench.
using System;
using System.Runtime.InteropServices;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Devices.Boards
{
    public static partial class AdqDriver
    {
        /// <summary>Largest number of input filters a DI module info struct carries.</summary>
        public const int ADQ_MAX_FILTERS = 16;

        /// <summary>
        /// Status codes of the driver functions.
        /// </summary>
        public static class AdqStatus
        {
            public const uint ADQ_STATUS_OK = ADQ_EOK;
        }

        /// <summary>
        /// Module type codes.
        /// </summary>
        public enum ADQModuleID : uint
        {
            DI = SimCodes.ModuleDI,
            DO = SimCodes.ModuleDO,
            DIO = SimCodes.ModuleDIO,
            CNTR = SimCodes.ModuleCNTR,
            IRQ = SimCodes.ModuleIRQ,
            AI = SimCodes.ModuleAI,
            AO = SimCodes.ModuleAO,
            I2C = SimCodes.ModuleI2C,
            PWM = SimCodes.ModulePWM,
            FIN = SimCodes.ModuleFIN,
            I2SO = SimCodes.ModuleI2SO,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQSystemInfo
        {
            public uint Type;
            public uint DLLVersion;
            public uint NumberOfBoards;

            public ADQSystemInfo(uint type) : this()
            {
                Type = type;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQBoardPCIInfo
        {
            public uint Type;
            public uint BusNumber;
            public uint DeviceNumber;
            public uint FunctionNumber;

            public ADQBoardPCIInfo(uint type) : this()
            {
                Type = type;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQHWTriggerInfo
        {
            public uint Type;
            public uint HWTriggerStartSource;
            public uint HWTriggerStopSource;
            public bool SupportsChannelListPerTrigger;

            public ADQHWTriggerInfo(uint type) : this()
            {
                Type = type;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ADQIRQInfo
        {
            public uint Type;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = TextLength)]
            public string IRQDescription;
            public bool SupportsBitChange;
            public bool SupportsBitPatternCompare;
            public uint SupportsExternal;
            public uint SupportsPortStatusError;
            public uint SupportsFaultRecovery;

            public ADQIRQInfo(uint type) : this()
            {
                Type = type;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQAORange
        {
            public uint PhysicalUnit;
            public uint DigitalMin;
            public uint DigitalMax;
            public double PhysicalMin;
            public double PhysicalMax;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQAOModuleInfo
        {
            public uint Type;
            public uint Size;
            public uint NumberOfRanges;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADQ_MAX_RANGES)]
            public ADQAORange[] Ranges;

            public ADQAOModuleInfo(uint type) : this()
            {
                Type = type;
                Size = (uint)Marshal.SizeOf(typeof(ADQAOModuleInfo));
                Ranges = new ADQAORange[ADQ_MAX_RANGES];
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQDIOModuleInfo
        {
            public uint Type;
            public uint Size;
            public uint PortWidthBits;
            public bool IsTTL;
            public bool IsOptoIsolated;

            public ADQDIOModuleInfo(uint type) : this()
            {
                Type = type;
                Size = (uint)Marshal.SizeOf(typeof(ADQDIOModuleInfo));
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQDIModuleInfo
        {
            public uint Type;
            public uint Size;
            public uint PortWidthBits;
            public bool IsTTL;
            public bool IsOptoIsolated;
            public uint NumberOfFilters;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ADQ_MAX_FILTERS)]
            public ulong[] FilterTimePicoseconds;

            public ADQDIModuleInfo(uint type) : this()
            {
                Type = type;
                Size = (uint)Marshal.SizeOf(typeof(ADQDIModuleInfo));
                FilterTimePicoseconds = new ulong[ADQ_MAX_FILTERS];
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQCNTRModuleInfo
        {
            public uint Type;
            public uint Size;
            public uint CounterType;
            public uint WidthBits;
            /// <summary>Mask of the selectable clock sources.</summary>
            public uint ClockSources;

            public ADQCNTRModuleInfo(uint type) : this()
            {
                Type = type;
                Size = (uint)Marshal.SizeOf(typeof(ADQCNTRModuleInfo));
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQI2CModuleInfo
        {
            public uint Type;
            public uint Size;
            public uint SpeedBitsPerSecond;
            public bool Supports7BitAddresses;
            public bool Supports10BitAddresses;

            public ADQI2CModuleInfo(uint type) : this()
            {
                Type = type;
                Size = (uint)Marshal.SizeOf(typeof(ADQI2CModuleInfo));
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ADQPWMModuleInfo
        {
            public uint Type;
            public uint Size;
            public double BaseFrequencyHz;
            public uint MinimumDivider;

            public ADQPWMModuleInfo(uint type) : this()
            {
                Type = type;
                Size = (uint)Marshal.SizeOf(typeof(ADQPWMModuleInfo));
            }
        }

        /// <summary>
        /// The number of open calls not yet closed, by all programs; it needs no open driver.
        /// </summary>
        public static uint adqGetNumberOfUsers(out uint numberOfUsers)
        {
            numberOfUsers = (uint)Math.Max(0, Bench.OpenCount);
            return ADQ_EOK;
        }

        public static uint adqGetSystemInfo(ref ADQSystemInfo systemInfo)
        {
            if (Bench.OpenCount <= 0) return SimErrors.NotOpen;
            if (systemInfo.Type != (uint)ADQInfoId.ADQ_INFO_SYSTEM_INFO) return SimErrors.InvalidInfoType;
            systemInfo.DLLVersion = SimVersion.Packed;
            systemInfo.NumberOfBoards = (uint)Bench.Boards.Count;
            return ADQ_EOK;
        }

        /// <summary>
        /// The PCI location of a board on the PCI bus.
        /// </summary>
        public static uint adqGetBoardPCIInfo(uint boardIndex, ref ADQBoardPCIInfo pciInfo)
        {
            uint error = Bench.GetBoard(boardIndex, out SimBoard board);
            if (error != ADQ_EOK) return error;
            if (pciInfo.Type != (uint)ADQInfoId.ADQ_INFO_BOARD_PCI_INFO) return SimErrors.InvalidInfoType;
            if (board.BusType != SimCodes.BusPci) return SimErrors.NotSupported;
            pciInfo.BusNumber = board.PciBusNumber;
            pciInfo.DeviceNumber = board.PciDeviceNumber;
            pciInfo.FunctionNumber = board.PciFunctionNumber;
            return ADQ_EOK;
        }

        public static uint adqGetBoardTTLVoltage(uint boardIndex, out uint voltageLevel)
        {
            voltageLevel = 0;
            uint error = Bench.GetBoard(boardIndex, out SimBoard board);
            if (error != ADQ_EOK) return error;
            if (board.TtlVoltageLevels == 0) return SimErrors.NotSupported;
            voltageLevel = board.TtlVoltageLevel;
            return ADQ_EOK;
        }

        /// <summary>
        /// Selects one of the board's TTL voltage levels (1: 3.3 V, 2: 5 V).
        /// </summary>
        public static uint adqSetBoardTTLVoltage(uint boardIndex, uint voltageLevel)
        {
            uint error = Bench.GetBoard(boardIndex, out SimBoard board);
            if (error != ADQ_EOK) return error;
            if (board.TtlVoltageLevels == 0) return SimErrors.NotSupported;
            if ((voltageLevel != SimCodes.Ttl3V3 && voltageLevel != SimCodes.Ttl5V) || (board.TtlVoltageLevels & voltageLevel) == 0)
            {
                return SimErrors.InvalidParameter;
            }
            board.TtlVoltageLevel = voltageLevel;
            return ADQ_EOK;
        }

        /// <summary>
        /// Resets every module of the board (stops them, clears their settings and outputs).
        /// </summary>
        public static uint adqResetBoard(uint boardIndex)
        {
            uint error = Bench.GetBoard(boardIndex, out SimBoard board);
            if (error != ADQ_EOK) return error;
            foreach (SimModule module in board.Modules)
            {
                module.Reset();
            }
            return ADQ_EOK;
        }

        public static uint adqGetIRQInfo(uint boardIndex, uint moduleIndex, ref ADQIRQInfo irqInfo)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            if (irqInfo.Type != (uint)ADQInfoId.ADQ_INFO_MODULE_IRQ) return SimErrors.InvalidInfoType;
            SimIrqInfo irq = module.IrqInfo;
            if (irq == null) return SimErrors.NotSupported;
            irqInfo.IRQDescription = irq.Description;
            irqInfo.SupportsBitChange = irq.SupportsBitChange;
            irqInfo.SupportsBitPatternCompare = irq.SupportsBitPatternCompare;
            irqInfo.SupportsExternal = irq.SupportsExternal;
            irqInfo.SupportsPortStatusError = irq.SupportsPortStatusError;
            irqInfo.SupportsFaultRecovery = irq.SupportsFaultRecovery;
            return ADQ_EOK;
        }

        /// <summary>
        /// The hardware trigger sources of a module; all 0 when it has none.
        /// </summary>
        public static uint adqGetHWTriggerInfo(uint boardIndex, uint moduleIndex, ref ADQHWTriggerInfo triggerInfo)
        {
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            if (triggerInfo.Type != (uint)ADQInfoId.ADQ_INFO_HW_TRIGGER_INFO) return SimErrors.InvalidInfoType;
            triggerInfo.HWTriggerStartSource = module.TriggerStartSources;
            triggerInfo.HWTriggerStopSource = module.TriggerStopSources;
            triggerInfo.SupportsChannelListPerTrigger = module.ChannelListPerTrigger;
            return ADQ_EOK;
        }

        /// <summary>
        /// The highest frame rate with the given number of channels (1 for digital ports and
        /// counters): the clock's highest rate, divided by the number of channels when they share it.
        /// </summary>
        public static uint adqGetMaximumSampleFrequency(uint boardIndex, uint moduleIndex, uint numberOfChannels, out double frequency)
        {
            frequency = 0.0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimModule module);
            if (error != ADQ_EOK) return error;
            if (module.MaximumFrequency <= 0.0) return SimErrors.NotSupported;
            uint channels = 1;
            bool shared = false;
            if (module is SimAiModule ai)
            {
                channels = ai.NumberOfChannels;
                shared = ai.SharedDataRate;
            }
            else if (module is SimAoModule ao)
            {
                channels = ao.NumberOfChannels;
                shared = true;
            }
            if (numberOfChannels == 0 || numberOfChannels > channels) return SimErrors.InvalidParameter;
            frequency = shared ? module.MaximumFrequency / numberOfChannels : module.MaximumFrequency;
            return ADQ_EOK;
        }

        /// <summary>
        /// The active input filter time of a digital port, in picoseconds.
        /// </summary>
        public static uint adqDIOGetFilterPicoseconds(uint boardIndex, uint moduleIndex, out ulong filterPicoseconds)
        {
            filterPicoseconds = 0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimDigitalModule module);
            if (error != ADQ_EOK) return error;
            if (module.FilterTimesPicoseconds.Length == 0) return SimErrors.NotSupported;
            filterPicoseconds = module.FilterTimesPicoseconds[module.FilterIndex];
            return ADQ_EOK;
        }

        /// <summary>
        /// The highest PWM frequency: the base frequency over the minimum divider.
        /// </summary>
        public static uint adqPWMGetMaximumFrequency(uint boardIndex, uint moduleIndex, out double maximumFrequency)
        {
            maximumFrequency = 0.0;
            uint error = Bench.GetModule(boardIndex, moduleIndex, out SimPwmModule module);
            if (error != ADQ_EOK) return error;
            maximumFrequency = module.MaximumFrequency;
            return ADQ_EOK;
        }

        /// <summary>
        /// The type-specific info of the modules other than analog inputs, or null when the info
        /// type does not fit the module.
        /// </summary>
        private static object CreateOtherModuleInfo(SimModule module, uint infoType)
        {
            switch ((ADQInfoId)infoType)
            {
                case ADQInfoId.ADQ_INFO_MODULE_AO_INFO when module is SimAoModule ao:
                    ADQAOModuleInfo aoInfo = new ADQAOModuleInfo(infoType) { NumberOfRanges = (uint)ao.Ranges.Length };
                    for (int i = 0; i < ao.Ranges.Length; i++)
                    {
                        SimRange range = ao.Ranges[i];
                        aoInfo.Ranges[i] = new ADQAORange
                        {
                            PhysicalUnit = range.PhysicalUnit,
                            DigitalMin = range.DigitalMin,
                            DigitalMax = range.DigitalMax,
                            PhysicalMin = range.PhysicalMin,
                            PhysicalMax = range.PhysicalMax,
                        };
                    }
                    return aoInfo;
                case ADQInfoId.ADQ_INFO_MODULE_DIO_INFO when module is SimDigitalModule dio:
                    return new ADQDIOModuleInfo(infoType) { PortWidthBits = dio.PortWidthBits, IsTTL = dio.IsTtl, IsOptoIsolated = dio.IsOptoIsolated };
                case ADQInfoId.ADQ_INFO_MODULE_DI_INFO when module is SimDigitalModule di && di.ModuleType != SimCodes.ModuleDO:
                    ADQDIModuleInfo diInfo = new ADQDIModuleInfo(infoType)
                    {
                        PortWidthBits = di.PortWidthBits,
                        IsTTL = di.IsTtl,
                        IsOptoIsolated = di.IsOptoIsolated,
                        NumberOfFilters = (uint)di.FilterTimesPicoseconds.Length,
                    };
                    Array.Copy(di.FilterTimesPicoseconds, diInfo.FilterTimePicoseconds, di.FilterTimesPicoseconds.Length);
                    return diInfo;
                case ADQInfoId.ADQ_INFO_MODULE_CNTR_INFO when module is SimCounterModule counter:
                    return new ADQCNTRModuleInfo(infoType) { CounterType = counter.CounterType, WidthBits = counter.WidthBits, ClockSources = counter.ClockSources };
                case ADQInfoId.ADQ_INFO_MODULE_I2C_INFO when module is SimI2CModule:
                    return new ADQI2CModuleInfo(infoType)
                    {
                        SpeedBitsPerSecond = SimI2CBus.SpeedBitsPerSecond,
                        Supports7BitAddresses = SimI2CBus.Supports7BitAddresses,
                        Supports10BitAddresses = SimI2CBus.Supports10BitAddresses,
                    };
                case ADQInfoId.ADQ_INFO_MODULE_PWM_INFO when module is SimPwmModule pwm:
                    return new ADQPWMModuleInfo(infoType) { BaseFrequencyHz = pwm.ClockBaseFrequencyHz, MinimumDivider = pwm.ClockMinimumDivider };
                default:
                    return null;
            }
        }
    }
}
