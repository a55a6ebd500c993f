/*
 * Main window of a calibration tool for ADQ-4X cards: the user picks an I2C module, a card found
 * behind it, current and voltage sources and a calibration set, then adjusts channels, measures
 * them, and reads or writes correction factors in the card's EEPROM. The constructor fills the
 * combo boxes from the shared board factory. Choosing an I2C module rescans for cards, choosing a
 * card fills its channel list, and choosing a channel loads that channel's stored values into
 * _calData and the text boxes. btnStart builds the Calibrator that adjust and measure use and
 * locks the selection group until it is clicked again. Long runs go through Task.Run while
 * controlRunningPartGUI keeps the adjustment and calibration groups disabled.
 */
using ALLDAQ_DLL;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Cards.Constants.Structures;
using ALLDAQ_DLL.Cards.Modules;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ADQ4X_CalibrationTool
{
	public partial class frmMain : Form
	{
		/// <summary>
		/// Entry for the current-multimeter combo: Name is shown, and VisaSearchString is the combo
		/// value handed to the Calibrator when the multimeter mode is chosen.
		/// </summary>
		public class multimeter
		{
			public string Name { get; set; }
			public string VisaSearchString { get; set; }
		}

		/// <summary>
		/// Compared with the password typed into the login dialog opened by F12; a match grants
		/// factory adjustment access.
		/// </summary>
		private const string PASSWORD_FACTORY_ADJUSTMENT = "<factory-adjustment-password>";

		/// <summary>
		/// Both combos are bound to Enum.GetValues, so SelectedValue is the enum member itself and
		/// the handlers switch on it directly.
		/// </summary>
		private enum enumUseInstrumentCurrent { UseMultimeter, UseCard, EnterValuesManually }
		private enum enumUseInstrumentVoltage { UseCard, EnterValuesManually }

		/// <summary>
		/// Set when the I2C combo changes; fillADQ4XCombo scans this module for cards.
		/// </summary>
		private I2CModule _I2CModule;
		private ADQ_Factory _BoardFactory;
		/// <summary>
		/// Card resolved from the selected serial number; null while no card is selected.
		/// </summary>
		private ADQ_4X _ADQ4X;
		private AIModule _CurrentAIModule;
		private uint _CurrentAIChannel;
		private AIModule _VoltageAIModule;
		private Calibrator _calibrator;
		/// <summary>
		/// Working copy of one channel's correction values, filled by readFromEeprom, the
		/// default-values button or adjust, and stored by the write button.
		/// </summary>
		private ADQ_4.CalibrationData _calData;

		/// <summary>
		/// These defaults match the initial combo selections: sample-rate index 0 is 10000 and
		/// frames index 7 is 10000.
		/// </summary>
		private uint _sampleRate = 10000;
		private uint _numFrames = 10000;

		/// <summary>
		/// Set only by the F12 login; it enables adjusting and writing while the FactoryData set is
		/// selected and lets the EEPROM reset overwrite factory data.
		/// </summary>
		private bool _FactoryAdjustmentAccess;

		public frmMain()
		{
			InitializeComponent();

			rtbResult.Clear();

			_BoardFactory = ADQ_Factory.Factory;

			#region combobox filling

			cmbI2CModule.DisplayMember = "Description";
			cmbI2CModule.ValueMember = "BoardIndex";

			// Shows entries like " <board name> #2 : I2C Module #0"; the value is the board index,
			// which getI2CModule uses to find the module again.
			cmbI2CModule.DataSource = _BoardFactory.I2CModules.Select(m => new
			{
				BoardIndex = m.BoardIndex,
				Description = string.Format(" {0} #{1} : I2C Module #{2}",
				_BoardFactory.ADQBoards.Where(b => b.BoardIndex == m.BoardIndex).First().BoardName, m.BoardIndex, m.ModuleIndex)
			}).ToList();

			cmbCurrentAIModules.DisplayMember = "Name";
			cmbCurrentAIModules.ValueMember = "Name";

			// Only AI modules whose parent board has device ID 0x8412 are offered for current; the
			// voltage list below uses 0xA354 the same way.
			cmbCurrentAIModules.DataSource = _BoardFactory.AIModules.Where(aim => _BoardFactory.ADQBoards.Where(b => b.BoardIndex == aim.BoardIndex).First().DeviceID == 0x8412).ToList();

			cmbVoltageAIModules.DisplayMember = "Name";
			cmbVoltageAIModules.ValueMember = "Name";

			cmbVoltageAIModules.DataSource = _BoardFactory.AIModules.Where(aim => _BoardFactory.ADQBoards.Where(b => b.BoardIndex == aim.BoardIndex).First().DeviceID == 0xA354).ToList();

			cmbCalibrationId.DataSource = Enum.GetValues(typeof(GlobalEnums.CalibrationId)).Cast<GlobalEnums.CalibrationId>().Select(x => new { Value = x, Description = x.ToString() }).ToList();
			cmbCalibrationId.ValueMember = "Value";
			cmbCalibrationId.DisplayMember = "Description";
			// The second calibration set is the default; a successful F12 login switches to the
			// first.
			cmbCalibrationId.SelectedItem = cmbCalibrationId.Items[1];

			cmbFrames.DataSource = new List<uint> { 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 1000000 };
			cmbFrames.SelectedIndex = 7;

			cmbSampleRate.DataSource = new List<uint> { 10000, 100000, 1000000 };
			cmbSampleRate.SelectedIndex = 0;

			#endregion

			// The adjustment and calibration groups start disabled; only the selection group is
			// usable.
			controlRunningPartGUI(false);
			gbSelect.Enabled = true;
			btnStart.Text = "start calibration / measurement";

			tbCalCurrentLo.Text = "200";
			tbCalCurrentHi.Text = "600";

			tbMeasCurrentLo.Text = "200";
			tbMeasCurrentHi.Text = "600";
			tbMeasCurrentStep.Text = "100";

			List<multimeter> muLst = new List<multimeter>
			{
				new multimeter { Name = "Siglent SDM3065X", VisaSearchString = "SDM36FA" }
			};

			cmbCurrentMultimeters.DisplayMember = "Name";
			cmbCurrentMultimeters.ValueMember = "VisaSearchString";
			cmbCurrentMultimeters.DataSource = muLst;

			cmbUseInstrCurrent.DataSource = Enum.GetValues(typeof(enumUseInstrumentCurrent));
			// Assigning SelectedItem fires the mode handler, which disables all current-source
			// inputs for manual entry; the voltage combo below does the same.
			cmbUseInstrCurrent.SelectedItem = enumUseInstrumentCurrent.EnterValuesManually;

			cmbUseInstrVoltage.DataSource = Enum.GetValues(typeof(enumUseInstrumentVoltage));
			cmbUseInstrVoltage.SelectedItem = enumUseInstrumentVoltage.EnterValuesManually;
		}

		private void frmMain_Load(object sender, EventArgs e)
		{
			// KeyPreview is set on the form, so F12 reaches this handler even when a child control
			// has focus.
			KeyUp += KeyEvent;
		}
		private void KeyEvent(object sender, KeyEventArgs e)
		{
			// Works only while the selection group is enabled, that is, while no Calibrator
			// exists.
			if (e.KeyCode == Keys.F12 && gbSelect.Enabled)
			{
				frmLogin frmLoginDlg = new frmLogin();

				// Cancelling or a wrong password sets access to false, so a failed second login
				// revokes access granted earlier.
				_FactoryAdjustmentAccess = (frmLoginDlg.ShowDialog() == DialogResult.OK) && (frmLoginDlg.Password.Equals(PASSWORD_FACTORY_ADJUSTMENT));

				if (_FactoryAdjustmentAccess)
				{
					// The write and adjust buttons pick up the new access state only at the next
					// controlRunningPartGUI call.
					cmbCalibrationId.SelectedItem = cmbCalibrationId.Items[0];
					cmbUseInstrCurrent.SelectedItem = enumUseInstrumentCurrent.UseMultimeter;
					cmbUseInstrVoltage.SelectedItem = enumUseInstrumentVoltage.UseCard;
				}
			}
		}
		private void cmbI2CModule_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The selection group stays disabled during the rescan, so no other choice can change
			// meanwhile.
			gbSelect.Enabled = false;
			// Returns null and shows a message when the combo is empty.
			_I2CModule = getI2CModule();

			fillADQ4XCombo();
			gbSelect.Enabled = true;
		}
		private void cmbCurrentAIModules_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbCurrentAIModules.SelectedItem == null)
				return;

			_CurrentAIModule = (AIModule)cmbCurrentAIModules.SelectedItem;

			// The channel list is always 0 and 1; selecting index 0 fires the channel handler,
			// which sets _CurrentAIChannel.
			cmbCurrentAIChannels.DataSource = new List<uint>() { 0, 1 };
			cmbCurrentAIChannels.SelectedIndex = 0;
		}
		private void cmbCurrentAIChannels_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A plain uint list is bound without ValueMember, so SelectedValue is the uint itself.
			_CurrentAIChannel = cmbCurrentAIChannels.SelectedItem == null ? 0 : (uint)cmbCurrentAIChannels.SelectedValue;
		}
		private void cmbFrames_SelectedIndexChanged(object sender, EventArgs e)
		{
			_numFrames = (uint)cmbFrames.SelectedValue;
		}
		private void cmbSampleRate_SelectedIndexChanged(object sender, EventArgs e)
		{
			_sampleRate = (uint)cmbSampleRate.SelectedValue;
		}
		private void cmbVoltageAIModules_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbVoltageAIModules.SelectedItem == null)
				return;

			_VoltageAIModule = (AIModule)cmbVoltageAIModules.SelectedItem;
		}
		private void cmbADQ4X_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With no channel selected, readFromEeprom returns early, so the old card's channels
			// cannot trigger a read on the new card.
			cmbChannels.DataSource = null;
			cmbChannels.Refresh();

			_ADQ4X = getADQ4XCard();

			if (_ADQ4X == null)
				return;

			try
			{
				// Binding the list selects the first channel, which fires
				// cmbChannels_SelectedIndexChanged and loads that channel's stored values at once.
				_ADQ4X.GetChannelNumbers(out List<uint> channelNumbers);

				cmbChannels.DataSource = channelNumbers;

				Image img = null;

				switch (channelNumbers.Count)
				{
					case 2:
						img = Properties.Resources.adq42;
						break;

					case 4:
						img = Properties.Resources.adq44;
						break;

					case 8:
						img = Properties.Resources.adq48;
						break;

					default:
						break;
				}

				Bitmap bmp = new Bitmap(img);

				pictureBox1.Image = bmp;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			// This runs after readFromEeprom has re-enabled the groups through the channel
			// selection, so they end up disabled until calibration is started.
			controlRunningPartGUI(false);
		}
		private void cmbChannels_SelectedIndexChanged(object sender, EventArgs e)
		{
			readFromEeprom();
		}
		private async void btnAdjust_Click(object sender, EventArgs e)
		{
			uint channel = (uint)cmbChannels.SelectedValue;

			// Disabled while awaiting, so no second run can start as the UI thread keeps handling
			// events.
			controlRunningPartGUI(false);

			await adjust(channel, progressBar1);

			controlRunningPartGUI(true);
		}
		private async void btnAdjustAll_Click(object sender, EventArgs e)
		{
			// The channel list comes fresh from the card, not from the channel combo.
			_ADQ4X.GetChannelNumbers(out List<uint> channelNumbers);

			controlRunningPartGUI(false);

			// One channel after the other: each run fills and writes _calData.
			foreach (uint channel in channelNumbers)
			{
				await adjust(channel, progressBar1);
			}

			controlRunningPartGUI(true);
		}
		private void btnResetCalibration_Click(object sender, EventArgs e)
		{
			uint channel = (uint)cmbChannels.SelectedValue;
			controlRunningPartGUI(false);

			// Only the in-memory copy and the text boxes are reset; nothing reaches the EEPROM
			// until the write button is pressed.
			_calData = new ADQ_4.CalibrationData();

			_calData.corrFactorDACSlope = 1.0d;
			_calData.corrFactorDACIntercept = 0.0d;

			_calData.corrFactorINASlope = 1.0d;
			_calData.corrFactorINAIntercept = 0.0d;

			_calData.corrFactorVoltageSlope = 1.0d;
			_calData.corrFactorVoltageIntercept = 0.0d;

			showCalibrationValues(_calData);

			controlRunningPartGUI(true);
		}
		private void btnWriteToEEPROM_Click(object sender, EventArgs e)
		{
			uint channel = (uint)cmbChannels.SelectedValue;

			controlRunningPartGUI(false);

			// Stores _calData in the selected channel's slot of the selected set, then blanks the
			// text boxes.
			writeCalibrationDataToEEProm(channel, _calData, (GlobalEnums.CalibrationId)cmbCalibrationId.SelectedValue);
			clearCalibrationValues();

			controlRunningPartGUI(true);
		}
		private void btnReadFromEEPROM_Click(object sender, EventArgs e)
		{
			readFromEeprom();
		}
		private void btnResetEEPROM_Click(object sender, EventArgs e)
		{
			// Factory data is reset only with factory access; the four user sets are always reset.
			resetEEProm( _FactoryAdjustmentAccess);
		}
		private async void btnMeasure_Click(object sender, EventArgs e)
		{
			uint channel = (uint)cmbChannels.SelectedValue;

			controlRunningPartGUI(false);

			// The stored set is read first, and the channel's entry from it goes to the calibrator
			// as the correction values to measure with.
			_ADQ4X.GetCalibrationData(out ADQ_4.CalibrationData[] arrCalData, (GlobalEnums.CalibrationId)cmbCalibrationId.SelectedValue);

			uint lo, hi, step;

			try
			{
				// Text that is not a number throws and is reported below; for example lo 200, hi
				// 600, step 100 passes.
				lo = (uint)Convert.ToInt32(tbMeasCurrentLo.Text);
				hi = (uint)Convert.ToInt32(tbMeasCurrentHi.Text);
				step = (uint)Convert.ToInt32(tbMeasCurrentStep.Text);

				// Equal lo and hi values are allowed.
				if (lo > hi)
					throw new Exception("Hi value must be equal or higher than lo value !");

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				controlRunningPartGUI(true);
				return;
			}

			List<string> lst = new List<string>();

			progressBar1.Value = 10;

			// The lambda captures lst, so the list assigned through the out parameter on the
			// worker thread is the one read after the await.
			await Task.Run(() => _calibrator.measure(channel, out lst, "2A", lo, hi, step, arrCalData[channel], progressBar1));

			controlRunningPartGUI(true);

			// Results are appended to the existing text, which only the clear button removes.
			foreach (var str in lst)
				rtbResult.Text += str;

			rtbResult.Text += "\n";

			progressBar1.Value = 0;
		}
		private void btnStart_Click(object sender, EventArgs e)
		{
			// The button toggles: the first click builds a Calibrator from the current selections,
			// the next one drops it.
			if (_calibrator == null)
			{
				try
				{
					_ADQ4X.GetChannelNumbers(out List<uint> channelNumbers);

					// Passes whether current and voltage are entered by hand, and the multimeter's
					// VISA string only in multimeter mode, otherwise an empty string.
					_calibrator = new Calibrator(_ADQ4X, _CurrentAIModule, _CurrentAIChannel,
						_sampleRate, _numFrames, _VoltageAIModule,
						30, 10.0d, channelNumbers,
						(enumUseInstrumentCurrent)cmbUseInstrCurrent.SelectedValue == enumUseInstrumentCurrent.EnterValuesManually,
						(enumUseInstrumentVoltage)cmbUseInstrVoltage.SelectedValue == enumUseInstrumentVoltage.EnterValuesManually,
						(enumUseInstrumentCurrent)cmbUseInstrCurrent.SelectedValue == enumUseInstrumentCurrent.UseMultimeter ? cmbCurrentMultimeters.SelectedValue.ToString() : "",
						(GlobalEnums.CalibrationId)cmbCalibrationId.SelectedValue);
				}
				catch (Exception ex)
				{
					// On failure _calibrator stays null, so the button stays in start mode.
					MessageBox.Show(ex.Message);
					return;
				}

				controlRunningPartGUI(true);
				// The selection group stays locked while the Calibrator exists, which also blocks
				// the F12 login.
				gbSelect.Enabled = false;
				btnStart.Text = "configure";
			}
			else
			{
				_calibrator = null;

				controlRunningPartGUI(false);
				gbSelect.Enabled = true;
				btnStart.Text = "start calibration / measurement";
			}
		}
		private void cmbUseInstrCurrent_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch ((enumUseInstrumentCurrent)cmbUseInstrCurrent.SelectedValue)
			{
				// Multimeter mode enables only the multimeter inputs, card mode only the AI
				// module, rate, frame and channel inputs, and manual mode none.
				case enumUseInstrumentCurrent.UseMultimeter:
					cmbCurrentAIModules.Enabled = false;
					lblSampleRate.Enabled = false;
					cmbSampleRate.Enabled = false;
					lblFrames.Enabled = false;
					cmbFrames.Enabled = false;
					lblChannel.Enabled = false;
					cmbCurrentAIChannels.Enabled = false;
					cmbCurrentMultimeters.Enabled = true;
					lblCurrentMultimeters.Enabled = true;
					break;

				case enumUseInstrumentCurrent.UseCard:
					cmbCurrentAIModules.Enabled = true;
					lblSampleRate.Enabled = true;
					cmbSampleRate.Enabled = true;
					lblFrames.Enabled = true;
					cmbFrames.Enabled = true;
					lblChannel.Enabled = true;
					cmbCurrentAIChannels.Enabled = true;
					cmbCurrentMultimeters.Enabled = false;
					lblCurrentMultimeters.Enabled = false;
					break;

				case enumUseInstrumentCurrent.EnterValuesManually:
					cmbCurrentAIModules.Enabled = false;
					lblSampleRate.Enabled = false;
					cmbSampleRate.Enabled = false;
					lblFrames.Enabled = false;
					cmbFrames.Enabled = false;
					lblChannel.Enabled = false;
					cmbCurrentAIChannels.Enabled = false;
					cmbCurrentMultimeters.Enabled = false;
					lblCurrentMultimeters.Enabled = false;
					break;

				default:
					break;
			}
		}
		private void cmbUseInstrVoltage_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch ((enumUseInstrumentVoltage)cmbUseInstrVoltage.SelectedValue)
			{
				case enumUseInstrumentVoltage.UseCard:
					cmbVoltageAIModules.Enabled = true;
					lblVoltageAIModules.Enabled = true;
					// Neither voltage mode enables the voltage multimeter inputs.
					cmbVoltageMultimeters.Enabled = false;
					lblVoltageMultimeters.Enabled = false;
					break;

				case enumUseInstrumentVoltage.EnterValuesManually:
					cmbVoltageAIModules.Enabled = false;
					lblVoltageAIModules.Enabled = false;
					cmbVoltageMultimeters.Enabled = false;
					lblVoltageMultimeters.Enabled = false;
					break;

				default:
					break;
			}
		}
		private void btnClear_Click(object sender, EventArgs e)
		{
			rtbResult.Clear();
		}
		private void btnRefreshADQ4XCombo_Click(object sender, EventArgs e)
		{
			// Rescans the module already in _I2CModule without reselecting it.
			gbSelect.Enabled = false;

			fillADQ4XCombo();
			gbSelect.Enabled = true;
		}
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#region Helpers

		private I2CModule getI2CModule()
		{
			try
			{
				// An empty combo raises an exception that is shown by the catch below; the method
				// then returns null.
				if (cmbI2CModule.Items == null || cmbI2CModule.Items.Count == 0)
					throw new Exception("No I2C modules found !\n");

				return _BoardFactory.I2CModules.Where(m => m.BoardIndex == (uint)cmbI2CModule.SelectedValue).First();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			return null;
		}
		private ADQ_4X getADQ4XCard()
		{
			try
			{
				// Returns null with no message when nothing is selected, and the card handler then
				// returns early.
				if (cmbADQ4X.Items == null || cmbADQ4X.Items.Count == 0 || cmbADQ4X.SelectedValue == null)
					return null; // no error message

				// Picks the first card whose serial number string equals the selected value.
				return _BoardFactory.ADQ_4Xes.Where(c => c.FactorySignature.StringSerialNumber.Equals(cmbADQ4X.SelectedValue.ToString())).First();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			return null;
		}
		private void fillADQ4XCombo()
		{
			// Old entries are dropped before the factory's board list is rebuilt.
			cmbADQ4X.DataSource = null;
			cmbADQ4X.Refresh();

			try
			{
				// Remove old ADQ boards.
				_BoardFactory.RemoveI2CBoards();

				// Search for all existing ADQ boards on I2C module
				_BoardFactory.SearchI2CBoards(_I2CModule, delCbAdq63Callback);

				cmbADQ4X.DisplayMember = "Description";
				cmbADQ4X.ValueMember = "SerialNumber";

				// Binding the new list selects the first card, which fires
				// cmbADQ4X_SelectedIndexChanged and loads its channels.
				cmbADQ4X.DataSource = _BoardFactory.ADQ_4Xes.Select(a => new
				{
					SerialNumber = a.FactorySignature.StringSerialNumber,
					Description = a.FactorySignature.StringProductFamily.ToString() + " # " + a.FactorySignature.StringSerialNumber
				}).ToList();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		/// <summary>
		/// A new delegate is created on each access; SearchI2CBoards receives it as its callback.
		/// </summary>
		private ADQ_Factory.DelegateADQ63Callback delCbAdq63Callback => new ADQ_Factory.DelegateADQ63Callback(cbAdq63Popup);
		/// <summary>
		/// Shows the settings dialog modally for the given board, disposes it once closed and
		/// returns 0.
		/// </summary>
		private uint cbAdq63Popup(ADQ_63_153 adq63)
		{
			ALLDAQ_DLL.WinForms_Components.frmAdq63Popup frmAdq63PopupDlg =
				new ALLDAQ_DLL.WinForms_Components.frmAdq63Popup("ADQ - 63 / ADQ - 153 buffer and pullup settings", adq63);
			frmAdq63PopupDlg.ShowDialog();
			frmAdq63PopupDlg.Dispose();

			return 0;
		}

		private void showCalibrationValues(ADQ_4.CalibrationData calData)
		{
			// Four decimals, for example slope 1.0 is shown as "1.0000" and a DAC intercept of 0.0
			// as "0.0000 mA"; the voltage intercept has no unit.
			tbDACSlopeCorrection.Text = string.Format("{0:0.0000}", calData.corrFactorDACSlope);
			tbDACInterceptCorrection.Text = string.Format("{0:0.0000} mA", calData.corrFactorDACIntercept);

			tbInaCurrentSlopeCorrection.Text = string.Format("{0:0.0000}", calData.corrFactorINASlope);
			tbInaCurrentInterceptCorrection.Text = string.Format("{0:0.0000} mA", calData.corrFactorINAIntercept);
			
			tbUSenseSlopeCorrection.Text = string.Format("{0:0.0000}", calData.corrFactorVoltageSlope);
			tbUSenseInterceptCorrection.Text = string.Format("{0:0.0000}", calData.corrFactorVoltageIntercept);
		}

		private void clearCalibrationValues()
		{
			tbDACSlopeCorrection.Text = "";
			tbDACInterceptCorrection.Text = "";

			tbInaCurrentSlopeCorrection.Text = "";
			tbInaCurrentInterceptCorrection.Text = "";

			tbUSenseSlopeCorrection.Text = "";
			tbUSenseInterceptCorrection.Text = "";
		}

		/// <summary>
		/// Read-modify-write: the whole set is read, one channel replaced and the set written back,
		/// so other channels keep their values.
		/// </summary>
		private void writeCalibrationDataToEEProm(uint channel, ADQ_4.CalibrationData calData, GlobalEnums.CalibrationId calibrationId)
		{
			_ADQ4X.GetCalibrationData(out ADQ_4.CalibrationData[] arrCalData, calibrationId);

			arrCalData[channel] = calData;

			_ADQ4X.SetCalibrationData(arrCalData, calibrationId);

			// Blocks the calling thread, the UI thread for every caller here, for one second after
			// each write.
			Thread.Sleep(1000);
		}
		/// <summary>
		/// Builds eight entries with slope 1 and intercept 0 and writes the same array to each set
		/// being reset.
		/// </summary>
		private void resetEEProm(bool bResetFactoryData)
		{
			ADQ_4.CalibrationData[] calData = new ADQ_4.CalibrationData[8];

			for (uint ch = 0; ch < 8; ch++)
			{
				calData[ch].corrFactorDACSlope = 1.0d;
				calData[ch].corrFactorDACIntercept = 0.0d;

				calData[ch].corrFactorINASlope = 1.0d;
				calData[ch].corrFactorINAIntercept = 0.0d;

				calData[ch].corrFactorVoltageSlope = 1.0d;
				calData[ch].corrFactorVoltageIntercept = 0.0d;
			}

			// only FA / authorised people are allowed to write the factory data
			if (bResetFactoryData)
				_ADQ4X.SetCalibrationData(calData, GlobalEnums.CalibrationId.FactoryData);

			_ADQ4X.SetCalibrationData(calData, GlobalEnums.CalibrationId.UserCalibrationLo);
			_ADQ4X.SetCalibrationData(calData, GlobalEnums.CalibrationId.UserCalibrationMid);
			_ADQ4X.SetCalibrationData(calData, GlobalEnums.CalibrationId.UserCalibrationHi);
			_ADQ4X.SetCalibrationData(calData, GlobalEnums.CalibrationId.UserCalibrationMax);
		}
		private void readFromEeprom()
		{
			// Both a channel and a calibration set must be selected; this runs on each channel
			// change and on the load button.
			if( cmbChannels.SelectedItem == null || cmbCalibrationId.SelectedItem == null)
				return;

			uint channel = (uint)cmbChannels.SelectedValue;
			controlRunningPartGUI(false);

			_ADQ4X.GetCalibrationData(out ADQ_4.CalibrationData[] arrCalData, (GlobalEnums.CalibrationId)cmbCalibrationId.SelectedValue);

			// The stored values become the working copy that the write button stores again.
			_calData = arrCalData[channel];

			showCalibrationValues(_calData);
			controlRunningPartGUI(true);
		}

		/// <summary>
		/// For one channel: parse the current limits, store identity values for it in the selected
		/// set, run the calibrator on a worker thread, then show and store the new factors.
		/// </summary>
		private async Task adjust(uint channel, ProgressBar bar)
		{
			uint lo, hi;

			try
			{
				// A parse failure is shown and returns before anything is written.
				lo = (uint)Convert.ToInt32(tbCalCurrentLo.Text);
				hi = (uint)Convert.ToInt32(tbCalCurrentHi.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			//first set default values
			_calData = new ADQ_4.CalibrationData();

			_calData.corrFactorDACSlope = 1.0d;
			_calData.corrFactorDACIntercept = 0.0d;

			_calData.corrFactorINASlope = 1.0d;
			_calData.corrFactorINAIntercept = 0.0d;

			_calData.corrFactorVoltageSlope = 1.0d;
			_calData.corrFactorVoltageIntercept = 0.0d;

			writeCalibrationDataToEEProm(channel, _calData, (GlobalEnums.CalibrationId)cmbCalibrationId.SelectedValue);
			clearCalibrationValues();

			// The out arguments write straight into the fields of _calData, so the shown and
			// stored values are the calibrator's results.
			await Task.Run(() => _calibrator.calibrate(channel, lo, hi, 10.0d
				, out _calData.corrFactorDACSlope, out _calData.corrFactorDACIntercept
				, out _calData.corrFactorINASlope, out _calData.corrFactorINAIntercept
				, out _calData.corrFactorVoltageSlope, out _calData.corrFactorVoltageIntercept
				, bar));

			showCalibrationValues(_calData);
			// The new factors go to the same set and channel that were reset above.
			writeCalibrationDataToEEProm(channel, _calData, (GlobalEnums.CalibrationId)cmbCalibrationId.SelectedValue);

			bar.Value = 0;
		}

		/// <summary>
		/// Groups follow the flag; write, adjust and adjust-all also need a selected set that is
		/// not FactoryData, unless factory access was granted, while the load and reset buttons
		/// ignore this.
		/// </summary>
		private void controlRunningPartGUI(bool enable)
		{
			gbAdjustment.Enabled = enable;
			gbCalibration.Enabled = enable;

			bool bLo = cmbCalibrationId.SelectedItem != null &&
				((((GlobalEnums.CalibrationId)cmbCalibrationId.SelectedValue) != GlobalEnums.CalibrationId.FactoryData) || _FactoryAdjustmentAccess);

			btnWriteToEEPROM.Enabled = bLo;
			btnAdjust.Enabled = bLo;
			btnAdjustAll.Enabled = bLo;
		}

		#endregion

	}
}
