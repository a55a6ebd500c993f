// Stand-in for the vendor library's ADQ-SCU-ADJ card class: wraps the simulated card of the bench
// (see Simulation/ScuAdjCard.cs), so what is written to it stays with the card across searches.
using System;
using System.Linq;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Cards
{
    /// <summary>
    /// An ADQ-SCU-ADJ adjustment source with five reference voltages.
    /// </summary>
    public class ADQ_SCU_ADJ : I2CDevice
    {
        public enum VOLTAGE { VOLTAGE1, VOLTAGE2, VOLTAGE3, VOLTAGE4, VOLTAGE5 }

        public enum POLARITY { SOURCE, REVERSED }

        public enum SINKSTATE { DISABLESINKING, ENABLESINKING }

        private readonly SimScuAdjCard _card;

        public ADQ_SCU_ADJ(I2CModule module, SimScuAdjCard card) : base(module, card)
        {
            _card = card;
        }

        public void SetVoltage(VOLTAGE voltage) => _card.Voltage = voltage;

        public void SetPolarity(POLARITY polarity) => _card.Polarity = polarity;

        public void SetSink(SINKSTATE sink) => _card.Sink = sink;

        /// <summary>
        /// Reads the exact reference voltages (the first two in mV, the others in V) and the date of
        /// the adjustment from the EEPROM.
        /// </summary>
        public void GetVoltageData(out double[] exactVoltages, out DateTime adjustmentDate)
        {
            exactVoltages = _card.ExactVoltages.ToArray();
            adjustmentDate = _card.AdjustmentDate;
        }
    }
}
