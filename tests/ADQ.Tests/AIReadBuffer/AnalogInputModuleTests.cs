/*
 * Runs the analog input modules found on the simulated bench through ModuleLocator and
 * AnalogInputModule, checking discovery, configuration, reading and the driver errors that follow
 * a reset or a closed driver. xUnit builds a new instance for each test, so the constructor finds
 * the modules again into a fresh list and Dispose closes the driver afterwards. Every test works
 * on the one 16-channel module. A test that reads sets frames and frequency, replaces the channel
 * settings, calls UpdateChannelList, then ConfigureModule, then reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AIReadBuffer.CYNOTEC;
using AIReadBuffer.Utility;
using Xunit;

namespace ADQ.Tests.AIReadBuffer
{
    /// <summary>
    /// AIReadBuffer's modules as FormMain joins them: ModuleLocator finds them on the simulated
    /// bench, AnalogInputModule configures and reads them.
    /// </summary>
    public class AnalogInputModuleTests : IDisposable
    {
        /// <summary>
        /// ModuleLocator fills this list; the tests never add to it themselves.
        /// </summary>
        private readonly List<AnalogInputModule> _modules = new List<AnalogInputModule>();
        /// <summary>
        /// Collects every info text the locator raises while searching, so discovery messages can
        /// be checked after the constructor has run.
        /// </summary>
        private readonly List<string> _infoTexts = new List<string>();
        private readonly ModuleLocator _locator;

        public AnalogInputModuleTests()
        {
            // The handler only records the text, so nothing the locator reports can stop the
            // search.
            _locator = new ModuleLocator(_modules, (s, e) => _infoTexts.Add(e.InfoText));
            _locator.FindModules();
        }

        public void Dispose()
        {
            // Runs after every test, so each test starts from a freshly opened driver and a new
            // search.
            _locator.CloseAdqDriver();
        }

        /// <summary>
        /// Single throws unless exactly one found module has 16 channels, so a change in the bench
        /// fails every test here at once.
        /// </summary>
        private AnalogInputModule Module16 => _modules.Single(m => m.NumberOfChannels == 16);

        [Fact]
        public void FindModules_ListsClockedSharedRangeModulesAndReportsIndividualRanges()
        {
            // The four modules in the order the search lists them, given by their channel counts.
            Assert.Equal(new uint[] { 16, 4, 8, 8 }, _modules.Select(m => m.NumberOfChannels));
            Assert.StartsWith("ADQ-16AI, Board 0, Module 0, 16 Channels, 4 Ranges, max. 500kHz", Module16.ModuleName);
            // The board with individual ranges shows up only as an info text.
            Assert.Contains(_infoTexts, t => t.Contains("Board 1, Module 0 has individual ranges."));
            Assert.Equal("0: -10V...10V", Module16.DefaultRange.RangeText);
        }

        [Fact]
        public void ReadFramesFromModule_GivesPhysicalValuesOfTheChosenChannelsAndRanges()
        {
            AnalogInputModule module = Module16;
            module.NumberOfFrames = 200;
            module.DesiredSampleFrequency = 10000;
            module.ChannelSettings.Clear();
            // Added out of channel order; the frames come in channel order.
            module.AddChannelSetting(3, module.Ranges[2]);
            module.AddChannelSetting(0, module.Ranges[0]);
            module.UpdateChannelList();
            module.ConfigureModule();
            module.ReadFramesFromModule();

            Assert.Equal(0u, module.AdqError);
            Assert.Equal(10000.0, module.ActualSampleFrequency);
            // 200 frames at 10000 Hz take 200 / 10000 = 0.02 s.
            Assert.Equal(0.02, module.GetSecondsToWait(), 9);
            // 200 frames times 2 chosen channels gives 400 values.
            Assert.Equal(400u, module.TotalNumberOfValuesRead);
            // Values are interleaved frame by frame, so even indexes belong to channel 0 and odd
            // ones to channel 3.
            double[] channel0 = module.PhysicalFrames.Where((v, i) => i % 2 == 0).ToArray();
            double[] channel3 = module.PhysicalFrames.Where((v, i) => i % 2 == 1).ToArray();
            // Channel 0 is a 50 Hz sine around -2 V; 200 frames at 10 kHz hold one whole period.
            Assert.Equal(-2.0, channel0.Average(), 2);
            Assert.Equal(-3.0, channel0.Min(), 1);
            // Channel 3 swings from -2.25 V to 1.25 V, clipped to the ±1 V range.
            Assert.Equal(1.0, channel3.Max(), 3);
            Assert.Equal(-1.0, channel3.Min(), 3);
            // Range 2 spans 2 V, split into 65535 steps, so one step is 2 / 65535 V.
            Assert.Equal(2.0 / 65535, module.MinResolution, 12);
        }

        [Fact]
        public void ConfigureModule_ActualFrequencyComesFromAnIntegerDivider()
        {
            AnalogInputModule module = Module16;
            module.DesiredSampleFrequency = 30000;
            module.ChannelSettings.Clear();
            module.AddChannelSetting(1, module.DefaultRange);
            module.UpdateChannelList();
            module.ConfigureModule();

            // 80e6 / 30000 is about 2666.67; the divider becomes 2667, so the actual rate is about
            // 29996.25 Hz, slightly below the request.
            Assert.Equal(80e6 / 2667, module.ActualSampleFrequency, 6);
            Assert.Equal(2667 / 80e6, module.SampleTime, 12);
        }

        [Theory]
        [InlineData(0u, 1000.0, true, "Please enter a valid number of frames.")]
        [InlineData(10u, 1000.0, false, "Please select channels in the channel list.")]
        [InlineData(10u, 0.0, true, "Please enter a valid sample frequency.")]
        public void ConfigureModule_RejectsInvalidInput(uint frames, double frequency, bool withChannel, string message)
        {
            AnalogInputModule module = Module16;
            module.NumberOfFrames = frames;
            module.DesiredSampleFrequency = frequency;
            module.ChannelSettings.Clear();
            if (withChannel)
            {
                module.AddChannelSetting(0, module.DefaultRange);
            }
            // Called even without a channel, so the empty list reaches ConfigureModule and is
            // rejected there.
            module.UpdateChannelList();

            // Each bad input makes ConfigureModule throw an ApplicationException, and the exact
            // message is what the test checks.
            ApplicationException ex = Assert.Throws<ApplicationException>(() => module.ConfigureModule());
            Assert.Equal(message, ex.Message);
        }

        [Fact]
        public void StopAndReset_ReportDriverErrorsOnceTheDriverIsClosed()
        {
            AnalogInputModule module = Module16;
            List<string> texts = new List<string>();
            module.OnInfoTextChanged += (s, e) => texts.Add(e.InfoText);

            // With the driver open both calls return 0 and add no text, so the first two texts can
            // only come from the calls after closing.
            Assert.Equal(0u, module.StopAcquisition());
            Assert.Equal(0u, module.Reset());
            _locator.CloseAdqDriver();

            // Once the driver is closed, stopping and resetting fail with a nonzero error code.
            Assert.NotEqual(0u, module.StopAcquisition());
            Assert.NotEqual(0u, module.Reset());
            // Texts 0 and 1 come from the stop and the reset, in that order.
            Assert.StartsWith("API-function adqStop returned Error number: 0x", texts[0]);
            Assert.StartsWith("API-function adqResetModule returned Error number: 0x", texts[1]);
        }

        [Fact]
        public void ReadFramesFromModule_AfterResetReportsTheDriverError()
        {
            AnalogInputModule module = Module16;
            module.NumberOfFrames = 5;
            module.DesiredSampleFrequency = 1000;
            module.ChannelSettings.Clear();
            module.AddChannelSetting(2, module.DefaultRange);
            module.UpdateChannelList();
            module.ConfigureModule();
            // The reset comes between configuring and reading, so the read runs on a module that
            // is no longer configured.
            module.Reset();
            module.ReadFramesFromModule();

            Assert.NotEqual(0u, module.AdqError);
            // A failed read counts no values.
            Assert.Equal(0u, module.TotalNumberOfValuesRead);
        }
    }
}
