/*
 * Adds port width, TTL and isolation flags to a clocked module; subclasses pass these values in
 * from their own info structures by calling SetDigitalModuleInfo in their constructors.
 */
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class DigitalModule : ContinuousModule
    {
        public DigitalModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
        }

        /// <summary>
        /// Until this is called, the three properties hold 0 and false.
        /// </summary>
        public void SetDigitalModuleInfo(uint portWidthBits, bool isTTL, bool isIsolated)
        {
            PortWidthBits = portWidthBits;
            IsTTL = isTTL;
            IsIsolated = isIsolated;
        }

        #region Properties

        public uint PortWidthBits { get; private set; }
        public bool IsTTL { get; private set; }
        public bool IsIsolated { get; private set; }
        #endregion
    }
}
