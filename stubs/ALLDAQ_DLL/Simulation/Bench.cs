// Stand-in for the ADQ boards and their driver: one simulated bench in memory, the same for
// every program in the process. It holds ADQ boards with modules of the types the programs know;
// every value read from it is computed from what a program wrote or chose (sample rate, channel
// list, ranges). The analog inputs carry one signal per channel, sampled at the actual rate, with
// a small fixed gain and offset error of the simulated hardware, converted with the chosen range
// and clipped to it.
using System;
using System.Collections.Generic;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// Error codes of the simulated driver (0 = OK).
    /// </summary>
    public static class SimErrors
    {
        public const uint Ok = 0;
        public const uint InvalidBoard = 0x80000001;
        public const uint InvalidModule = 0x80000002;
        public const uint InvalidParameter = 0x80000003;
        public const uint NotConfigured = 0x80000004;
        public const uint NotOpen = 0x80000005;
        public const uint InvalidInfoType = 0x80000006;
        public const uint WrongModuleType = 0x80000007;
    }

    /// <summary>
    /// Codes shared by the driver structs and the bench.
    /// </summary>
    public static class SimCodes
    {
        public const uint ModuleDI = 0x00030000;
        public const uint ModuleDO = 0x00030001;
        public const uint ModuleDIO = 0x00030002;
        public const uint ModuleCNTR = 0x00030003;
        public const uint ModuleIRQ = 0x00030004;
        public const uint ModuleAI = 0x00030005;
        public const uint ModuleAO = 0x00030006;
        public const uint ModuleI2C = 0x00030007;
        public const uint ModulePWM = 0x00030008;
        public const uint ModuleFIN = 0x00030009;
        public const uint ModuleI2SO = 0x0003000A;

        public const uint ClockNone = 0x00080000;
        public const uint ClockSoftware = 0x00080001;
        public const uint ClockHardware = 0x00080002;

        public const uint UnitVolt = 0x000A0000;
        public const uint UnitAmpere = 0x000A0001;

        public const uint BusPci = 0x000B0000;
        public const uint BusUsb = 0x000B0001;
    }

    /// <summary>
    /// The simulated system: its boards and whether the driver is open.
    /// </summary>
    public class SimBench
    {
        /// <summary>Gain error of every simulated analog channel (relative).</summary>
        public const double GainError = 0.002;

        /// <summary>Offset error of every simulated analog channel, in its physical unit.</summary>
        public const double OffsetError = 0.002;

        public static SimBench Instance { get; } = new SimBench();

        public List<SimBoard> Boards { get; } = new List<SimBoard>();

        public int OpenCount { get; set; }

        private SimBench()
        {
            SimBoard board0 = new SimBoard("ADQ-16AI PCIe", 0x1016, 100016, SimCodes.BusPci);
            board0.Modules.Add(new SimAiModule(board0, 16, SimAiModule.StandardRanges(), false, SimCodes.ClockHardware, 80e6, 160));
            SimI2CModule i2c0 = new SimI2CModule(board0);
            i2c0.Cards.Add(new SimAdq4XCard("4X2-000101", 2));
            i2c0.Cards.Add(new SimAdq4XCard("4X4-000102", 4));
            i2c0.Cards.Add(new SimAdq4XCard("4X8-000103", 8));
            i2c0.Cards.Add(new SimAdq63Card("63-000104"));
            board0.Modules.Add(i2c0);
            Boards.Add(board0);

            SimBoard board1 = new SimBoard("ADQ-A354 USB", 0xA354, 200354, SimCodes.BusUsb);
            SimAiModule voltageInputs = new SimAiModule(board1, 8, SimAiModule.StandardRanges(), true, SimCodes.ClockHardware, 50e6, 500);
            for (int ch = 0; ch < voltageInputs.NumberOfChannels; ch++)
            {
                int channel = ch;
                voltageInputs.Inputs[ch] = t => SimFixture.OutputVoltage(channel);
            }
            board1.Modules.Add(voltageInputs);
            board1.Modules.Add(new SimAiModule(board1, 4, new[] { SimAiModule.VoltRange(-10, 10) }, false, SimCodes.ClockSoftware, 1e6, 1000));
            SimI2CModule i2c1 = new SimI2CModule(board1);
            i2c1.Cards.Add(new SimAdq4XCard("4X4-000201", 4));
            board1.Modules.Add(i2c1);
            Boards.Add(board1);

            SimBoard board2 = new SimBoard("ADQ-8412 USB", 0x8412, 300112, SimCodes.BusUsb);
            SimAiModule currentInputs = new SimAiModule(board2, 8, SimAiModule.StandardRanges(), false, SimCodes.ClockHardware, 10e6, 10);
            currentInputs.Inputs[0] = t => SimFixture.ReturnCurrent() * SimFixture.ShuntResistance;
            currentInputs.Inputs[1] = currentInputs.Inputs[0];
            board2.Modules.Add(currentInputs);
            Boards.Add(board2);
        }

        /// <summary>
        /// Finds a module, or gives the driver's error code.
        /// </summary>
        public uint GetModule(uint boardIndex, uint moduleIndex, out SimModule module)
        {
            module = null;
            if (OpenCount <= 0) return SimErrors.NotOpen;
            if (boardIndex >= Boards.Count) return SimErrors.InvalidBoard;
            SimBoard board = Boards[(int)boardIndex];
            if (moduleIndex >= board.Modules.Count) return SimErrors.InvalidModule;
            module = board.Modules[(int)moduleIndex];
            return SimErrors.Ok;
        }

        /// <summary>
        /// Finds a module of the given class, or gives the driver's error code.
        /// </summary>
        public uint GetModule<T>(uint boardIndex, uint moduleIndex, out T module) where T : SimModule
        {
            uint error = GetModule(boardIndex, moduleIndex, out SimModule found);
            module = found as T;
            if (error == SimErrors.Ok && module == null) return SimErrors.WrongModuleType;
            return error;
        }

        public uint GetBoard(uint boardIndex, out SimBoard board)
        {
            board = null;
            if (OpenCount <= 0) return SimErrors.NotOpen;
            if (boardIndex >= Boards.Count) return SimErrors.InvalidBoard;
            board = Boards[(int)boardIndex];
            return SimErrors.Ok;
        }
    }

    /// <summary>
    /// A simulated ADQ board.
    /// </summary>
    public class SimBoard
    {
        public SimBoard(string name, uint deviceId, uint serialNumber, uint busType)
        {
            Name = name;
            DeviceId = deviceId;
            SerialNumber = serialNumber;
            BusType = busType;
        }

        public string Name { get; }
        public uint DeviceId { get; }
        public uint SerialNumber { get; }
        public uint BusType { get; }
        public List<SimModule> Modules { get; } = new List<SimModule>();

        public uint IndexOf(SimModule module) => (uint)Modules.IndexOf(module);
    }

    /// <summary>
    /// A simulated module of a board.
    /// </summary>
    public class SimModule
    {
        public SimModule(SimBoard board, uint moduleType, uint clockType, double clockBaseFrequencyHz, uint clockMinimumDivider)
        {
            Board = board;
            ModuleType = moduleType;
            ClockType = clockType;
            ClockBaseFrequencyHz = clockBaseFrequencyHz;
            ClockMinimumDivider = clockMinimumDivider;
        }

        public SimBoard Board { get; }
        public uint ModuleType { get; }
        public uint ClockType { get; }
        public double ClockBaseFrequencyHz { get; }
        public uint ClockMinimumDivider { get; }
        public bool Running { get; set; }

        public virtual void Reset()
        {
            Running = false;
        }
    }

    /// <summary>
    /// A range of a simulated analog module.
    /// </summary>
    public class SimRange
    {
        public uint PhysicalUnit;
        public uint DigitalMin;
        public uint DigitalMax;
        public double PhysicalMin;
        public double PhysicalMax;

        /// <summary>
        /// Converts a physical value to the digital value of this range, clipped to the range.
        /// </summary>
        public uint ToDigital(double value)
        {
            double digital = DigitalMin + (value - PhysicalMin) / (PhysicalMax - PhysicalMin) * (DigitalMax - DigitalMin);
            digital = Math.Round(Math.Max(DigitalMin, Math.Min(DigitalMax, digital)));
            return (uint)digital;
        }
    }

    /// <summary>
    /// A simulated analog input module: a signal per channel, sampled at the actual frequency.
    /// </summary>
    public class SimAiModule : SimModule
    {
        private double _actualFrequency;
        private bool[] _acquire;
        private uint[] _rangeIndex;
        private long _sampleCounter;

        public SimAiModule(SimBoard board, uint numberOfChannels, SimRange[] ranges, bool rangeInfoPerChannel,
                           uint clockType, double clockBaseFrequencyHz, uint clockMinimumDivider)
            : base(board, SimCodes.ModuleAI, clockType, clockBaseFrequencyHz, clockMinimumDivider)
        {
            NumberOfChannels = numberOfChannels;
            Ranges = ranges;
            RangeInfoPerChannel = rangeInfoPerChannel;
            Inputs = new Func<double, double>[numberOfChannels];
            for (int ch = 0; ch < numberOfChannels; ch++)
            {
                Inputs[ch] = DefaultSignal(ch);
            }
            Reset();
        }

        public uint NumberOfChannels { get; }
        public SimRange[] Ranges { get; }
        public bool RangeInfoPerChannel { get; }

        /// <summary>The input signal of each channel over time in seconds, in the range's unit.</summary>
        public Func<double, double>[] Inputs { get; }

        public double ActualFrequency => _actualFrequency;

        public static SimRange VoltRange(double min, double max) =>
            new SimRange { PhysicalUnit = SimCodes.UnitVolt, DigitalMin = 0, DigitalMax = 65535, PhysicalMin = min, PhysicalMax = max };

        public static SimRange[] StandardRanges() =>
            new[] { VoltRange(-10, 10), VoltRange(-5, 5), VoltRange(-1, 1), VoltRange(0, 10) };

        /// <summary>
        /// Channel c carries a sine of (1 + c/4) V and 50·(c+1) Hz around (c - 4)/2 V.
        /// </summary>
        public static Func<double, double> DefaultSignal(int channel)
        {
            double dc = (channel - 4) * 0.5;
            double amplitude = 1.0 + channel * 0.25;
            double frequency = 50.0 * (channel + 1);
            return t => dc + amplitude * Math.Sin(2 * Math.PI * frequency * t);
        }

        public override void Reset()
        {
            base.Reset();
            _acquire = new bool[NumberOfChannels];
            _rangeIndex = new uint[NumberOfChannels];
            _actualFrequency = 0.0;
            _sampleCounter = 0;
        }

        /// <summary>
        /// Sets the channel list and the frame rate. The actual rate is the clock base divided by
        /// an integer divider of at least the minimum divider. A desired rate of 0 keeps the rate.
        /// </summary>
        public uint SetChannelListAndFrequency(bool[] acquire, uint[] rangeIndex, double desiredFrequency, out double actualFrequency)
        {
            actualFrequency = 0.0;
            if (acquire.Length != NumberOfChannels) return SimErrors.InvalidParameter;
            foreach (uint range in rangeIndex)
            {
                if (range >= Ranges.Length) return SimErrors.InvalidParameter;
            }
            if (desiredFrequency > 0.0)
            {
                double divider = Math.Max(ClockMinimumDivider, Math.Round(ClockBaseFrequencyHz / desiredFrequency));
                divider = Math.Min(divider, uint.MaxValue);
                _actualFrequency = ClockBaseFrequencyHz / divider;
            }
            _acquire = (bool[])acquire.Clone();
            _rangeIndex = (uint[])rangeIndex.Clone();
            actualFrequency = _actualFrequency;
            return SimErrors.Ok;
        }

        public uint AcquiredChannelCount
        {
            get
            {
                uint count = 0;
                foreach (bool a in _acquire) if (a) count++;
                return count;
            }
        }

        /// <summary>
        /// The physical value the hardware sees on a channel at a time, with its gain and offset error.
        /// </summary>
        public double MeasuredInput(int channel, double time)
        {
            return Inputs[channel](time) * (1.0 + SimBench.GainError) + SimBench.OffsetError;
        }

        /// <summary>
        /// Reads frames of the acquired channels (ascending channel order) into the buffer.
        /// </summary>
        public uint ReadFrames(uint frameLength, uint numberOfFrames, uint[] frames, out uint framesRead)
        {
            framesRead = 0;
            if (_actualFrequency <= 0.0) return SimErrors.NotConfigured;
            if (frameLength != AcquiredChannelCount || frameLength == 0) return SimErrors.InvalidParameter;
            if (frames == null || (ulong)frames.Length < (ulong)frameLength * numberOfFrames) return SimErrors.InvalidParameter;
            Running = true;
            int i = 0;
            for (uint frame = 0; frame < numberOfFrames; frame++)
            {
                double time = (_sampleCounter + frame) / _actualFrequency;
                for (int ch = 0; ch < NumberOfChannels; ch++)
                {
                    if (!_acquire[ch]) continue;
                    frames[i++] = Ranges[_rangeIndex[ch]].ToDigital(MeasuredInput(ch, time));
                }
            }
            _sampleCounter += numberOfFrames;
            framesRead = numberOfFrames;
            Running = false;
            return SimErrors.Ok;
        }
    }
}
