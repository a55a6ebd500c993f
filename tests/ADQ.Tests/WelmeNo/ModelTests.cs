/*
 * Tests WelmeNo's models on the simulated driver. Covered here are the board list and its infos,
 * XML export and import, loopback acquisitions, adjustment apply, reload and save, and error
 * reporting after the driver is closed. Each test gets a fresh ModuleLocator initialised in the
 * constructor. Dispose resets the messenger, disposes the locator and deletes the temporary files.
 * Acquire and RunAcquisition share one path: set frame length, frequency and frame count, start,
 * then wait on the status callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using WelmeNo.Messages;
using WelmeNo.Models;
using WelmeNo.Utility;
using Xunit;

namespace ADQ.Tests.WelmeNo
{
    /// <summary>
    /// WelmeNo's models as its view models join them, on the simulated driver: board 3 of the
    /// bench has an AO module whose channel 0 is looped back to AI channel 0.
    /// </summary>
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// One locator per test instance; Dispose releases it after the test.
        /// </summary>
        private readonly ModuleLocator _locator = new ModuleLocator();
        /// <summary>
        /// Paths handed out by TempFile, deleted in Dispose.
        /// </summary>
        private readonly List<string> _files = new List<string>();

        public ModelTests()
        {
            _locator.InitModuleLocator();
        }

        public void Dispose()
        {
            // Drops registrations such as the one in the UpdateAcquiredValues test, so they do not
            // outlive their test.
            Messenger.Reset();
            _locator.Dispose();
            _files.ForEach(File.Delete);
        }

        /// <summary>
        /// Looked up by BoardIndex on each access, not by list position; Boards[0], used below, is
        /// a different board.
        /// </summary>
        private Board Board3 => _locator.Boards.Single(b => b.BoardIndex == 3);
        private AiModule Ai => Board3.AiModules[0];
        private AoModule Ao => Board3.AoModules[0];

        private string TempFile()
        {
            // GetTempFileName creates an empty file, so the path exists before the exporter writes
            // to it.
            string file = Path.GetTempFileName();
            _files.Add(file);
            return file;
        }

        /// <summary>
        /// Runs an acquisition of the given channels in range 0 and waits for its end.
        /// </summary>
        private Acquisition Acquire(params uint[] channels)
        {
            // Runs at 10000 Hz and must end with Ended. The private _acquisition field is then
            // read by reflection for its averages and RMSDs.
            Assert.Equal(AcquisitionStatus.Ended, RunAcquisition(10000, channels));
            return (Acquisition)typeof(AiModule).GetField("_acquisition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Ai);
        }

        private AcquisitionStatus RunAcquisition(double frequency, uint[] channels)
        {
            // Overwritten by every status the callback reports.
            AcquisitionStatus status = AcquisitionStatus.Idle;
            using (ManualResetEventSlim ended = new ManualResetEventSlim())
            {
                // One frame holds one sample per listed channel, and 1000 frames are taken.
                Ai.FrameLength = (uint)channels.Length;
                Ai.DesiredSampleFrequency = frequency;
                Ai.NumberOfFrames = 1000;
                Assert.True(Ai.InitAcquisition(Ai.ModuleRanges[0], channels.ToList(), (s, e) =>
                {
                    status = e.AcqStatus;
                    // Busy is the only status treated as still running; any other status releases
                    // the wait.
                    if (status != AcquisitionStatus.Busy) ended.Set();
                }, null));
                Ai.StartAcquisition(32768);
                // The 10 s limit fails the test instead of hanging when no final status arrives.
                Assert.True(ended.Wait(TimeSpan.FromSeconds(10)));
            }
            // Returns the last status reported before the wait returned.
            return status;
        }

        [Fact]
        public void ModuleLocator_ListsTheBenchWithItsInfosAndReportsUnsupportedModules()
        {
            Assert.Equal(4, _locator.Boards.Count);
            Assert.Equal(new[] { "AI", "AO", "DI", "DO", "DIO", "CNTR", "EXTIRQ", "PWM", "FIN", "I2SO" },
                         Board3.Modules.Select(m => m.ModuleType.GetModuleTypeShortName()));
            Assert.Equal("PCI", Board3.BusType.GetBusTypeName());
            Assert.EndsWith("ALLDAQ_DLL.dll", _locator.LibraryPath);
            Assert.NotEqual(0u, _locator.LibraryVersion);
            Assert.Equal(new[] { 250000.0, 125000.0 }, Ai.MaximumSampleFrequencies.Take(2));
            // The private static helper is called by reflection with 528040 and must return this
            // text.
            Assert.Equal("4.8 or later", typeof(SystemInfo).GetMethod("CheckFor45PlusVersion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { 528040 }));
            Assert.Contains("Board 1, Module 0 has different ranges per channel.", _locator.DataErrorText);

            // Picks a level other than the current one so that the change can be seen.
            uint level = Board3.TTLVoltageLevelList.First(l => l != Board3.CurrentTTLVoltageLevel);
            Assert.Equal(0u, Board3.SetTtlVoltageLevel(level));
            // Zeroing the property first proves that GetCurrentTtlVoltageLevel reads the level
            // back from the driver into it.
            Board3.CurrentTTLVoltageLevel = 0;
            Assert.Equal(0u, Board3.GetCurrentTtlVoltageLevel());
            Assert.Equal(level, Board3.CurrentTTLVoltageLevel);
        }

        [Fact]
        public async Task XMLPropertiesExporter_WritesEveryBoardAndModuleAndReportsAFailedSave()
        {
            string file = TempFile();
            await new XMLPropertiesExporter(_locator).SaveToFile(file);

            XDocument document = XDocument.Load(file);
            string xml = document.ToString();
            foreach (Board board in _locator.Boards)
            {
                Assert.Contains(board.BoardName, xml);
            }
            // A complete export of the bench yields more than 100 elements.
            Assert.True(document.Descendants().Count() > 100);
            // The target lies in a directory that does not exist, and the exception reaches the
            // caller.
            await Assert.ThrowsAsync<DirectoryNotFoundException>(() => new XMLPropertiesExporter(_locator).SaveToFile(Path.Combine(file + ".missing", "system.xml")));
        }

        [Fact]
        public void Acquisition_GivesAveragesAndRmsdOfTheInputs()
        {
            AnalogModuleRange aoRange = Ao.ModuleRanges[0];
            Assert.True(Ao.WriteValue(aoRange.PhysicalToDigital(2.5)));

            // Averages and RMSDs are indexed by position in the channel list, so index 1 is
            // channel 4.
            Acquisition acquisition = Acquire(0, 4);

            AnalogModuleRange range = Ai.ModuleRanges[0];
            // AO and AI each add their gain and offset error to the looped-back 2.5 V.
            Assert.Equal(2.5, range.DigitalToPhysical(acquisition.ChannelAverages[0]), 1);
            // A steady input spreads by at most one code.
            Assert.InRange(acquisition.ChannelRmsds[0], 0u, 1u);
            // Channel 4 carries a 2 V sine of 250 Hz around 0 V: RMSD is 2 V / √2.
            Assert.Equal(0.0, range.DigitalToPhysical(acquisition.ChannelAverages[1]), 1);
            // RMSD in codes times PhysicalResolution gives volts; 2 / √2 is about 1.41.
            Assert.Equal(2.0 / Math.Sqrt(2), acquisition.ChannelRmsds[1] * range.PhysicalResolution, 1);
        }

        [Fact]
        public void Acquisition_ReportsAFailedStartAndTheNextRunStillRuns()
        {
            // Below 5 Hz a notification holds no frame, which the driver refuses at the start.
            Assert.Equal(AcquisitionStatus.Error, RunAcquisition(2, new uint[] { 0 }));
            // A normal run right after the error shows that the module is still usable.
            Acquire(0);
        }

        [Fact]
        public void AdjustmentIO_AppliesReloadsAndSavesChannelAdjustments()
        {
            AdjustmentIO io = _locator.AdjustmentIo;
            io.SetModule(Ai);
            Ai.InitAdjustmentData(AdqCommon.UserAdjustments[0]);
            Assert.True(Ai.ActivateSelectedUserAdjustment());
            Assert.True(io.ReadInitialModuleAdjustmentValues(0));
            // Before any import, channel 1 in range 0 is unadjusted in the driver.
            Assert.Equal(AdjustmentValuesStatus.Unadjusted, Ai.GetAiAdjustmentValues(AdjustmentValueType.Driver, Ai.ModuleIndex, 1, 0).DigitalAdjValues.AdjValueStatus);
            // Baseline average of channel 1 without adjustment.
            uint before = Acquire(1).ChannelAverages[0];

            // Shift channel 1 by 100 codes.
            AdjustmentIoData data = new AdjustmentIoData(Ai.ModuleIndex, 1, 0);
            // Nominal minus actual is 100 at both points, so the line is a pure shift: 10000
            // becomes 10100 and 50000 becomes 50100.
            data.DigitalAdjValues.Nominal1 = 10100; data.DigitalAdjValues.Actual1 = 10000;
            data.DigitalAdjValues.Nominal2 = 50100; data.DigitalAdjValues.Actual2 = 50000;
            io.SetImportedAdjustmentValuesToAcquisition(new List<AdjustmentIoData> { data }, 0);
            Assert.True(io.ApplyAiAdjustmentDataToDriver(1, 0));
            Assert.Equal(AdjustmentValuesStatus.Complete, Ai.GetAiAdjustmentValues(AdjustmentValueType.Driver, Ai.ModuleIndex, 1, 0).DigitalAdjValues.AdjValueStatus);
            // Allows a tolerance of 2 codes.
            Assert.Equal(before + 100, Acquire(1).ChannelAverages[0], 2u);
            // The changed text lists channel 1 while the driver differs from the EEPROM.
            Assert.Contains("- Channel 1", Ai.GetDriverAdjustmentValuesChangedText(1));

            // Reloading from the EEPROM drops the unsaved adjustment.
            Assert.True(io.ReloadAdjustmentDataFromEeprom());
            Assert.Equal(before, Acquire(1).ChannelAverages[0], 2u);

            // Saved, it survives a reload; then the unadjusted values are saved back.
            Assert.True(io.ApplyAiAdjustmentDataToDriver(1, 0));
            Assert.True(io.SaveDriverAdjustmentsToEeprom());
            Assert.True(io.ReloadAdjustmentDataFromEeprom());
            Assert.True(io.ReadModuleAdjustmentValues(0));
            // After saving, the reload keeps the shift and the changed text becomes empty, since
            // the driver now equals the EEPROM.
            Assert.Equal(before + 100, Acquire(1).ChannelAverages[0], 2u);
            Assert.Equal(string.Empty, Ai.GetDriverAdjustmentValuesChangedText(1));
            // Saving unadjusted values back leaves the simulated EEPROM as it was found for later
            // tests.
            Assert.True(io.InitAiModuleChannelAdjustmentValuesToUnadjusted(1, 0));
            Assert.True(io.SaveDriverAdjustmentsToEeprom());
        }

        [Fact]
        public void AdjustmentIO_BootAdjustmentIsKeptPerModule()
        {
            AdjustmentIO io = _locator.AdjustmentIo;
            io.SetModule(Ao);
            io.SetDefaultBootAdjustmentID(AdqCommon.UserAdjustments[2].Key);
            // Cleared so that InitDefaultBootAdjustmentID has to set it.
            Ao.AdjustmentOnBoot = AdqCommon.AdjustmentUnknown;

            io.InitDefaultBootAdjustmentID();
            // UserAdjustments is zero-based while the display is one-based: index 2 shows "User 3"
            // and index 5 shows "User 6".
            Assert.Equal("User 3", Ao.AdjustmentOnBoot.Value);
            Assert.Equal("User 6", AdqCommon.GetAdjustment(AdqCommon.UserAdjustments[5].Key).Value);
            // Sets the default back to the factory adjustment without an error.
            io.SetDefaultBootAdjustmentID(AdqCommon.FactoryAdjustment.Key);
            Assert.Equal(string.Empty, io.ErrorText);
        }

        [Fact]
        public async Task XMLAdjustment_ExportedFileIsReadBackAndRefusedByAnotherBoard()
        {
            AdjustmentIO io = _locator.AdjustmentIo;
            io.SetModule(Ai);
            Ai.InitAdjustmentData(AdqCommon.UserAdjustments[0]);
            Assert.True(io.ReadInitialModuleAdjustmentValues(0));
            string file = TempFile();
            await new XMLAdjustmentExporter(Ai).SaveToFile(file);
            // A directory that does not exist makes the adjustment export throw too.
            await Assert.ThrowsAsync<DirectoryNotFoundException>(() => new XMLAdjustmentExporter(Ai).SaveToFile(Path.Combine(file + ".missing", "adjustment.xml")));

            List<AdjustmentIoData> read = new List<AdjustmentIoData>();
            XMLAdjustmentImporter importer = new XMLAdjustmentImporter(Ai, read, 0);
            Assert.True(importer.ReadFromFile(file), importer.ErrorText);
            // The file holds one entry per AI channel.
            Assert.Equal(Ai.NumberOfChannels, (uint)read.Count);

            // An AI module on another board refuses the file and explains why in ErrorText.
            AiModule other = _locator.Boards[0].AiModules[0];
            importer = new XMLAdjustmentImporter(other, read, 0);
            Assert.False(importer.ReadFromFile(file));
            Assert.False(string.IsNullOrEmpty(importer.ErrorText));
        }

        [Theory]
        [InlineData(AdjustmentMethod.TwoPoints, AdjustmentValuesStatus.Incomplete)]
        [InlineData(AdjustmentMethod.UpperOffset, AdjustmentValuesStatus.Complete)]
        public void UpdateAcquiredValues_CarriesTheOffsetToTheOtherPointOnlyForOffsetMethods(AdjustmentMethod method, AdjustmentValuesStatus expected)
        {
            List<AcquiredValuesDTO> received = new List<AcquiredValuesDTO>();
            // Each message's values are copied into a new DTO as they arrive, so the test keeps
            // what was sent at that moment.
            Messenger.Default.Register<AcquiredValuesUpdatedMessage>(this, m => received.Add(new AcquiredValuesDTO
            {
                AdjustmentPart = m.AcquiredValues.AdjustmentPart,
                NominalDigital = m.AcquiredValues.NominalDigital,
                ActualDigital = m.AcquiredValues.ActualDigital,
                Status = m.AcquiredValues.Status,
            }));
            Ai.InitAdjustmentData(AdqCommon.UserAdjustments[1]);
            // Channel 4, range 0, starts unadjusted, and its acquisition supplies the measured
            // average.
            Ai.SetAcquiredValuesToUnadjusted(Ai.ModuleIndex, 4, 0);
            Acquisition acquisition = Acquire(4);

            Ai.UpdateAcquiredValues(method, AdjustmentPart.Upper, 32800, 10000, 0);

            // The average minus the 32800 passed above; for example, an average of 32850 gives an
            // offset of 50.
            int offset = (int)acquisition.ChannelAverages[0] - 32800;
            Assert.Equal(AdjustmentPart.Upper, received[0].AdjustmentPart);
            Assert.Equal(expected, received.Last().Status);
            if (method == AdjustmentMethod.TwoPoints)
            {
                // The two-point method sends only the upper point, which leaves the values
                // Incomplete.
                Assert.Single(received);
            }
            else
            {
                Assert.Equal(AdjustmentPart.Lower, received[1].AdjustmentPart);
                // Offset methods also send the lower point shifted by the same offset: with an
                // offset of 50, 10000 becomes 10050, and the values are Complete.
                Assert.Equal((uint)(10000 + offset), received[1].ActualDigital);
            }
        }

        [Fact]
        public void AnalogModuleRange_DigitalToPhysicalInvertsPhysicalToDigital()
        {
            AnalogModuleRange range = new AnalogModuleRange(0, 1000, 5000, 655360, -1.0, 1.0);

            // By these asserts, digital 1000 corresponds to -1.0.
            Assert.Equal(-1.0, range.DigitalToPhysical(1000), 9);
            // PhysicalToDigital gives a whole code, so the round trip only holds to three
            // decimals.
            Assert.Equal(0.5, range.DigitalToPhysical(range.PhysicalToDigital(0.5)), 3);
        }

        [Fact]
        public void Modules_ReportDriverErrorsOnceTheDriverIsClosed()
        {
            Ai.FrameLength = 2;
            // Channels 0 and 2 fill the frame length of 2, and InfoText lists channel 2.
            Ai.ActivateRangeForSelectedChannels(1, new List<uint> { 0, 2 });
            Assert.Contains("- channel 2", Ai.InfoText);
            Ai.ActivateRangeForSelectedChannels(1, new List<uint>());
            Assert.Equal("The channel list is empty. At least one channel must be selected.", Ai.ErrorText);

            // Closes the driver before the test ends; Dispose disposes the locator again
            // afterwards.
            _locator.Dispose();
            Assert.False(Ao.WriteValue(100));
            // A failed driver call puts the function's name into ErrorText.
            Assert.StartsWith("API-function adqWriteSingle returned", Ao.ErrorText);
        }
    }
}
