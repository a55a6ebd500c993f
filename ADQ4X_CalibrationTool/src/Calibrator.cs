using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Cards.Modules;
using INSTRUMENTS;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace ADQ4X_CalibrationTool
{
	/// <summary>
	/// Adjusts and checks the channels of an ADQ-4X card. For a channel it drives the output
	/// current, takes the actual current (multimeter, current AI module over a shunt, or typed by
	/// the user), the card's INA226 current and bus voltage readback, and the output voltage
	/// (voltage AI module channel of the same number, or typed), and computes correction factors.
	/// </summary>
	public class Calibrator
	{
		private const string CURRENT_RANGE_AUTO = "AUTO";

		private readonly ADQ_4X _ADQ4X;
		private readonly AIModule _CurrentAIModule;
		private readonly uint _CurrentAIChannel;
		private readonly uint _sampleRate;
		private readonly uint _numFrames;
		private readonly AIModule _VoltageAIModule;
		private readonly int _settlingTimeMs;
		private readonly double _shuntResistance;
		private readonly List<uint> _channelNumbers;
		private readonly bool _enterCurrentManually;
		private readonly bool _enterVoltageManually;
		private readonly GlobalEnums.CalibrationId _calibrationId;
		private readonly Visa _multimeter;

		/// <summary>
		/// Held for a whole run of calibrate or measure: the runs share the card's outputs and
		/// the instruments, so a run started while another is going waits until it has ended.
		/// </summary>
		private readonly object _runLock = new object();

		/// <summary>
		/// One operating point of a channel: the actual current and voltage, and what the card's
		/// INA226 reads (currents in mA, voltages in V).
		/// </summary>
		private struct OperatingPoint
		{
			public double Current;
			public double InaCurrent;
			public double Voltage;
			public double BusVoltage;
		}

		/// <summary>
		/// Connects the multimeter when a search string is given; an empty string means the
		/// current is taken from the current AI module or typed.
		/// </summary>
		/// <param name="settlingTimeMs">Wait after each change of the output, in ms</param>
		/// <param name="shuntResistance">Shunt the current AI channel measures over, in ohm</param>
		public Calibrator(ADQ_4X adq4X, AIModule currentAIModule, uint currentAIChannel,
			uint sampleRate, uint numFrames, AIModule voltageAIModule,
			int settlingTimeMs, double shuntResistance, List<uint> channelNumbers,
			bool enterCurrentManually, bool enterVoltageManually, string multimeterSearchString,
			GlobalEnums.CalibrationId calibrationId)
		{
			_ADQ4X = adq4X ?? throw new ArgumentNullException(nameof(adq4X), "No ADQ-4X card selected !");
			_CurrentAIModule = currentAIModule;
			_CurrentAIChannel = currentAIChannel;
			_sampleRate = sampleRate;
			_numFrames = numFrames;
			_VoltageAIModule = voltageAIModule;
			_settlingTimeMs = settlingTimeMs;
			_shuntResistance = shuntResistance;
			_channelNumbers = channelNumbers;
			_enterCurrentManually = enterCurrentManually;
			_enterVoltageManually = enterVoltageManually;
			_calibrationId = calibrationId;

			if (!string.IsNullOrEmpty(multimeterSearchString))
			{
				_multimeter = new Visa();
				List<string> resources = _multimeter.FindResources(multimeterSearchString);
				if (resources.Count == 0)
					throw new Exception("Multimeter '" + multimeterSearchString + "' not found !");

				_multimeter.ConnectToResource(resources[0]);
			}
			else if (!enterCurrentManually && currentAIModule == null)
				throw new Exception("No AI module for the current selected !");

			if (!enterVoltageManually && voltageAIModule == null)
				throw new Exception("No AI module for the voltage selected !");
		}

		/// <summary>
		/// Takes the operating points at the low and high current (in mA) with neutral factors
		/// and computes the correction factors: the DAC factors make the actual current equal the
		/// set current, the INA and voltage factors turn the card's readback into the actual
		/// current and voltage. Throws if a measured current deviates from the set current by
		/// more than maxDeviationPercent, which points at wrong wiring or a broken channel.
		/// </summary>
		public void calibrate(uint channel, uint lo, uint hi, double maxDeviationPercent,
			out double corrFactorDACSlope, out double corrFactorDACIntercept,
			out double corrFactorINASlope, out double corrFactorINAIntercept,
			out double corrFactorVoltageSlope, out double corrFactorVoltageIntercept,
			ProgressBar bar)
		{
			lock (_runLock)
			{
				checkChannel(channel);
				if (lo >= hi)
					throw new ArgumentException("Hi value must be higher than lo value !");

				OperatingPoint pLo, pHi;
				try
				{
					setProgress(bar, 10);
					pLo = takeOperatingPoint(channel, lo, lo, CURRENT_RANGE_AUTO, bar);
					setProgress(bar, 50);
					pHi = takeOperatingPoint(channel, hi, hi, CURRENT_RANGE_AUTO, bar);
				}
				finally
				{
					_ADQ4X.SetOutputCurrent(channel, 0.0d);
				}

				checkDeviation(channel, lo, pLo.Current, maxDeviationPercent);
				checkDeviation(channel, hi, pHi.Current, maxDeviationPercent);

				// actual = gain * set + offset, so set = actual / gain - offset / gain
				double gain = (pHi.Current - pLo.Current) / (hi - lo);
				double offset = pLo.Current - gain * lo;
				corrFactorDACSlope = 1.0d / gain;
				corrFactorDACIntercept = -offset / gain;

				corrFactorINASlope = (pHi.Current - pLo.Current) / (pHi.InaCurrent - pLo.InaCurrent);
				corrFactorINAIntercept = pLo.Current - corrFactorINASlope * pLo.InaCurrent;

				corrFactorVoltageSlope = (pHi.Voltage - pLo.Voltage) / (pHi.BusVoltage - pLo.BusVoltage);
				corrFactorVoltageIntercept = pLo.Voltage - corrFactorVoltageSlope * pLo.BusVoltage;

				setProgress(bar, 100);
			}
		}

		/// <summary>
		/// Steps the output from lo to hi by step (in mA) with the given calibration data applied
		/// and returns one line per step comparing the set current with the measured current, the
		/// corrected INA226 current, and the output voltage with the corrected bus voltage.
		/// </summary>
		public void measure(uint channel, out List<string> lines, string currentRange,
			uint lo, uint hi, uint step, ADQ_4.CalibrationData calData, ProgressBar bar)
		{
			lock (_runLock)
			{
				checkChannel(channel);
				lines = new List<string>
				{
					string.Format("ADQ-4X # {0}, channel {1}, {2}:\n", _ADQ4X.FactorySignature.StringSerialNumber, channel, _calibrationId)
				};

				// A step of 0 measures the low current only.
				uint count = step == 0 ? 1 : (hi - lo) / step + 1;
				try
				{
					for (uint i = 0; i < count; i++)
					{
						uint set = lo + i * step;
						double dacValue = set * calData.corrFactorDACSlope + calData.corrFactorDACIntercept;
						OperatingPoint p = takeOperatingPoint(channel, set, dacValue, currentRange, bar);
						double ina = p.InaCurrent * calData.corrFactorINASlope + calData.corrFactorINAIntercept;
						double bus = p.BusVoltage * calData.corrFactorVoltageSlope + calData.corrFactorVoltageIntercept;

						lines.Add(string.Format(CultureInfo.InvariantCulture,
							"set {0} mA: measured {1:0.000} mA ({2:+0.000;-0.000;0.000} mA), INA {3:0.000} mA ({4:+0.000;-0.000;0.000} mA), " +
							"output {5:0.000} V, bus {6:0.000} V ({7:+0.000;-0.000;0.000} V)\n",
							set, p.Current, p.Current - set, ina, ina - p.Current, p.Voltage, bus, bus - p.Voltage));

						setProgress(bar, (int)(10 + 90 * (i + 1) / count));
					}
				}
				finally
				{
					_ADQ4X.SetOutputCurrent(channel, 0.0d);
				}
			}
		}

		private void checkChannel(uint channel)
		{
			if (!_channelNumbers.Contains(channel))
				throw new ArgumentOutOfRangeException(nameof(channel), "The card has no channel " + channel + " !");
		}

		private static void checkDeviation(uint channel, uint setCurrent, double actualCurrent, double maxDeviationPercent)
		{
			if (Math.Abs(actualCurrent - setCurrent) > setCurrent * maxDeviationPercent / 100.0d)
				throw new Exception(string.Format("Channel {0}: {1:0.000} mA measured for {2} mA set. Please check the wiring !", channel, actualCurrent, setCurrent));
		}

		private OperatingPoint takeOperatingPoint(uint channel, uint setCurrent, double dacValue, string currentRange, ProgressBar bar)
		{
			_ADQ4X.SetOutputCurrent(channel, dacValue);
			Thread.Sleep(_settlingTimeMs);

			OperatingPoint p = new OperatingPoint();
			p.Current = measureCurrent(channel, setCurrent, currentRange, bar);
			_ADQ4X.GetINA226Current(channel, out p.InaCurrent);
			_ADQ4X.GetINA226BusVoltage(channel, out p.BusVoltage);
			p.Voltage = measureVoltage(channel, setCurrent, bar);
			return p;
		}

		/// <summary>
		/// The actual output current in mA.
		/// </summary>
		private double measureCurrent(uint channel, uint setCurrent, string currentRange, ProgressBar bar)
		{
			if (_enterCurrentManually)
				return askValue(bar, string.Format("Channel {0}, {1} mA set: measured current [mA]", channel, setCurrent));

			if (_multimeter != null)
			{
				Visa.ConvertVisaResultToDouble(_multimeter.WriteQuery("MEAS:CURR:DC? " + currentRange), out double ampere);
				return ampere * 1000.0d;
			}

			return _CurrentAIModule.ReadAverage(_CurrentAIChannel, _sampleRate, _numFrames) / _shuntResistance * 1000.0d;
		}

		/// <summary>
		/// The actual output voltage in V; voltage AI channel k is wired to card channel k.
		/// </summary>
		private double measureVoltage(uint channel, uint setCurrent, ProgressBar bar)
		{
			if (_enterVoltageManually)
				return askValue(bar, string.Format("Channel {0}, {1} mA set: measured voltage [V]", channel, setCurrent));

			return _VoltageAIModule.ReadAverage(channel, _sampleRate, _numFrames);
		}

		private static void setProgress(ProgressBar bar, int value)
		{
			if (bar.InvokeRequired)
				bar.Invoke((Action)(() => bar.Value = value));
			else
				bar.Value = value;
		}

		/// <summary>
		/// Asks the user for a value on the UI thread; closing the dialog cancels the run.
		/// </summary>
		private static double askValue(ProgressBar bar, string prompt)
		{
			double value = 0.0d;
			bool valid = false;
			bar.Invoke((Action)(() =>
			{
				using (Form dlg = new Form())
				{
					dlg.Text = "Enter value";
					dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
					dlg.StartPosition = FormStartPosition.CenterParent;
					dlg.MinimizeBox = false;
					dlg.MaximizeBox = false;
					dlg.ClientSize = new Size(400, 100);

					Label label = new Label { Text = prompt, Location = new Point(12, 12), AutoSize = true };
					TextBox textBox = new TextBox { Location = new Point(12, 36), Width = 200 };
					Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(310, 64) };
					dlg.Controls.AddRange(new Control[] { label, textBox, btnOK });
					dlg.AcceptButton = btnOK;

					// A text that is no number shows the dialog again.
					while (!valid && dlg.ShowDialog(bar.FindForm()) == DialogResult.OK)
						valid = double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
				}
			}));

			if (!valid)
				throw new OperationCanceledException("No value entered !");

			return value;
		}
	}
}
