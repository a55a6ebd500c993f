// Stand-in for the vendor library's shared enums (see Simulation/Bench.cs): only those called.
namespace ALLDAQ_DLL.Cards.Constants
{
    /// <summary>
    /// Enums shared by the I2C cards.
    /// </summary>
    public class GlobalEnums
    {
        /// <summary>
        /// The calibration sets in an ADQ-4X card's EEPROM.
        /// </summary>
        public enum CalibrationId
        {
            FactoryData,
            UserCalibrationLo,
            UserCalibrationMid,
            UserCalibrationHi,
            UserCalibrationMax,
        }

        public enum RelayValue { ON, OFF }

        /// <summary>
        /// The state of a relay: ON or OFF, or, for a supply relay, whether its supply is in
        /// operation.
        /// </summary>
        public enum Mode { ON, OFF, InOperation, NotInOperation }

        /// <summary>How often alerts are polled.</summary>
        public enum Alert_ { SLOW, FAST }

        public enum DigitalPortType { DI, DO, DIO, HAT }

        /// <summary>
        /// How a digital port is shown: as output, or as bidirectional port with push-pull or
        /// open-drain outputs.
        /// </summary>
        public enum DigitalPortConfiguration { Output, bidirectionalPushPull, bidirectionalOpenDrain }
    }
}
