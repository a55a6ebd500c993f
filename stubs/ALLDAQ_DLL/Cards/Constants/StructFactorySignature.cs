// Stand-in for the vendor library's factory signature of an I2C card (see Simulation/Bench.cs).
using System.Collections.Generic;

namespace ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature
{
    /// <summary>
    /// The identification an I2C card keeps in its EEPROM.
    /// </summary>
    public struct StructFactorySignature
    {
        /// <summary>The product family coded in the EEPROM; null for a card whose EEPROM holds none.</summary>
        public string ProductFamily { get; set; }
        public string StringProductFamily { get; set; }
        public string StringSerialNumber { get; set; }

        /// <summary>The signature as header and content pairs.</summary>
        internal IEnumerable<ItemHeader> BoardInformation() => new[]
        {
            new ItemHeader("Product family", StringProductFamily),
            new ItemHeader("Serial number", StringSerialNumber),
        };
    }
}
