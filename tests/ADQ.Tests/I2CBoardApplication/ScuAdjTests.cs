/*
 * Checks the ADQ-SCU-ADJ tab against the simulated adjustment card. The tab's model loads the
 * exact voltages when it is built. The Set helper writes voltage, polarity and sink state through
 * the three commands, after which the simulated card shows the output it now drives.
 */
using System.Collections.Generic;
using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Simulation;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using I2CBoardApplication.ViewModels;
using Xunit;

namespace ADQ.Tests.I2CBoardApplication
{
    /// <summary>
    /// The ADQ-SCU-ADJ tab's commands and model values, on the bench's adjustment source.
    /// </summary>
    public class ScuAdjTests
    {
        private readonly MainModel _main = new MainModel();
        private readonly ADQ_SCU_ADJ_ViewModel _tab;
        /// <summary>
        /// Taken straight from the simulated bench, so the test sees what actually reached the card
        /// instead of what the tab reports.
        /// </summary>
        private readonly SimScuAdjCard _sim = I2CBench.SimCard<SimScuAdjCard>();

        public ScuAdjTests()
        {
            _tab = new ADQ_SCU_ADJ_ViewModel(_main, I2CBench.Search().ADQ_SCU_ADJs.Single());
        }

        /// <summary>
        /// Every model value is set before any command runs, since each command sends the model's
        /// current value to the card.
        /// </summary>
        private void Set(ADQ_SCU_ADJ.VOLTAGE voltage, ADQ_SCU_ADJ.POLARITY polarity, ADQ_SCU_ADJ.SINKSTATE sink)
        {
            _tab.ADQ_SCU_ADJ_Model.Voltage = voltage;
            _tab.ADQ_SCU_ADJ_Model.Polarity = polarity;
            _tab.ADQ_SCU_ADJ_Model.Sink = sink;
            _tab.SetVoltageCommand.Execute(null);
            _tab.SetPolarityCommand.Execute(null);
            _tab.SetSinkCommand.Execute(null);
        }

        [Fact]
        public void Commands_SetTheOutputAndReadTheAdjustmentData()
        {
            ADQ_SCU_ADJ_Model model = _tab.ADQ_SCU_ADJ_Model;
            Assert.Equal(_sim.ExactVoltages, model.ExactVoltages);
            Assert.Equal("03.03.2021", model.StringAdjustmentDate);
            // Entry 1 is shown in mV and entry 4 in V, so each string picks its unit per value.
            Assert.EndsWith(" mV", model.StringExactVoltages[1]);
            Assert.EndsWith(" V", model.StringExactVoltages[4]);

            Set(ADQ_SCU_ADJ.VOLTAGE.VOLTAGE3, ADQ_SCU_ADJ.POLARITY.REVERSED, ADQ_SCU_ADJ.SINKSTATE.ENABLESINKING);
            // With reversed polarity the output is negative.
            Assert.Equal(-1.000184, _sim.OutputVoltage, 9);
            Assert.Equal(ADQ_SCU_ADJ.SINKSTATE.ENABLESINKING, _sim.Sink);

            // A new read announces the date to what shows it.
            List<string> changed = new List<string>();
            // Subscribed only now, so the list holds just the notifications raised by the next
            // read.
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            _tab.GetVoltageDataCommand.Execute(null);
            Assert.Contains("StringAdjustmentDate", changed);
            Assert.Equal("", _main.Info);

            Set(ADQ_SCU_ADJ.VOLTAGE.VOLTAGE1, ADQ_SCU_ADJ.POLARITY.SOURCE, ADQ_SCU_ADJ.SINKSTATE.DISABLESINKING);
            Assert.Equal(0.01000312, _sim.OutputVoltage, 12);
        }
    }
}
