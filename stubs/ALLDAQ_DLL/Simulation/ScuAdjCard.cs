// Stand-in for an ADQ-SCU-ADJ adjustment source (part of the simulated bench, see I2CCards.cs). It
// outputs one of five reference voltages (nominally 10 mV, 100 mV, 1 V, 5 V, 10 V) with a polarity,
// and can be set to sink current. Its EEPROM holds the exact value of each reference (the first two
// in mV, the others in V) and the date of its adjustment; its output is the exact value of the
// chosen reference, negated for the reversed polarity.
using System;
using ALLDAQ_DLL.Cards;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// A simulated ADQ-SCU-ADJ card.
    /// </summary>
    public class SimScuAdjCard : SimI2CCard
    {
        public SimScuAdjCard(string serialNumber) : base("ADQ-SCU-ADJ", serialNumber)
        {
        }

        public double[] ExactVoltages { get; } = { 10.00312, 100.0213, 1.000184, 5.00071, 10.00158 };
        public DateTime AdjustmentDate { get; } = new DateTime(2021, 3, 3);
        public ADQ_SCU_ADJ.VOLTAGE Voltage { get; set; }
        public ADQ_SCU_ADJ.POLARITY Polarity { get; set; }
        public ADQ_SCU_ADJ.SINKSTATE Sink { get; set; }

        /// <summary>The output voltage in V.</summary>
        public double OutputVoltage =>
            ExactVoltages[(int)Voltage] / ((int)Voltage < 2 ? 1000.0 : 1.0) * (Polarity == ADQ_SCU_ADJ.POLARITY.SOURCE ? 1.0 : -1.0);
    }
}
