/*
 * Wraps one ADQIRQInfo struct in an immutable object: the constructor copies each field once, and
 * the get-only properties return those copies. Module.SetIrq builds a new instance on each call,
 * so refreshed capabilities replace the object rather than change it.
 */
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    /// <summary>
    /// Read-only snapshot of the interrupt capabilities copied from the driver struct at
    /// construction. The Supports* flags that are uint carry the driver's value unchanged.
    /// </summary>
    public class Irq
    {
        private Module _module;
        private bool _supportsBitChange = false;
        private bool _supportsBitPatternCompare = false;
        private uint _supportsExternal = 0;
        private uint _supportsPortStatusError = 0;
        private uint _supportsFaultRecovery = 0;
        private string _description = string.Empty;

        /// <summary>
        /// The struct arrives by ref but is only read, and each field is copied out, so later
        /// changes to the caller's struct do not reach this object.
        /// </summary>
        public Irq(Module module, ref ADQIRQInfo irqInfo)
        {
            _module = module;
            _description = irqInfo.IRQDescription;
            _supportsBitChange = irqInfo.SupportsBitChange;
            _supportsBitPatternCompare = irqInfo.SupportsBitPatternCompare;
            _supportsExternal = irqInfo.SupportsExternal;
            _supportsPortStatusError = irqInfo.SupportsPortStatusError;
            _supportsFaultRecovery = irqInfo.SupportsFaultRecovery;
        }

        /// <summary>
        /// The empty-string default is always overwritten in the constructor, so a null
        /// IRQDescription comes back here as null.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }
        public bool SupportsBitChange
        {
            get { return _supportsBitChange; }
        }
        public bool SupportsBitPatternCompare
        {
            get { return _supportsBitPatternCompare; }
        }
        public uint SupportsExternal
        {
            get { return _supportsExternal; }
        }
        public uint SupportsPortStatusError
        {
            get { return _supportsPortStatusError; }
        }
        public uint SupportsFaultRecovery
        {
            get { return _supportsFaultRecovery; }
        }
    }
}
