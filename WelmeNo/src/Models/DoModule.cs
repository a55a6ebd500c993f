/*
 * Describes a digital output module; it only fills the digital fields from the I/O info structure
 * and reads no frequency or filter data.
 */
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class DoModule : DigitalModule
    {
        public DoModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQDIOModuleInfo dioModuleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
            SetDigitalModuleInfo(dioModuleInfo.PortWidthBits, dioModuleInfo.IsTTL, dioModuleInfo.IsOptoIsolated);
        }
    }
}
