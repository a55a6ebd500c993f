/*
 * Module subtype that adds nothing and only forwards its constructor arguments to Module.
 */
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class I2soModule : Module
    {
        public I2soModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo) :
            base(board, moduleIndex, ref moduleInfo)
        {
        }

    }

}
