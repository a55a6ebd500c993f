// Stand-in for the ADQ boards and their driver: one simulated bench in memory, the same for
// every program in the process. It holds ADQ boards with modules of the types the programs know;
// every value read from it is computed from what a program wrote or chose (sample rate, channel
// list, ranges). The analog inputs carry one signal per channel, sampled at the actual rate, with
// a small fixed gain and offset error of the simulated hardware, converted with the chosen range
// and clipped to it, and mapped by the module's adjustment (see Adjustments.cs). Board 3 carries
// one module of most other types (Modules.cs); its analog outputs are wired to its analog inputs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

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
        public const uint NotSupported = 0x80000008;
        public const uint Stopped = 0x80000009;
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

        public const uint BusPci = 0x000B0000;
        public const uint BusUsb = 0x000B0001;

        public const uint AdjustmentFactory = 0x00070000;

        public const uint CounterCountDown32 = 0x00090001;
        public const uint CounterClockExternal = 0x00050001;
        public const uint CounterClockInternal10MHz = 0x00050002;
        public const uint CounterClockInternal66MHz = 0x00050004;

        /// <summary>TTL voltage levels: a bit each in a board's mask, and the current level.</summary>
        public const uint Ttl3V3 = 1;
        public const uint Ttl5V = 2;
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

        /// <summary>Whether the driver library has been loaded (by the first open).</summary>
        public bool LibraryLoaded { get; set; }

        /// <summary>Vendor ID of every simulated board.</summary>
        public const ushort VendorId = 0x1E5A;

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

            board0.Description = "16 analog inputs, 16 bit, 500 kS/s, I2C bus, PCI Express [ADQ-16AI]";
            board0.PciBusNumber = 3;
            board1.Description = "8 analog inputs with individual ranges, 4 analog inputs, I2C bus, USB [ADQ-A354]";
            board2.Description = "8 analog inputs, 16 bit, 1 MS/s, USB [ADQ-8412]";
            Boards.Add(SimBoard3.Create());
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
        public string Description { get; set; } = string.Empty;
        public uint FirmwareVersion { get; set; } = 1;
        public uint PciBusNumber { get; set; }
        public uint PciDeviceNumber { get; set; }
        public uint PciFunctionNumber { get; set; }

        /// <summary>Mask of the selectable TTL voltage levels (SimCodes.Ttl3V3, Ttl5V); 0 for none.</summary>
        public uint TtlVoltageLevels { get; set; }

        /// <summary>The current TTL voltage level (0 when none is selectable).</summary>
        public uint TtlVoltageLevel { get; set; }

        public List<SimModule> Modules { get; } = new List<SimModule>();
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

        private string _description;

        /// <summary>The module's description; a text from its type unless one is set.</summary>
        public string Description
        {
            get => _description ?? DefaultDescription();
            set => _description = value;
        }

        public uint InternalDataBufferSizeValues { get; set; }

        /// <summary>The module's interrupt, or null when it is no interrupt source.</summary>
        public SimIrqInfo IrqInfo { get; set; }

        public bool IsIrqSource => IrqInfo != null;

        /// <summary>Masks of the hardware trigger sources that start and stop the module.</summary>
        public uint TriggerStartSources { get; set; }
        public uint TriggerStopSources { get; set; }
        public bool ChannelListPerTrigger { get; set; }

        /// <summary>The adjustment storage of an analog module, or null.</summary>
        public SimAdjustmentStorage Adjustments { get; protected set; }

        /// <summary>The clock's highest rate (base frequency over the minimum divider), or 0.</summary>
        public double MaximumFrequency => ClockMinimumDivider > 0 ? ClockBaseFrequencyHz / ClockMinimumDivider : 0.0;

        /// <summary>A sample rate as text, e.g. "500 kS/s".</summary>
        public static string FormatRate(double samplesPerSecond) =>
            samplesPerSecond >= 1e6 ? $"{samplesPerSecond / 1e6:0.###} MS/s" : $"{samplesPerSecond / 1e3:0.###} kS/s";

        protected virtual string DefaultDescription()
        {
            switch (ModuleType)
            {
                case SimCodes.ModuleI2C: return $"I2C bus master, {SimI2CBus.SpeedBitsPerSecond / 1000} kbit/s";
                case SimCodes.ModuleIRQ: return "External interrupt input";
                case SimCodes.ModuleFIN: return "Frequency input, 32 bit gate counter";
                case SimCodes.ModuleI2SO: return "I2S audio output, 2 channels, 24 bit";
                default: return "Module";
            }
        }

        public virtual void Stop()
        {
            Running = false;
        }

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

        /// <summary>
        /// Converts a digital value of this range to its physical value.
        /// </summary>
        public double ToPhysical(double digital)
        {
            return PhysicalMin + (digital - DigitalMin) / (DigitalMax - DigitalMin) * (PhysicalMax - PhysicalMin);
        }
    }

    /// <summary>
    /// A simulated analog input module: a signal per channel, sampled at the actual frequency.
    /// Single values are read at the module's highest rate, blocks of a continuous acquisition in
    /// real time; the module's time runs on from read to read.
    /// </summary>
    public class SimAiModule : SimModule
    {
        private readonly object _sync = new object();
        private double _actualFrequency;
        private bool[] _acquire;
        private uint[] _rangeIndex;
        private double _time;
        private uint _singleChannel;
        private uint _singleRange;
        private bool _continuous;
        private uint _stopAfterFrames;
        private ulong _framesDelivered;
        private double _continuousStartTime;
        private Stopwatch _continuousClock;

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
            Adjustments = new SimAdjustmentStorage(numberOfChannels, ranges);
            InternalDataBufferSizeValues = 4096;
            Reset();
        }

        public uint NumberOfChannels { get; }
        public SimRange[] Ranges { get; }
        public bool RangeInfoPerChannel { get; }

        /// <summary>Whether the channels share the module's rate (a frame of n channels runs at most at 1/n of it).</summary>
        public bool SharedDataRate { get; set; } = true;

        protected override string DefaultDescription() =>
            $"{NumberOfChannels} analog inputs, 16 bit, {FormatRate(MaximumFrequency)}, " +
            (Ranges.Length == 1 ? "1 range" : $"{Ranges.Length} ranges") + (RangeInfoPerChannel ? " per channel" : "");

        /// <summary>The input signal of each channel over time in seconds, in the range's unit.</summary>
        public Func<double, double>[] Inputs { get; }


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

        public override void Stop()
        {
            lock (_sync)
            {
                if (_continuous)
                {
                    _continuous = false;
                    _time = _continuousStartTime + _framesDelivered / _actualFrequency;
                    Monitor.PulseAll(_sync);
                }
                base.Stop();
            }
        }

        public override void Reset()
        {
            Stop();
            base.Reset();
            _acquire = new bool[NumberOfChannels];
            _rangeIndex = new uint[NumberOfChannels];
            _actualFrequency = 0.0;
            _time = 0.0;
            _singleChannel = 0;
            _singleRange = 0;
            _continuousClock = null;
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
                uint sharing = SharedDataRate ? (uint)Math.Max(1, acquire.Count(a => a)) : 1u;
                double divider = Math.Max((double)ClockMinimumDivider * sharing, Math.Round(ClockBaseFrequencyHz / desiredFrequency));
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
        /// The digital value the module reports for a channel at a time: the input converted with
        /// the range, then mapped by the channel's adjustment in the selected set.
        /// </summary>
        private uint Convert(uint channel, uint rangeIndex, double time)
        {
            SimRange range = Ranges[rangeIndex];
            return Adjustments.Apply(channel, rangeIndex, range.ToDigital(MeasuredInput((int)channel, time)), range);
        }

        /// <summary>
        /// Writes one frame of the acquired channels (ascending channel order) at the index.
        /// </summary>
        private int FillFrame(uint[] frames, int index, double time)
        {
            for (uint ch = 0; ch < NumberOfChannels; ch++)
            {
                if (_acquire[ch]) frames[index++] = Convert(ch, _rangeIndex[ch], time);
            }
            return index;
        }

        private uint CheckFrames(uint frameLength, uint numberOfFrames, uint[] frames)
        {
            if (frameLength != AcquiredChannelCount || frameLength == 0) return SimErrors.InvalidParameter;
            if (frames == null || (ulong)frames.Length < (ulong)frameLength * numberOfFrames) return SimErrors.InvalidParameter;
            return SimErrors.Ok;
        }

        /// <summary>
        /// Reads frames of the acquired channels (ascending channel order) into the buffer.
        /// </summary>
        public uint ReadFrames(uint frameLength, uint numberOfFrames, uint[] frames, out uint framesRead)
        {
            framesRead = 0;
            if (_actualFrequency <= 0.0) return SimErrors.NotConfigured;
            uint error = CheckFrames(frameLength, numberOfFrames, frames);
            if (error != SimErrors.Ok) return error;
            lock (_sync)
            {
                if (_continuous) return SimErrors.NotConfigured;
                Running = true;
                int i = 0;
                for (uint frame = 0; frame < numberOfFrames; frame++)
                {
                    i = FillFrame(frames, i, _time + frame / _actualFrequency);
                }
                _time += numberOfFrames / _actualFrequency;
                framesRead = numberOfFrames;
                Running = false;
            }
            return SimErrors.Ok;
        }

        /// <summary>
        /// Selects the channel and range that single values are read from.
        /// </summary>
        public uint SetSingleChannel(uint channel, uint rangeIndex)
        {
            if (channel >= NumberOfChannels || rangeIndex >= Ranges.Length) return SimErrors.InvalidParameter;
            _singleChannel = channel;
            _singleRange = rangeIndex;
            return SimErrors.Ok;
        }

        /// <summary>
        /// Reads one value of the single-value channel.
        /// </summary>
        public uint ReadSingle(out uint value)
        {
            lock (_sync)
            {
                value = Convert(_singleChannel, _singleRange, _time);
                _time += 1.0 / MaximumFrequency;
            }
            return SimErrors.Ok;
        }

        /// <summary>
        /// Reads one frame of the acquired channels (ascending channel order) at once, not paced
        /// by the sample clock.
        /// </summary>
        public uint ReadSingleFrame(uint frameLength, uint[] frame)
        {
            uint error = CheckFrames(frameLength, 1, frame);
            if (error != SimErrors.Ok) return error;
            lock (_sync)
            {
                FillFrame(frame, 0, _time);
                _time += AcquiredChannelCount / MaximumFrequency;
            }
            return SimErrors.Ok;
        }

        /// <summary>
        /// Starts a continuous acquisition of the channel list at the actual frequency; it ends
        /// after stopAfterFrames frames (0: when stopped).
        /// </summary>
        public uint StartContinuous(uint notifyAfterFrames, uint stopAfterFrames)
        {
            if (_actualFrequency <= 0.0 || AcquiredChannelCount == 0) return SimErrors.NotConfigured;
            if (notifyAfterFrames == 0) return SimErrors.InvalidParameter;
            lock (_sync)
            {
                _continuous = true;
                _stopAfterFrames = stopAfterFrames;
                _framesDelivered = 0;
                _continuousStartTime = _time;
                _continuousClock = Stopwatch.StartNew();
                Running = true;
            }
            return SimErrors.Ok;
        }

        /// <summary>
        /// Gives the next block of a continuous acquisition: numberOfFrames frames, or the rest
        /// up to the end of the acquisition. With wait, it blocks until the block has been
        /// sampled (in real time); without, it gives the frames sampled so far. A block that
        /// reaches the end returns OK and ends the acquisition.
        /// </summary>
        public uint ReadContinuous(uint frameLength, uint numberOfFrames, uint[] frames, bool wait, out uint framesRead)
        {
            framesRead = 0;
            uint error = CheckFrames(frameLength, numberOfFrames, frames);
            if (error != SimErrors.Ok) return error;
            lock (_sync)
            {
                if (!_continuous) return _continuousClock == null ? SimErrors.NotConfigured : SimErrors.Stopped;
                ulong block = numberOfFrames;
                if (_stopAfterFrames > 0) block = Math.Min(block, _stopAfterFrames - _framesDelivered);
                while (true)
                {
                    ulong sampled = (ulong)(_continuousClock.Elapsed.TotalSeconds * _actualFrequency);
                    ulong available = sampled > _framesDelivered ? sampled - _framesDelivered : 0;
                    if (available >= block) break;
                    if (!wait)
                    {
                        block = available;
                        break;
                    }
                    double dueSeconds = (_framesDelivered + block) / _actualFrequency - _continuousClock.Elapsed.TotalSeconds;
                    Monitor.Wait(_sync, TimeSpan.FromMilliseconds(Math.Max(1.0, Math.Min(dueSeconds * 1000.0, 100.0))));
                    if (!_continuous) return SimErrors.Stopped;
                }
                int i = 0;
                for (ulong frame = 0; frame < block; frame++)
                {
                    i = FillFrame(frames, i, _continuousStartTime + (_framesDelivered + frame) / _actualFrequency);
                }
                _framesDelivered += block;
                framesRead = (uint)block;
                if (_stopAfterFrames > 0 && _framesDelivered >= _stopAfterFrames)
                {
                    _continuous = false;
                    _time = _continuousStartTime + _framesDelivered / _actualFrequency;
                    Running = false;
                }
            }
            return SimErrors.Ok;
        }
    }
}
