using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using ALLDAQ_DLL.Devices.Boards;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WelmeNo.Models;
using WelmeNo.Utility;
using WelmeNo.ViewModels;
using WelmeNo.ViewModels.ListView;
using Xunit;

namespace ADQ.Tests.WelmeNo
{
    /// <summary>
    /// WelmeNo's adjustment view models as the main view model opens them, on the simulated
    /// bench, along the paths that need no WPF dialog.
    /// </summary>
    public class ViewModelTests : IDisposable
    {
        private readonly ModuleLocator _locator = new ModuleLocator();

        public ViewModelTests()
        {
            _locator.InitModuleLocator();
        }

        public void Dispose()
        {
            Messenger.Reset();
            _locator.Dispose();
        }

        private Board Board3 => _locator.Boards.Single(b => b.BoardIndex == 3);

        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// What AI channel 0 of board 3, wired to AO channel 0, reads in range 0.
        /// </summary>
        private uint ReadLoopback()
        {
            Assert.Equal(0u, AdqDriver.adqAISetChannelAndRange(3, 0, 0, 0));
            Assert.Equal(0u, AdqDriver.adqReadSingle(3, 0, out uint value));
            return value;
        }

        [Fact]
        public void ProvideInputAi_ValidatesTheNominalValueAndHandsItBack()
        {
            AnalogModuleRange range = Board3.AiModules[0].ModuleRanges[0];
            InputAiDTO dto = new InputAiDTO
            {
                AnalogRange = range,
                NumberOfChannels = 8,
                ValueName = "Upper",
                DigitalValueOtherPoint = range.NominalDigitalLower,
                ValueNameOtherPoint = "Lower",
                DefaultPhysicalValue = range.NominalPhysicalUpper,
                DefaultDigitalValue = range.NominalDigitalUpper,
                InitialPhysicalValue = range.NominalPhysicalUpper,
                InitialDigitalValue = range.NominalDigitalUpper,
                CurrentStepNumber = 1,
                NumberOfSteps = 2,
                AdjustmentPointName = "Upper",
                ChannelIndexes = new List<uint> { 0, 2 },
            };
            ProvideInputAiViewModel vm = new ProvideInputAiViewModel(dto);
            Assert.Equal("Please connect the following 2 channels to your power-supply or calibrator:", vm.LabelContentConnectChannel);

            vm.NominalPhysicalText = "no number";
            Assert.NotNull(vm["NominalPhysicalText"]);
            Assert.False(vm.OkCommand.CanExecute(null));

            // The lower point's value is refused for the upper point.
            vm.NominalPhysicalText = range.DigitalToPhysical(range.NominalDigitalLower).ToString();
            Assert.NotNull(vm["NominalPhysicalText"]);

            vm.NominalPhysicalText = "5";
            Assert.Null(vm["NominalPhysicalText"]);
            vm.OkCommand.Execute(null);
            Assert.False(dto.IsCancelled);
            Assert.Equal(range.PhysicalToDigital(5), dto.UpdatedDigitalValue);
            Assert.Equal(5.0, dto.UpdatedPhysicalValue, 3);
        }

        /// <summary>
        /// The AO window's steps (its view model posts to the WPF dispatcher, which Mono lacks):
        /// output each point unadjusted, apply the measured value, apply both to the driver.
        /// </summary>
        [Fact]
        public void AnalogOutputAdjustment_OutputsMeasuresAndAppliesBothPoints()
        {
            AoModule ao = Board3.AoModules[0];
            AnalogModuleRange range = ao.ModuleRanges[0];
            AdjustmentIO io = _locator.AdjustmentIo;
            io.SetModule(ao);
            ao.InitAdjustmentData();
            Assert.True(ao.ActivateSelectedUserAdjustment());
            Assert.True(io.InitAoModuleChannelAdjustmentValuesToUnadjusted(0));

            foreach (AdjustmentPart part in new[] { AdjustmentPart.Upper, AdjustmentPart.Lower })
            {
                uint nominal = part == AdjustmentPart.Upper ? range.NominalDigitalUpper : range.NominalDigitalLower;
                Assert.True(ao.WriteValue(nominal));
                uint actual = ReadLoopback();
                // The AO and the AI each add their error.
                Assert.NotEqual(nominal, actual);
                ao.UpdateAcquiredValue(part, nominal, actual, 0);
            }
            Assert.Equal(AdjustmentValuesStatus.Complete, ao.GetAoAdjustmentValues(AdjustmentValueType.Acquisition, ao.ModuleIndex, 0).DigitalAdjValues.AdjValueStatus);
            Assert.True(io.ApplyAoAdjustmentDataToDriver(0));

            // Adjusted, the output hits its nominal value within a code or two.
            uint middle = range.PhysicalToDigital(2.5);
            Assert.True(ao.WriteValue(middle));
            Assert.InRange((int)ReadLoopback() - (int)middle, -2, 2);
            Assert.True(io.InitAoModuleChannelAdjustmentValuesToUnadjusted(0));
        }

        [Fact]
        public void AnalogOutputAdjustment_ModuleAndRangeChoiceEnableTheFileAndFactoryCommands()
        {
            AnalogOutputAdjustmentViewModel vm = new AnalogOutputAdjustmentViewModel(_locator.AdjustmentIo, Board3);
            RelayCommand[] commands = { vm.OpenAdjustmentFileCommand, vm.SaveAdjustmentToFileCommand, vm.LoadFactoryAdjustmentValuesCommand };
            Assert.DoesNotContain(commands, c => c.CanExecute(null));
            List<RelayCommand> changed = new List<RelayCommand>();
            foreach (RelayCommand command in commands)
                command.CanExecuteChanged += (sender, e) => changed.Add(command);

            // The window's module choice sets SelectedAoModule, whose setter (it names the WPF
            // dispatcher, which Mono lacks) activates the module.
            typeof(AnalogOutputAdjustmentViewModel).GetMethod("ActivateModule", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm, new object[] { Board3.AoModules[0] });

            Assert.Equal(commands, changed);
            // Opening a file and loading the factory values act on the range, which is not chosen yet.
            Assert.Equal(new[] { false, true, false }, commands.Select(c => c.CanExecute(null)));

            // The SelectedRange setter shows the range's rows through the WPF dispatcher.
            typeof(AnalogOutputAdjustmentViewModel).GetField("_selectedRange", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(vm, vm.Ranges[1]);
            Assert.All(commands, c => Assert.True(c.CanExecute(null)));
        }

        [Fact]
        public void MeasuredItemRow_UpdateValueAnnouncesTheCellsValueAndColour()
        {
            MeasuredItemRowViewModel row = new MeasuredItemRowViewModel(0, "Upper", "Actual");
            row.CellValueItems.Add(new CellViewModel());
            List<string> changed = new List<string>();
            row.CellValueItems[0].PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            row.UpdateValue(0, "+1.5", ValueStatus.OutOfRange);

            Assert.Equal(new[] { "CellValue", "ForegroundColor" }, changed);
            Assert.Equal("Red", row.CellValueItems[0].ForegroundColor);
        }

        [Fact]
        public void AnalogInputAdjustment_ValidatesInputsAndSetsChannelsAndRange()
        {
            AiModule aiModule = Board3.AiModules[0];
            AnalogInputAdjustmentViewModel vm = new AnalogInputAdjustmentViewModel(_locator.AdjustmentIo, aiModule);
            WaitFor(() => vm.SelectedRange != null);

            vm.DesiredSampleFrequencyText = "";
            Assert.NotNull(vm["DesiredSampleFrequencyText"]);
            vm.DesiredSampleFrequencyText = "1e9";
            Assert.NotNull(vm["DesiredSampleFrequencyText"]);
            vm.DesiredSampleFrequencyText = "1000";
            Assert.Null(vm["DesiredSampleFrequencyText"]);
            vm.NumberOfFrames = "-1";
            Assert.NotNull(vm["NumberOfFrames"]);
            vm.NumberOfFrames = "100";
            Assert.Null(vm["NumberOfFrames"]);

            vm.SelectAllCommand.Execute(null);
            vm.SelectInvertCommand.Execute(null);
            Assert.DoesNotContain(vm.AiChannelListItems, i => i.IsChecked);
            vm.AiChannelListItems[1].IsChecked = true;
            vm.AiChannelListItems[3].IsChecked = true;
            Assert.Equal(2u, aiModule.FrameLength);
            Assert.Equal(200u, vm.TotalNumberOfValues);

            vm.SelectedRange = vm.Ranges[2];
            vm.SetChannelsAndRangeCommand.Execute(null);
            Assert.Contains("- channel 3", aiModule.InfoText);
            Assert.Contains(vm.Ranges[2].RangeDisplayText, aiModule.InfoText);

            // Buffers for this many frames cannot be had: the adjustment ends at once.
            vm.NumberOfFrames = uint.MaxValue.ToString();
            vm.StartNewAdjustmentCommand.Execute(null);
            Assert.True(vm.IsAdjustmentStatusIdle);
            Assert.Contains("Adjustment ended with status: Error", vm.InfoText);
        }

        /// <summary>
        /// An acquisition that is stopped or fails ends the adjustment (the steps before it show the
        /// WPF input dialog, so they are called directly): the measured channels, set unadjusted in
        /// the driver, get the values the module holds from the EEPROM back.
        /// </summary>
        [Fact]
        public void AnalogInputAdjustment_StoppedAcquisitionRestoresTheChannelsFromTheEeprom()
        {
            AiModule aiModule = Board3.AiModules[0];
            AnalogInputAdjustmentViewModel vm = new AnalogInputAdjustmentViewModel(_locator.AdjustmentIo, aiModule);
            WaitFor(() => vm.SelectedRange != null);
            uint rangeIndex = vm.SelectedRange.RangeIndex;
            AdjustmentIoData data = new AdjustmentIoData(aiModule.ModuleIndex, 1, rangeIndex);
            data.DigitalAdjValues.Nominal1 = 10100; data.DigitalAdjValues.Actual1 = 10000;
            data.DigitalAdjValues.Nominal2 = 50100; data.DigitalAdjValues.Actual2 = 50000;
            _locator.AdjustmentIo.SetImportedAdjustmentValuesToAcquisition(new List<AdjustmentIoData> { data }, rangeIndex);
            Assert.True(_locator.AdjustmentIo.ApplyAiAdjustmentDataToDriver(1, rangeIndex));

            typeof(AnalogInputAdjustmentViewModel).GetMethod("InitInputAiDTO", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm, new object[] { new List<uint> { 1 } });
            typeof(AnalogInputAdjustmentViewModel).GetMethod("UpdateAcquisitionStatus", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm, new object[] { AcquisitionStatus.Cancelled });

            Assert.Equal(AdjustmentValuesStatus.Unadjusted, aiModule.GetAiAdjustmentValues(AdjustmentValueType.Driver, aiModule.ModuleIndex, 1, rangeIndex).DigitalAdjValues.AdjValueStatus);
        }
    }
}
