/*
 * Describes a digital input module: the digital fields come from the input info structure, and the
 * available filter times are copied into a list. When the module has filters, the constructor also
 * reads the filter time in use. It then asks the driver once for a maximum sample frequency.
 */
using System.Collections.Generic;
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class DiModule : DigitalModule
    {
        public List<double> MaximumSampleFrequencies { get; } = new List<double>();

        public List<ulong> FilterTimesList { get; } = new List<ulong>();

        public DiModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQDIModuleInfo diModuleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
            SetDigitalModuleInfo(diModuleInfo.PortWidthBits, diModuleInfo.IsTTL, diModuleInfo.IsOptoIsolated);

            NumberOfFilters = diModuleInfo.NumberOfFilters;
            // Only the first NumberOfFilters entries of the picosecond array are copied, in array
            // order. With no filters the list stays empty and CurrentFilterTimePs stays 0.
            if (diModuleInfo.NumberOfFilters > 0)
            {
                for (uint i = 0; i < diModuleInfo.NumberOfFilters; ++i)
                {
                    FilterTimesList.Add(diModuleInfo.FilterTimePicoseconds[i]);
                }
                ReadCurrentFilterTimePs();
            }
            InitMaximumSampleFrequencies();

        }

        private void InitMaximumSampleFrequencies()
        {
            double frequency;
            if (AdqDriver.adqGetMaximumSampleFrequency(_boardIndex, _moduleIndex, 1u, out frequency) == AdqStatus.ADQ_STATUS_OK)
            {
                MaximumSampleFrequencies.Add(frequency);
            }

        }

        #region Properties

        public uint NumberOfFilters { get; }
        public ulong CurrentFilterTimePs { get; set; }
        #endregion

        #region ADQAPI functions
        /// <summary>
        /// The status code is returned but not stored, and the constructor ignores it; on failure
        /// CurrentFilterTimePs keeps its previous value.
        /// </summary>
        private uint ReadCurrentFilterTimePs()
        {
            ulong filterTimePicoseconds;
            uint adqError = AdqDriver.adqDIOGetFilterPicoseconds(Board.BoardIndex, ModuleIndex, out filterTimePicoseconds);
            if (adqError == AdqStatus.ADQ_STATUS_OK)
            {
                CurrentFilterTimePs = filterTimePicoseconds;
            }
            return adqError;
        }
        #endregion
    }
}
