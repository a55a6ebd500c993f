// Stand-in for the ADQ boards' modules other than analog inputs and I2C (part of the simulated
// bench, see Bench.cs), and the bench's board 3 that carries them. An analog output drives its
// DAC with the requested value mapped by its adjustment; the DAC has the bench's small fixed gain
// and offset error. Digital ports keep what is written to them; a digital input port reads the
// lines the bench wires to it.
using System;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// The interrupt a module can raise, and what can trigger it.
    /// </summary>
    public class SimIrqInfo
    {
        public SimIrqInfo(string description)
        {
            Description = description;
        }

        public string Description { get; }
        public bool SupportsBitChange { get; set; }
        public bool SupportsBitPatternCompare { get; set; }
        public uint SupportsExternal { get; set; }
        public uint SupportsPortStatusError { get; set; }
        public uint SupportsFaultRecovery { get; set; }
    }

    /// <summary>
    /// What every simulated I2C module reports about its bus.
    /// </summary>
    public static class SimI2CBus
    {
        public const uint SpeedBitsPerSecond = 400000;
        public const bool Supports7BitAddresses = true;
        public const bool Supports10BitAddresses = false;
    }

    /// <summary>
    /// A simulated analog output module. Single values go to channel 0 in range 0, the output
    /// channel and range the module has after a reset.
    /// </summary>
    public class SimAoModule : SimModule
    {
        private readonly uint[] _dacCodes;
        private readonly uint[] _rangeIndex;

        public SimAoModule(SimBoard board, uint numberOfChannels, SimRange[] ranges,
                           uint clockType, double clockBaseFrequencyHz, uint clockMinimumDivider)
            : base(board, SimCodes.ModuleAO, clockType, clockBaseFrequencyHz, clockMinimumDivider)
        {
            NumberOfChannels = numberOfChannels;
            Ranges = ranges;
            _dacCodes = new uint[numberOfChannels];
            _rangeIndex = new uint[numberOfChannels];
            Adjustments = new SimAdjustmentStorage(numberOfChannels, ranges);
            Reset();
        }

        public uint NumberOfChannels { get; }
        public SimRange[] Ranges { get; }

        protected override string DefaultDescription() =>
            $"{NumberOfChannels} analog outputs, 16 bit, {FormatRate(MaximumFrequency)}, {Ranges.Length} ranges";

        /// <summary>
        /// Outputs a digital value of the range: the DAC gets the value mapped by the channel's
        /// adjustment in the selected set.
        /// </summary>
        public uint WriteSingle(uint value)
        {
            const uint channel = 0;
            SimRange range = Ranges[_rangeIndex[channel]];
            if (value < range.DigitalMin || value > range.DigitalMax) return SimErrors.InvalidParameter;
            _dacCodes[channel] = Adjustments.Apply(channel, _rangeIndex[channel], value, range);
            return SimErrors.Ok;
        }

        /// <summary>
        /// The voltage on an output: the DAC code's value with the bench's gain and offset error.
        /// </summary>
        public double OutputVoltage(int channel) =>
            Ranges[_rangeIndex[channel]].ToPhysical(_dacCodes[channel]) * (1.0 + SimBench.GainError) + SimBench.OffsetError;

        /// <summary>
        /// Sets every channel to range 0 and its DAC to the code of 0 V.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            for (int ch = 0; ch < NumberOfChannels; ch++)
            {
                _rangeIndex[ch] = 0;
                _dacCodes[ch] = Ranges[0].ToDigital(0.0);
            }
        }
    }

    /// <summary>
    /// A simulated digital port: input (DI), output (DO) or both (DIO). Outputs keep what is
    /// written and read it back; an input reads its wired lines, a DIO port its own outputs.
    /// </summary>
    public class SimDigitalModule : SimModule
    {
        public SimDigitalModule(SimBoard board, uint moduleType, uint portWidthBits, bool isTtl, bool isOptoIsolated, ulong[] filterTimesPicoseconds)
            : base(board, moduleType, SimCodes.ClockHardware, 100e6, 100)
        {
            PortWidthBits = portWidthBits;
            IsTtl = isTtl;
            IsOptoIsolated = isOptoIsolated;
            FilterTimesPicoseconds = filterTimesPicoseconds;
        }

        public uint PortWidthBits { get; }
        public bool IsTtl { get; }
        public bool IsOptoIsolated { get; }

        /// <summary>The input filter times; the first one is active after a reset.</summary>
        public ulong[] FilterTimesPicoseconds { get; }
        public int FilterIndex { get; private set; }

        public uint OutputValue { get; private set; }

        /// <summary>The lines wired to an input port (none: all low).</summary>
        public Func<uint> Input { get; set; }

        public uint Mask => PortWidthBits >= 32 ? uint.MaxValue : (1u << (int)PortWidthBits) - 1u;

        public bool IsInput => ModuleType == SimCodes.ModuleDI;

        protected override string DefaultDescription()
        {
            string kind = ModuleType == SimCodes.ModuleDI ? "inputs" : ModuleType == SimCodes.ModuleDO ? "outputs" : "inputs/outputs";
            string level = IsOptoIsolated ? "opto-isolated 24 V" : "TTL";
            return $"{PortWidthBits} digital {kind}, {level}";
        }

        public uint Write(uint value)
        {
            if (IsInput) return SimErrors.WrongModuleType;
            if ((value & ~Mask) != 0) return SimErrors.InvalidParameter;
            OutputValue = value;
            return SimErrors.Ok;
        }

        public uint Read(out uint value)
        {
            value = IsInput ? (Input?.Invoke() ?? 0u) & Mask : OutputValue;
            return SimErrors.Ok;
        }

        public override void Reset()
        {
            base.Reset();
            OutputValue = 0;
            FilterIndex = 0;
        }
    }

    /// <summary>
    /// A simulated counter module.
    /// </summary>
    public class SimCounterModule : SimModule
    {
        public SimCounterModule(SimBoard board, uint counterType, uint widthBits, uint clockSources)
            : base(board, SimCodes.ModuleCNTR, SimCodes.ClockHardware, 100e6, 10)
        {
            CounterType = counterType;
            WidthBits = widthBits;
            ClockSources = clockSources;
        }

        public uint CounterType { get; }
        public uint WidthBits { get; }

        /// <summary>Mask of the selectable clock sources.</summary>
        public uint ClockSources { get; }

        protected override string DefaultDescription() => $"{WidthBits} bit down counter";
    }

    /// <summary>
    /// A simulated PWM module: its frequency is the base frequency over a divider.
    /// </summary>
    public class SimPwmModule : SimModule
    {
        public SimPwmModule(SimBoard board, double baseFrequencyHz, uint minimumDivider)
            : base(board, SimCodes.ModulePWM, SimCodes.ClockHardware, baseFrequencyHz, minimumDivider)
        {
        }

        protected override string DefaultDescription() => "PWM output, 16 bit duty cycle";
    }

    /// <summary>
    /// Board 3 of the bench: one module of most types, its analog outputs wired to its analog
    /// inputs 0..3 and its digital output port to its digital input port.
    /// </summary>
    public static class SimBoard3
    {
        public static SimBoard Create()
        {
            SimBoard board = new SimBoard("ADQ-MIO PCIe", 0x2350, 400350, SimCodes.BusPci)
            {
                Description = "Multi-I/O PCI Express board: 8 AI, 4 AO, 16 DI, 16 DO, 8 DIO, counter, PWM [ADQ-MIO]",
                FirmwareVersion = 7,
                PciBusNumber = 4,
                TtlVoltageLevels = SimCodes.Ttl3V3 | SimCodes.Ttl5V,
                TtlVoltageLevel = SimCodes.Ttl5V,
            };
            SimAiModule ai = new SimAiModule(board, 8, SimAiModule.StandardRanges(), false, SimCodes.ClockHardware, 100e6, 400)
            {
                InternalDataBufferSizeValues = 16384,
                TriggerStartSources = 0x3,
                TriggerStopSources = 0x3,
                ChannelListPerTrigger = true,
            };
            SimAoModule ao = new SimAoModule(board, 4, new[] { SimAiModule.VoltRange(-10, 10), SimAiModule.VoltRange(0, 10) },
                                             SimCodes.ClockHardware, 100e6, 100)
            {
                InternalDataBufferSizeValues = 4096,
                TriggerStartSources = 0x1,
            };
            for (int ch = 0; ch < ao.NumberOfChannels; ch++)
            {
                int channel = ch;
                ai.Inputs[ch] = t => ao.OutputVoltage(channel);
            }
            ulong[] filters = { 125_000, 1_000_000, 8_000_000, 64_000_000, 512_000_000 };
            SimDigitalModule di = new SimDigitalModule(board, SimCodes.ModuleDI, 16, true, false, filters)
            {
                InternalDataBufferSizeValues = 2048,
                TriggerStartSources = 0x1,
                TriggerStopSources = 0x1,
                IrqInfo = new SimIrqInfo("Input bit change and pattern match") { SupportsBitChange = true, SupportsBitPatternCompare = true },
            };
            SimDigitalModule dout = new SimDigitalModule(board, SimCodes.ModuleDO, 16, false, true, new ulong[0])
            {
                InternalDataBufferSizeValues = 2048,
                IrqInfo = new SimIrqInfo("Output driver fault") { SupportsPortStatusError = 0xFFFF, SupportsFaultRecovery = 0x1 },
            };
            di.Input = () => dout.OutputValue;
            SimDigitalModule dio = new SimDigitalModule(board, SimCodes.ModuleDIO, 8, true, false, filters) { InternalDataBufferSizeValues = 1024 };
            SimCounterModule counter = new SimCounterModule(board, SimCodes.CounterCountDown32, 32,
                SimCodes.CounterClockExternal | SimCodes.CounterClockInternal10MHz | SimCodes.CounterClockInternal66MHz)
            {
                TriggerStartSources = 0x1,
                IrqInfo = new SimIrqInfo("Counter reached zero"),
            };
            board.Modules.Add(ai);
            board.Modules.Add(ao);
            board.Modules.Add(di);
            board.Modules.Add(dout);
            board.Modules.Add(dio);
            board.Modules.Add(counter);
            board.Modules.Add(new SimModule(board, SimCodes.ModuleIRQ, SimCodes.ClockNone, 0.0, 0)
            {
                IrqInfo = new SimIrqInfo("External interrupt input, rising or falling edge") { SupportsExternal = 0x3 },
            });
            board.Modules.Add(new SimPwmModule(board, 100e6, 4));
            board.Modules.Add(new SimModule(board, SimCodes.ModuleFIN, SimCodes.ClockHardware, 100e6, 1));
            board.Modules.Add(new SimModule(board, SimCodes.ModuleI2SO, SimCodes.ClockHardware, 24.576e6, 512));
            return board;
        }
    }
}
