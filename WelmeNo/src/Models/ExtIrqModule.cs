/*
 * Represents a module that carries only the general module data kept by Module.
 */
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class ExtIrqModule : Module
    {
        public ExtIrqModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
        }
    }
}
