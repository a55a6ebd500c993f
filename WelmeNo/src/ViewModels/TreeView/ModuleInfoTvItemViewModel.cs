/*
 * Builds the child rows that describe one module in the device tree. The constructor stores the
 * module and then fills ChildTreeViewItems. Type, description and clock type come first, then
 * clock rows when a base frequency is set, then rows for the module's kind. The kind is found by a
 * chain of type tests in which each match adds its rows and returns, so at most one kind-specific
 * block runs, and a module matching none shows only the common rows. The shared digital rows and
 * the interrupt node come from two helpers.
 */
namespace WelmeNo.ViewModels.TreeView
{
    using System;
    using Models;
    using Utility;

    public class ModuleInfoTvItemViewModel : TreeViewItemViewModel
    {
        Module _module;

        public ModuleInfoTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, Module module) : base(parentViewModel, tvItem)
        {
            // _module must be set before the load call, because loading reads it and the base
            // constructor adds no children.
            _module = module;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            // 1. Module type
            string moduleTypeImageName = TreeViewCommon.GetModuleTypeImageName(_module.ModuleType);
            // The icon comes from TreeViewCommon, which gives Info.png for an unknown module type,
            // while the displayed name comes from AdqCommon.
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem(moduleTypeImageName, "Type", AdqCommon.GetModuleTypeName(_module.ModuleType))));

            // 2. Module description
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("Description.png", "Description", _module.Description)));

            // 3. Module clock type
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("ClockType.png", "Clock type", AdqCommon.GetClockTypeName(_module.ClockType))));

            // 4. Module base clock frequency
            if(_module.ClockBaseFrequencyHz > 0)
            {
                // These frequency rows appear only for a positive base frequency, which also keeps
                // zero out of the 1 / frequency period on the next line.
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BaseFrequency.png", "Clock base frequency", AdqCommon.FormatDoubleValue(_module.ClockBaseFrequencyHz, "Hz"))));
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BasePeriod.png", "Base period", AdqCommon.FormatDoubleValue(1 / _module.ClockBaseFrequencyHz, "s"))));

                // 5. Module minimum clock divider
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("Divider.png", "Clock minimum divider", _module.ClockMinimumDivider.ToString())));

                // 5.1. Max. frequency and min Period
                if (_module.ClockMinimumDivider > 0 && _module is ContinuousModule)
                {
                    // Max frequency and min period are shown only for continuous modules with a
                    // nonzero minimum divider; the cast cannot fail after the is test.
                    ContinuousModule contModule = (ContinuousModule)_module;
                    ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("MaxFrequency.png", "Max. frequency", AdqCommon.FormatDoubleValue(contModule.ClockMaxFrequencyHz, "Hz"))));
                    ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("SampleTime.png", "Min. period", AdqCommon.FormatDoubleValue(1 / contModule.ClockMaxFrequencyHz, "s"))));
                }

                // 6. Module dedicated board internal data buffer size
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BufferSize.png", "Internal data buffer size", string.Format("{0} values", _module.InternalDataBufferSizeValues))));
            }

            // 7. Module specific info remaining
            if (_module is DoModule)
            {
                // Each kind-specific branch returns, so only the first matching type test adds
                // rows. If one of these module classes derives from another, the order of the
                // tests decides which branch a module gets.
                DoModule doModule = (DoModule)_module;
                // DoModule gets only the shared digital rows. The Dio and Di branches below add a
                // sample frequency node after them.
                LoadDigitalChildTreeViewItems(parentViewModel, doModule);
                return;
            }

            if (_module is DioModule)
            {
                DioModule dioModule = (DioModule)_module;
                LoadDigitalChildTreeViewItems(parentViewModel, dioModule);
                // Dio and Di modules list their maximum sample frequencies right after the shared
                // digital rows.
                ChildTreeViewItems.Add(new MaxSampleFrequenciesTvItemViewModel(parentViewModel, new TreeViewValueItem("FrequencyList.png", "Maximum sample frequencies", ""), dioModule.MaximumSampleFrequencies));
                return;
            }

            if (_module is DiModule)
            {
                DiModule diModule = (DiModule)_module;
                LoadDigitalChildTreeViewItems(parentViewModel, diModule);
                ChildTreeViewItems.Add(new MaxSampleFrequenciesTvItemViewModel(parentViewModel, new TreeViewValueItem("FrequencyList.png", "Maximum sample frequencies", ""), diModule.MaximumSampleFrequencies));
                // The filter list node and the current filter row appear only when FilterTimesList
                // exists and has entries.
                if (diModule.FilterTimesList != null && diModule.FilterTimesList.Count > 0)
                {
                    ChildTreeViewItems.Add(new DigitalFilterTvItemViewModel(parentViewModel, new TreeViewValueItem("DigitalFilters.png", "Digital filters", ""), diModule));
                    // The filter time is held in picoseconds and divided by 1e12 to get seconds;
                    // for example, 5,000,000 ps becomes 5e-6 s before formatting.
                    string digitalFilter = AdqCommon.FormatDoubleValue(diModule.CurrentFilterTimePs / 1e12, "s");
                    ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DigitalFilter.png", "Current digital filter", digitalFilter)));
                }

                return;
            }

            if (_module is AiModule)
            {
                // Analog input rows follow a fixed order: trigger, interrupt, shared data rate,
                // channel count, sample frequencies, range count, and one node per range.
                AiModule aiModule = (AiModule)_module;

                // 1. Information whether module supports HW trigger
                if (aiModule.SupportsHardwareTrigger)
                {
                    // The trigger node appears only when the module supports a hardware trigger,
                    // and the interrupt node only when the module is an interrupt source.
                    ChildTreeViewItems.Add(new HardwareTriggerInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("HardwareTrigger.png", "Hardware trigger info", ""), aiModule));
                }

                // 1.1. Irq info if defined
                if (aiModule.IsIrqSource)
                {
                    LoadIrqTreeViewItems(parentViewModel, _module);
                }

                // 2. AI shared data rate
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("SharedDataRate.png", "Shared data rate", AdqCommon.GetYesNoText(aiModule.SharedDataRate))));

                // 3. AI number of channels
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("NumberOfChannels.png", "Number of channels", aiModule.NumberOfChannels.ToString())));

                // 3.1 AI Maximum sample rates
                ChildTreeViewItems.Add(new MaxSampleFrequenciesTvItemViewModel(parentViewModel, new TreeViewValueItem("FrequencyList.png", "Maximum sample frequencies", ""), aiModule.MaximumSampleFrequencies));

                // 4. AI Number Of Ranges
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("NumberOfRanges.png", "Number of ranges", aiModule.NumberOfRanges.ToString())));

                // 4.1 AI Ranges
                for (uint rangeIndex = 0; rangeIndex < aiModule.NumberOfRanges; rangeIndex++)
                {
                    // The loop takes NumberOfRanges as the count of ModuleRanges, so a shorter
                    // list makes the indexer throw. Each range becomes a node headed "Range 0",
                    // "Range 1" and so on. Its value is the range's display text, and its children
                    // come from RangeInfoTvItemViewModel.
                    ChildTreeViewItems.Add(new RangeInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("Range.png", "Range " + rangeIndex, aiModule.ModuleRanges[(int)rangeIndex].PhysicalRangeDisplayText), aiModule, aiModule.ModuleRanges[(int)rangeIndex]));
                }
                return;
            }

            if (_module is AoModule)
            {
                // Analog output uses the same trigger and per-range structure as analog input, but
                // it has no interrupt, shared rate, channel or sample frequency rows.
                AoModule aoModule = (AoModule)_module;

                // 1. Information whether module supports HW trigger
                if (aoModule.SupportsHardwareTrigger)
                {
                    ChildTreeViewItems.Add(new HardwareTriggerInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("HardwareTrigger.png", "Hardware trigger info", ""), aoModule));
                }

                // 2. AO Number Of Ranges
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("NumberOfRanges.png", "Number of ranges", aoModule.NumberOfRanges.ToString())));

                // 2.1 AO Ranges
                for (uint rangeIndex = 0; rangeIndex < aoModule.NumberOfRanges; rangeIndex++)
                {
                    ChildTreeViewItems.Add(new RangeInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("Range.png", "Range " + rangeIndex, aoModule.ModuleRanges[(int)rangeIndex].PhysicalRangeDisplayText), aoModule, aoModule.ModuleRanges[(int)rangeIndex]));
                }
                return;
            }
            if (_module is CntrModule)
            {
                CntrModule cntrModule = (CntrModule)_module;

                // 1 Counter type
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("CounterType.png", "Counter type", AdqCommon.GetCounterTypeName(cntrModule.CounterType))));

                // 2 Counter width
                string formattedWidth = string.Format("{0} Bit, max. start value: {1}", cntrModule.WidthBits, Math.Pow(2, cntrModule.WidthBits) - 1);
                // formattedWidth shows the largest start value as 2^WidthBits - 1, computed as a
                // double; for example, 16 bits gives "16 Bit, max. start value: 65535".
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("CounterWidth.png", "Counter width", formattedWidth)));

                // 3 Counter ClockSource
                ChildTreeViewItems.Add(new CntrClockSourcesTvItemViewModel(parentViewModel, new TreeViewValueItem("ClockSources.png", "Clock sources", ""), cntrModule));

                // 4. Information whether module supports HW trigger
                if (cntrModule.SupportsHardwareTrigger)
                {
                    // Counters place the trigger node after the clock sources and before the
                    // sample frequency list and the interrupt node.
                    ChildTreeViewItems.Add(new HardwareTriggerInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("HardwareTrigger.png", "Hardware trigger info", ""), cntrModule));
                }

                // 4.2 Counter maximum sample rates
                ChildTreeViewItems.Add(new MaxSampleFrequenciesTvItemViewModel(parentViewModel, new TreeViewValueItem("FrequencyList.png", "Maximum sample frequencies", ""), cntrModule.MaximumSampleFrequencies));

                // 5. Information whether module is interrupt source
                if (cntrModule.IsIrqSource)
                {
                    LoadIrqTreeViewItems(parentViewModel, _module);
                }
                return;
            }
            // External interrupt modules always get the interrupt node, with no IsIrqSource test
            // as in the other branches.
            if (_module is ExtIrqModule)
            {
                // 1. Information whether module is interrupt source
                LoadIrqTreeViewItems(parentViewModel, _module);
                return;
            }
            if (_module is I2cModule)
            {
                // I2C rows give the speed formatted in bit/s, and whether 7-bit and 10-bit
                // addresses are supported as yes/no text.
                I2cModule i2cModule = (I2cModule)_module;
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BitsPerSecond.png", "Speed", AdqCommon.FormatDoubleValue(i2cModule.SpeedBitsPerSecond, "bit/s"))));
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("I2c7BitAddress.png", "Supports 7-bit addresses", AdqCommon.GetYesNoText(i2cModule.Supports7BitAddresses))));
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("I2c10BitAddress.png", "Supports 10-bit addresses", AdqCommon.GetYesNoText(i2cModule.Supports10BitAddresses))));
                return;
            }

            if (_module is PwmModule)
            {
                // PWM rows use the module's own base frequency, minimum divider and max frequency.
                // These are separate from the clock rows shown earlier when ClockBaseFrequencyHz
                // is positive.
                PwmModule pwmModule = (PwmModule)_module;
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BaseFrequency.png", "Base frequency", AdqCommon.FormatDoubleValue(pwmModule.BaseFrequencyHz, "Hz"))));
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("Divider.png", "Minimum divider", pwmModule.MinimumDivider.ToString())));
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("MaxFrequency.png", "Max frequency", AdqCommon.FormatDoubleValue(pwmModule.MaxFrequency, "Hz"))));
                return;
            }
        }

        /// <summary>
        /// Adds the rows shared by the digital module kinds: port width, isolation and TTL as
        /// yes/no, and an optional hardware trigger node. An interrupt-source yes/no row is always
        /// shown, followed by the interrupt detail node only when the answer is yes.
        /// </summary>
        private void LoadDigitalChildTreeViewItems(TreeViewItemViewModel parentViewModel, DigitalModule dm)
        {
            // Module port width
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PortWidth.png", "Port width", string.Format("{0} Bit", dm.PortWidthBits))));

            // Module is isolated
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("OptoIsolated.png", "Isolated", AdqCommon.GetYesNoText(dm.IsIsolated))));

            // Module is TTL
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("TTL.png", "TTL", AdqCommon.GetYesNoText(dm.IsTTL))));

            // Information whether module supports HW trigger
            if (dm.SupportsHardwareTrigger)
            {
                ChildTreeViewItems.Add(new HardwareTriggerInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("HardwareTrigger.png", "Hardware trigger info", ""), dm));
            }

            // Module is interrupt source
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("IsIrqSource.png", "Is interrupt source", AdqCommon.GetYesNoText(dm.IsIrqSource))));
            if (dm.IsIrqSource)
            {
                // 1.1 Irq info
                LoadIrqTreeViewItems(parentViewModel, dm);
            }
        }

        /// <summary>
        /// Interrupt details form a single node, whose own children come from
        /// IrqInfoTvItemViewModel built from the given module.
        /// </summary>
        private void LoadIrqTreeViewItems(TreeViewItemViewModel parentViewModel, Module module)
        {
            ChildTreeViewItems.Add(new IrqInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("Interrupt.png", "Interrupt info", ""), module));
        }
    }
}
