/*
 * Read-only holder for a board's PCI bus, device and function numbers, set once in the
 * constructor.
 */
namespace WelmeNo.Models
{
    public class BoardPCIInfo
    {
        /// <summary>
        /// None of the three fields has a setter, so the values never change after construction.
        /// </summary>
        private uint _pciBusNumber;
        private uint _pciDeviceNumber;
        private uint _pciFunctionNumber;
        public  BoardPCIInfo(uint pciBusNumber, uint pciDeviceNumber, uint pciFunctionNumber)
        {
            _pciBusNumber = pciBusNumber;
            _pciDeviceNumber = pciDeviceNumber;
            _pciFunctionNumber = pciFunctionNumber;
        }
        public uint PciBusNumber
        {
            get
            {
                return _pciBusNumber;
            }
        }

        public uint PciDeviceNumber
        {
            get
            {
                return _pciDeviceNumber;
            }
        }

        public uint PciFunctionNumber
        {
            get
            {
                return _pciFunctionNumber;
            }
        }
    }
}
