/*
 * ContinuousModule for an I2C module that copies the bus speed and the 7-bit and 10-bit address
 * support flags from the driver's I2C info struct at construction.
 */
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class I2cModule : ContinuousModule
    {
        public I2cModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQI2CModuleInfo i2cModuleInfo) :
            base(board, moduleIndex, ref moduleInfo)
        {
            SpeedBitsPerSecond = i2cModuleInfo.SpeedBitsPerSecond;
            Supports7BitAddresses = i2cModuleInfo.Supports7BitAddresses;
            Supports10BitAddresses = i2cModuleInfo.Supports10BitAddresses;

        }

        /// <summary>
        /// Get-only, so these hold the values read at construction.
        /// </summary>
        public uint SpeedBitsPerSecond { get; }
        public bool Supports7BitAddresses { get; }
        public bool Supports10BitAddresses { get; }
    }
}
