// Stand-in for the vendor library's I2C path (part of the simulated bench): the multiplexer
// channels to a card's chips. Chip accesses need the path entered; Enter and Leave come in pairs.
using System;

namespace ALLDAQ_DLL.Cards.Path
{
    /// <summary>
    /// The path from an I2C module to the chips of a card.
    /// </summary>
    public class I2CPath
    {
        private int _depth;

        public void Enter() => _depth++;

        public void Leave()
        {
            if (_depth == 0) throw new InvalidOperationException("The I2C path was left without being entered.");
            _depth--;
        }

        /// <summary>Throws unless the path is entered.</summary>
        internal void Check()
        {
            if (_depth == 0) throw new InvalidOperationException("The chip was accessed without entering its I2C path.");
        }
    }
}
