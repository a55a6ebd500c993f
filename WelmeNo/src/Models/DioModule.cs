/*
 * Describes a digital input/output module, filling the digital fields from the I/O info structure
 * and asking the driver once for a maximum sample frequency.
 */
using System.Collections.Generic;
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class DioModule : DigitalModule
    {
        private List<double> _maxSampleFrequencies = new List<double>();

        public DioModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQDIOModuleInfo dioModuleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
            SetDigitalModuleInfo(dioModuleInfo.PortWidthBits, dioModuleInfo.IsTTL, dioModuleInfo.IsOptoIsolated);
            InitMaximumSampleFrequencies();
        }
        private void InitMaximumSampleFrequencies()
        {
            double frequency;
            if (AdqDriver.adqGetMaximumSampleFrequency(_boardIndex, _moduleIndex, 1u, out frequency) == AdqStatus.ADQ_STATUS_OK)
            {
                _maxSampleFrequencies.Add(frequency);
            }
        }

        /// <summary>
        /// Returns the backing list itself, which holds one value when the driver call succeeded
        /// and is empty otherwise.
        /// </summary>
        public List<double> MaximumSampleFrequencies { get { return _maxSampleFrequencies; } }
    }
}
