/*
 * Runs the Calibrator on the ADQ-44 card found by a fresh search of the first I2C module and
 * checks its results against the error constants of SimAdq4XCard, SimBench and SimFixture.
 * CreateCalibrator builds it as frmMain does, and Calibrate collects the six out factors of one
 * run into a CalibrationData. Several checks end by asserting that the fixture carries no current,
 * so a run, even a failed one, must leave the output off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using ADQ4X_CalibrationTool;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Simulation;
using Xunit;

namespace ADQ.Tests.ADQ4XCalibrationTool
{
    /// <summary>
    /// The calibrator as frmMain creates and runs it, on the cards and instruments of the bench.
    /// </summary>
    public class CalibratorTests
    {
        private readonly ADQ_Factory _factory = ADQ_Factory.Factory;
        private readonly ADQ_4X _card;
        private readonly ProgressBar _bar = new ProgressBar();

        public CalibratorTests()
        {
            // The factory is one shared instance, so the boards found by earlier tests are removed
            // before searching again.
            _factory.RemoveI2CBoards();
            _factory.SearchI2CBoards(_factory.I2CModules[0], adq63 => 0);
            _card = _factory.ADQ_4Xes.Single(c => c.FactorySignature.StringProductFamily == "ADQ-44");
        }

        /// <summary>
        /// Single requires exactly one board with this DeviceID, while the voltage module takes the
        /// first of possibly several.
        /// </summary>
        private AIModule CurrentModule => _factory.AIModules.Single(m => _factory.ADQBoards[(int)m.BoardIndex].DeviceID == 0x8412);
        private AIModule VoltageModule => _factory.AIModules.First(m => _factory.ADQBoards[(int)m.BoardIndex].DeviceID == 0xA354);

        private Calibrator CreateCalibrator(string multimeter, uint currentAIChannel = 0, int settlingTimeMs = 0)
        {
            _card.GetChannelNumbers(out List<uint> channels);
            return new Calibrator(_card, CurrentModule, currentAIChannel, 10000, 1000, VoltageModule, settlingTimeMs, 10.0d, channels,
                                  false, false, multimeter, GlobalEnums.CalibrationId.UserCalibrationLo);
        }

        private ADQ_4.CalibrationData Calibrate(Calibrator calibrator, uint channel)
        {
            ADQ_4.CalibrationData d = new ADQ_4.CalibrationData();
            // Each run sweeps between 200 and 600, the bounds that the measure tests below report
            // as "set … mA".
            calibrator.calibrate(channel, 200, 600, 10.0d,
                out d.corrFactorDACSlope, out d.corrFactorDACIntercept,
                out d.corrFactorINASlope, out d.corrFactorINAIntercept,
                out d.corrFactorVoltageSlope, out d.corrFactorVoltageIntercept, _bar);
            return d;
        }

        [Fact]
        public void Calibrate_WithMultimeter_GivesFactorsThatUndoTheCardsError()
        {
            ADQ_4.CalibrationData d = Calibrate(CreateCalibrator("SDM36FA"), 1);

            // A card that outputs g·x + o is undone by slope 1/g and intercept −o/g, since (y −
            // o)/g = y/g − o/g.
            double dacGain = 1 + SimAdq4XCard.DacGainError;
            Assert.Equal(1 / dacGain, d.corrFactorDACSlope, 6);
            Assert.Equal(-SimAdq4XCard.DacOffsetError / dacGain, d.corrFactorDACIntercept, 5);
            double inaGain = 1 + SimAdq4XCard.InaGainError;
            Assert.Equal(1 / inaGain, d.corrFactorINASlope, 6);
            Assert.Equal(-SimAdq4XCard.InaOffsetError / inaGain, d.corrFactorINAIntercept, 5);
            // The voltage reference is the AI module, itself off by its gain and offset error.
            double busGain = 1 + SimAdq4XCard.BusVoltageGainError;
            double aiGain = 1 + SimBench.GainError;
            // The bus reads b·v + ob and the AI module a·v + oa, so mapping a bus reading y to the
            // reference gives (a/b)·y + oa − (a/b)·ob.
            Assert.Equal(aiGain / busGain, d.corrFactorVoltageSlope, 3);
            Assert.Equal(SimBench.OffsetError - aiGain / busGain * SimAdq4XCard.BusVoltageOffsetError, d.corrFactorVoltageIntercept, 3);
            // A finished run leaves the progress bar full.
            Assert.Equal(100, _bar.Value);
            Assert.Equal(0.0, SimFixture.ReturnCurrent());
        }

        [Fact]
        public void Calibrate_OnTwoChannelsStartedTogether_GivesEachChannelsFactors()
        {
            // Two runs started together wait for each other.
            Calibrator calibrator = CreateCalibrator("SDM36FA", settlingTimeMs: 50);
            // Both runs share one calibrator and one fixture, yet each channel must come out with
            // factors that undo the card's own error.
            Task<ADQ_4.CalibrationData>[] runs = { Task.Run(() => Calibrate(calibrator, 0)), Task.Run(() => Calibrate(calibrator, 1)) };

            Task.WaitAll(runs);
            foreach (ADQ_4.CalibrationData d in runs.Select(r => r.Result))
            {
                Assert.Equal(1 / (1 + SimAdq4XCard.DacGainError), d.corrFactorDACSlope, 6);
                Assert.Equal(1 / (1 + SimAdq4XCard.InaGainError), d.corrFactorINASlope, 6);
            }
            Assert.Equal(0.0, SimFixture.ReturnCurrent());
        }

        [Fact]
        public void Calibrate_WithCurrentAIModule_AgreesWithTheMultimeter()
        {
            ADQ_4.CalibrationData byMeter = Calibrate(CreateCalibrator("SDM36FA"), 2);
            ADQ_4.CalibrationData byCard = Calibrate(CreateCalibrator(""), 2);

            // The AI module's own gain error of 0.2 % separates the two.
            Assert.InRange(byCard.corrFactorDACSlope / byMeter.corrFactorDACSlope, 0.995, 1.005);
            // A band of ±0.5 % on the slopes leaves room for the 0.2 % between the two references.
            Assert.InRange(byCard.corrFactorINASlope / byMeter.corrFactorINASlope, 0.995, 1.005);
            Assert.InRange(byCard.corrFactorDACIntercept - byMeter.corrFactorDACIntercept, -0.5, 0.5);
        }

        [Fact]
        public void Measure_AfterCalibration_ListsEachStepWithinTolerance()
        {
            Calibrator calibrator = CreateCalibrator("SDM36FA");
            ADQ_4.CalibrationData d = Calibrate(calibrator, 0);

            // From 200 to 600 in steps of 100 gives 5 steps, 200, 300, 400, 500 and 600, plus one
            // header line, so 6 lines.
            calibrator.measure(0, out List<string> lines, "2A", 200, 600, 100, d, _bar);

            Assert.Equal(6, lines.Count);
            Assert.Contains("4X4-000102, channel 0, UserCalibrationLo", lines[0]);
            foreach (string line in lines.Skip(1))
            {
                // The three bracketed values are the deviations of the measured current, the INA
                // current and the bus voltage.
                Match m = Regex.Match(line, @"measured \S+ mA \((\S+) mA\), INA \S+ mA \((\S+) mA\), output \S+ V, bus \S+ V \((\S+) V\)");
                Assert.True(m.Success, line);
                Assert.InRange(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), -0.01, 0.01);
                Assert.InRange(double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), -0.01, 0.01);
                Assert.InRange(double.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), -0.005, 0.005);
            }
            Assert.StartsWith("set 600 mA", lines[5]);
        }

        [Fact]
        public void Measure_WithNeutralDataShowsTheCardsError()
        {
            // The intercepts keep their default of 0, so these factors correct nothing and the raw
            // error of the card shows.
            ADQ_4.CalibrationData neutral = new ADQ_4.CalibrationData { corrFactorDACSlope = 1, corrFactorINASlope = 1, corrFactorVoltageSlope = 1 };

            // Start and end both 400 with step 0 give a single step, so one header and one result
            // line.
            CreateCalibrator("SDM36FA").measure(3, out List<string> lines, "2A", 400, 400, 0, neutral, _bar);

            Assert.Equal(2, lines.Count);
            Assert.Contains("measured 408.000 mA (+8.000 mA)", lines[1]);
        }

        [Fact]
        public void Calibrate_RejectsBadInputAndWrongWiring()
        {
            Calibrator calibrator = CreateCalibrator("SDM36FA");
            // Start above end is rejected, and so is channel 4, one past channel 3 that measure
            // accepts above.
            Assert.Throws<ArgumentException>(() => calibrator.calibrate(0, 600, 200, 10.0d, out _, out _, out _, out _, out _, out _, _bar));
            Assert.Throws<ArgumentOutOfRangeException>(() => calibrator.calibrate(4, 200, 600, 10.0d, out _, out _, out _, out _, out _, out _, _bar));

            // AI channel 2 carries no shunt voltage, so its current is far off the set current.
            Exception ex = Assert.Throws<Exception>(() => Calibrate(CreateCalibrator("", 2), 0));
            Assert.Contains("Please check the wiring", ex.Message);
            Assert.Equal(0.0, SimFixture.ReturnCurrent());

            // An unknown multimeter fails when the calibrator is built, before any run; "SDM99"
            // matches no resource, while "SDM36FA" is the start of the one serial number the VISA
            // manager lists.
            ex = Assert.Throws<Exception>(() => CreateCalibrator("SDM99"));
            Assert.Equal("Multimeter 'SDM99' not found !", ex.Message);
        }
    }
}
