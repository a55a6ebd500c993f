/*
 * Maps numeric hardware codes to icon file names for the tree view. Module types, bus types, TTL
 * voltage levels and clock sources each have their own lookup table. Every lookup goes through
 * GetDictionaryValue, so a code missing from its table yields "Info.png" instead of an exception.
 * GetAppTypeImageName picks an icon from process bitness alone.
 */
namespace WelmeNo.ViewModels.TreeView
{
    using System.Collections.Generic;
    using Utility;
    using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

    public static class TreeViewCommon
    {
        /// <summary>
        /// This is the same icon file that TreeViewValueItem uses when it is given no image name.
        /// </summary>
        const string _defaultImageName = "Info.png";

        /// <summary>
        /// List of image file names per module types.
        /// </summary>
        private static readonly Dictionary<uint, string> _moduleTypeImageFileNames = new Dictionary<uint, string>()
        {
            {(uint)ADQModuleID.DIO, "DigitalModule.png"},
            {(uint)ADQModuleID.DI, "DigitalModule.png"},
            {(uint)ADQModuleID.DO, "DigitalModule.png"},
            {(uint)ADQModuleID.AI, "AnalogModule.png"},
            {(uint)ADQModuleID.AO, "AnalogModule.png"},
            {(uint)ADQModuleID.CNTR, "CounterModule.png"},
            {(uint)ADQModuleID.IRQ, "ExtIrqModule.png"},
            {(uint)ADQModuleID.I2C, "I2cModule.png"},
            {(uint)ADQModuleID.PWM, "PwmModule.png"},
            {(uint)ADQModuleID.FIN, "FinModule.png"},
            {(uint)ADQModuleID.I2SO, "I2sModule.png"},
        };

        /// <summary>
        /// Image file name per bus type.
        /// </summary>
        private static readonly Dictionary<uint, string> _busTypeImageFileNames = new Dictionary<uint, string>()
        {
            {0x000B0000u, "BusTypePci.png"},
            {0x000B0001u, "BusTypeUsb.png"},
        };

        /// <summary>
        /// Keys are the raw voltage level values that TTLVoltageLevelsTvItemViewModel passes in;
        /// any other value falls back to the default icon.
        /// </summary>
        private static readonly Dictionary<uint, string> _voltageLevelImageFileNames = new Dictionary<uint, string>()
        {
            {2u, "5Volts.png"},
            {1u, "33Volts.png"},
        };

        /// <summary>
        /// Codes are matched by exact value, so any code not listed here gets the default icon.
        /// </summary>
        private static readonly Dictionary<uint, string> _clockSourceImageFileNames = new Dictionary<uint, string>()
        {
            { 0x00050001u, "ClockSourceExternal.png"}, 
            { 0x00050002u, "ClockSourceInternal10MHz.png"}, 
            { 0x00050004u, "ClockSourceInternal66MHz.png"}
        };

        internal static string GetAppTypeImageName(bool is64BitProcess)
        {
            return is64BitProcess? "AppType64.png" : "AppType32.png";
        }
        /// <summary>
        /// Several module types share one icon; for example, DIO, DI and DO all map to
        /// DigitalModule.png.
        /// </summary>
        public static string GetModuleTypeImageName(uint moduleType)
        {
            return GetDictionaryValue(_moduleTypeImageFileNames, moduleType);
        }

        internal static string GetClockSourceImageName(uint clockSourceValue)
        {
            return GetDictionaryValue(_clockSourceImageFileNames, clockSourceValue);
        }

        public static string GetBusTypeImageName(uint busType)
        {
            return GetDictionaryValue(_busTypeImageFileNames, busType);
        }

        public static string GetTTLVoltageLevelImageName(uint voltageLevel)
        {
            return GetDictionaryValue(_voltageLevelImageFileNames, voltageLevel);
        }

        /// <summary>
        /// TryGetValue keeps a missing key from throwing, and the default name is returned instead.
        /// </summary>
        private static string GetDictionaryValue(IDictionary<uint, string> dictionary, uint key)
        {
            string value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = _defaultImageName;
            }

            return value;
        }
    }
}
