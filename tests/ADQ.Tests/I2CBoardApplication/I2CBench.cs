using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Simulation;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The cards of the I2C board application on board 0's I2C module of the bench, searched the
    /// way the application searches them.
    /// </summary>
    internal static class I2CBench
    {
        public static ADQ_Factory Search()
        {
            ADQ_Factory factory = ADQ_Factory.Factory;
            I2CModule module = factory.I2CModules.First(m => m.BoardIndex == 0);
            factory.RemoveI2CBoards(module);
            factory.SearchI2CBoards(module, adq63 => 0);
            return factory;
        }

        /// <summary>The simulated card of a kind on the module, to see what reached it.</summary>
        public static T SimCard<T>() where T : SimI2CCard =>
            SimBench.Instance.Boards[0].Modules.OfType<SimI2CModule>().First().Cards.OfType<T>().Single();
    }
}
