/*
 * Display units and the VISA session kinds that Visa switches on.
 */
namespace INSTRUMENTS
{
    public enum PHYSICAL_UNIT { Percent, Volt, kHz }
    public enum VISA_SESSION_TYPE { USB, GPIB, NONE }
}
