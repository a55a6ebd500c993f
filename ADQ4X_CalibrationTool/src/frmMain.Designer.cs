namespace ADQ4X_CalibrationTool
{
	partial class frmMain
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.label4 = new System.Windows.Forms.Label();
			this.cmbADQ4X = new System.Windows.Forms.ComboBox();
			this.cmbI2CModule = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.gbAdjustment = new System.Windows.Forms.GroupBox();
			this.btnAdjustAll = new System.Windows.Forms.Button();
			this.btnResetEEPROM = new System.Windows.Forms.Button();
			this.btnReadFromEEPROM = new System.Windows.Forms.Button();
			this.btnResetCalibration = new System.Windows.Forms.Button();
			this.btnWriteToEEPROM = new System.Windows.Forms.Button();
			this.label16 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tbCalCurrentHi = new System.Windows.Forms.TextBox();
			this.cmbChannels = new System.Windows.Forms.ComboBox();
			this.tbCalCurrentLo = new System.Windows.Forms.TextBox();
			this.gbCorrectionValues = new System.Windows.Forms.GroupBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbInaCurrentInterceptCorrection = new System.Windows.Forms.TextBox();
			this.tbInaCurrentSlopeCorrection = new System.Windows.Forms.TextBox();
			this.tbDACInterceptCorrection = new System.Windows.Forms.TextBox();
			this.tbDACSlopeCorrection = new System.Windows.Forms.TextBox();
			this.tbUSenseInterceptCorrection = new System.Windows.Forms.TextBox();
			this.tbUSenseSlopeCorrection = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.btnAdjust = new System.Windows.Forms.Button();
			this.cmbCalibrationId = new System.Windows.Forms.ComboBox();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.btnStart = new System.Windows.Forms.Button();
			this.gbCalibration = new System.Windows.Forms.GroupBox();
			this.label19 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.tbMeasCurrentHi = new System.Windows.Forms.TextBox();
			this.tbMeasCurrentStep = new System.Windows.Forms.TextBox();
			this.tbMeasCurrentLo = new System.Windows.Forms.TextBox();
			this.btnMeasure = new System.Windows.Forms.Button();
			this.gbSelect = new System.Windows.Forms.GroupBox();
			this.btnRefreshADQ4XCombo = new System.Windows.Forms.Button();
			this.label21 = new System.Windows.Forms.Label();
			this.gbVoltage = new System.Windows.Forms.GroupBox();
			this.cmbUseInstrVoltage = new System.Windows.Forms.ComboBox();
			this.lblVoltageMultimeters = new System.Windows.Forms.Label();
			this.cmbVoltageMultimeters = new System.Windows.Forms.ComboBox();
			this.lblVoltageAIModules = new System.Windows.Forms.Label();
			this.cmbVoltageAIModules = new System.Windows.Forms.ComboBox();
			this.gbCurrent = new System.Windows.Forms.GroupBox();
			this.cmbSampleRate = new System.Windows.Forms.ComboBox();
			this.cmbUseInstrCurrent = new System.Windows.Forms.ComboBox();
			this.lblSampleRate = new System.Windows.Forms.Label();
			this.lblFrames = new System.Windows.Forms.Label();
			this.cmbFrames = new System.Windows.Forms.ComboBox();
			this.lblChannel = new System.Windows.Forms.Label();
			this.cmbCurrentAIChannels = new System.Windows.Forms.ComboBox();
			this.lblCurrentMultimeters = new System.Windows.Forms.Label();
			this.cmbCurrentMultimeters = new System.Windows.Forms.ComboBox();
			this.lblCurrentAIModule = new System.Windows.Forms.Label();
			this.cmbCurrentAIModules = new System.Windows.Forms.ComboBox();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.rtbResult = new System.Windows.Forms.RichTextBox();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.gbAdjustment.SuspendLayout();
			this.gbCorrectionValues.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.gbCalibration.SuspendLayout();
			this.gbSelect.SuspendLayout();
			this.gbVoltage.SuspendLayout();
			this.gbCurrent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 233);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(46, 13);
			this.label4.TabIndex = 15;
			this.label4.Text = "ADQ-4X";
			// 
			// cmbADQ4X
			// 
			this.cmbADQ4X.FormattingEnabled = true;
			this.cmbADQ4X.Location = new System.Drawing.Point(74, 230);
			this.cmbADQ4X.Name = "cmbADQ4X";
			this.cmbADQ4X.Size = new System.Drawing.Size(177, 21);
			this.cmbADQ4X.TabIndex = 14;
			this.cmbADQ4X.SelectedIndexChanged += new System.EventHandler(this.cmbADQ4X_SelectedIndexChanged);
			// 
			// cmbI2CModule
			// 
			this.cmbI2CModule.FormattingEnabled = true;
			this.cmbI2CModule.Location = new System.Drawing.Point(74, 203);
			this.cmbI2CModule.Name = "cmbI2CModule";
			this.cmbI2CModule.Size = new System.Drawing.Size(374, 21);
			this.cmbI2CModule.TabIndex = 13;
			this.cmbI2CModule.SelectedIndexChanged += new System.EventHandler(this.cmbI2CModule_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 206);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "I2C Module";
			// 
			// gbAdjustment
			// 
			this.gbAdjustment.Controls.Add(this.btnAdjustAll);
			this.gbAdjustment.Controls.Add(this.btnResetEEPROM);
			this.gbAdjustment.Controls.Add(this.btnReadFromEEPROM);
			this.gbAdjustment.Controls.Add(this.btnResetCalibration);
			this.gbAdjustment.Controls.Add(this.btnWriteToEEPROM);
			this.gbAdjustment.Controls.Add(this.label16);
			this.gbAdjustment.Controls.Add(this.label11);
			this.gbAdjustment.Controls.Add(this.label12);
			this.gbAdjustment.Controls.Add(this.label5);
			this.gbAdjustment.Controls.Add(this.label1);
			this.gbAdjustment.Controls.Add(this.tbCalCurrentHi);
			this.gbAdjustment.Controls.Add(this.cmbChannels);
			this.gbAdjustment.Controls.Add(this.tbCalCurrentLo);
			this.gbAdjustment.Controls.Add(this.gbCorrectionValues);
			this.gbAdjustment.Controls.Add(this.btnAdjust);
			this.gbAdjustment.Location = new System.Drawing.Point(14, 296);
			this.gbAdjustment.Name = "gbAdjustment";
			this.gbAdjustment.Size = new System.Drawing.Size(464, 192);
			this.gbAdjustment.TabIndex = 24;
			this.gbAdjustment.TabStop = false;
			this.gbAdjustment.Text = "adjustment";
			// 
			// btnAdjustAll
			// 
			this.btnAdjustAll.Location = new System.Drawing.Point(300, 165);
			this.btnAdjustAll.Name = "btnAdjustAll";
			this.btnAdjustAll.Size = new System.Drawing.Size(148, 23);
			this.btnAdjustAll.TabIndex = 37;
			this.btnAdjustAll.Text = "adjust all channels";
			this.btnAdjustAll.UseVisualStyleBackColor = true;
			this.btnAdjustAll.Click += new System.EventHandler(this.btnAdjustAll_Click);
			// 
			// btnResetEEPROM
			// 
			this.btnResetEEPROM.Location = new System.Drawing.Point(19, 165);
			this.btnResetEEPROM.Name = "btnResetEEPROM";
			this.btnResetEEPROM.Size = new System.Drawing.Size(124, 23);
			this.btnResetEEPROM.TabIndex = 36;
			this.btnResetEEPROM.Text = "reset EEProm";
			this.btnResetEEPROM.UseVisualStyleBackColor = true;
			this.btnResetEEPROM.Click += new System.EventHandler(this.btnResetEEPROM_Click);
			// 
			// btnReadFromEEPROM
			// 
			this.btnReadFromEEPROM.Location = new System.Drawing.Point(151, 139);
			this.btnReadFromEEPROM.Name = "btnReadFromEEPROM";
			this.btnReadFromEEPROM.Size = new System.Drawing.Size(112, 23);
			this.btnReadFromEEPROM.TabIndex = 34;
			this.btnReadFromEEPROM.Text = "load from EEProm";
			this.btnReadFromEEPROM.UseVisualStyleBackColor = true;
			this.btnReadFromEEPROM.Click += new System.EventHandler(this.btnReadFromEEPROM_Click);
			// 
			// btnResetCalibration
			// 
			this.btnResetCalibration.Location = new System.Drawing.Point(151, 111);
			this.btnResetCalibration.Name = "btnResetCalibration";
			this.btnResetCalibration.Size = new System.Drawing.Size(112, 23);
			this.btnResetCalibration.TabIndex = 33;
			this.btnResetCalibration.Text = "load default values";
			this.btnResetCalibration.UseVisualStyleBackColor = true;
			this.btnResetCalibration.Click += new System.EventHandler(this.btnResetCalibration_Click);
			// 
			// btnWriteToEEPROM
			// 
			this.btnWriteToEEPROM.Location = new System.Drawing.Point(151, 165);
			this.btnWriteToEEPROM.Name = "btnWriteToEEPROM";
			this.btnWriteToEEPROM.Size = new System.Drawing.Size(112, 23);
			this.btnWriteToEEPROM.TabIndex = 32;
			this.btnWriteToEEPROM.Text = "write to EEProm";
			this.btnWriteToEEPROM.UseVisualStyleBackColor = true;
			this.btnWriteToEEPROM.Click += new System.EventHandler(this.btnWriteToEEPROM_Click);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(121, 116);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(22, 13);
			this.label16.TabIndex = 31;
			this.label16.Text = "mA";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(121, 142);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(22, 13);
			this.label11.TabIndex = 30;
			this.label11.Text = "mA";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(16, 142);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(63, 13);
			this.label12.TabIndex = 29;
			this.label12.Text = "high current";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(16, 116);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(51, 13);
			this.label5.TabIndex = 22;
			this.label5.Text = "lo current";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(313, 116);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(87, 13);
			this.label1.TabIndex = 26;
			this.label1.Text = "ADQ-4X channel";
			// 
			// tbCalCurrentHi
			// 
			this.tbCalCurrentHi.Location = new System.Drawing.Point(81, 139);
			this.tbCalCurrentHi.Name = "tbCalCurrentHi";
			this.tbCalCurrentHi.Size = new System.Drawing.Size(37, 20);
			this.tbCalCurrentHi.TabIndex = 27;
			// 
			// cmbChannels
			// 
			this.cmbChannels.FormattingEnabled = true;
			this.cmbChannels.Location = new System.Drawing.Point(406, 113);
			this.cmbChannels.Name = "cmbChannels";
			this.cmbChannels.Size = new System.Drawing.Size(42, 21);
			this.cmbChannels.TabIndex = 25;
			this.cmbChannels.SelectedIndexChanged += new System.EventHandler(this.cmbChannels_SelectedIndexChanged);
			// 
			// tbCalCurrentLo
			// 
			this.tbCalCurrentLo.Location = new System.Drawing.Point(81, 113);
			this.tbCalCurrentLo.Name = "tbCalCurrentLo";
			this.tbCalCurrentLo.Size = new System.Drawing.Size(37, 20);
			this.tbCalCurrentLo.TabIndex = 25;
			// 
			// gbCorrectionValues
			// 
			this.gbCorrectionValues.Controls.Add(this.label20);
			this.gbCorrectionValues.Controls.Add(this.label8);
			this.gbCorrectionValues.Controls.Add(this.label2);
			this.gbCorrectionValues.Controls.Add(this.tbInaCurrentInterceptCorrection);
			this.gbCorrectionValues.Controls.Add(this.tbInaCurrentSlopeCorrection);
			this.gbCorrectionValues.Controls.Add(this.tbDACInterceptCorrection);
			this.gbCorrectionValues.Controls.Add(this.tbDACSlopeCorrection);
			this.gbCorrectionValues.Controls.Add(this.tbUSenseInterceptCorrection);
			this.gbCorrectionValues.Controls.Add(this.tbUSenseSlopeCorrection);
			this.gbCorrectionValues.Controls.Add(this.label7);
			this.gbCorrectionValues.Controls.Add(this.label6);
			this.gbCorrectionValues.Location = new System.Drawing.Point(20, 18);
			this.gbCorrectionValues.Name = "gbCorrectionValues";
			this.gbCorrectionValues.Size = new System.Drawing.Size(428, 83);
			this.gbCorrectionValues.TabIndex = 23;
			this.gbCorrectionValues.TabStop = false;
			this.gbCorrectionValues.Text = "correction values after adjustment";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(145, 16);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(73, 13);
			this.label20.TabIndex = 26;
			this.label20.Text = "sense voltage";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(244, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(65, 13);
			this.label8.TabIndex = 25;
			this.label8.Text = "DAC current";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(337, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 13);
			this.label2.TabIndex = 24;
			this.label2.Text = "INA current";
			// 
			// tbInaCurrentInterceptCorrection
			// 
			this.tbInaCurrentInterceptCorrection.Location = new System.Drawing.Point(327, 57);
			this.tbInaCurrentInterceptCorrection.Name = "tbInaCurrentInterceptCorrection";
			this.tbInaCurrentInterceptCorrection.Size = new System.Drawing.Size(86, 20);
			this.tbInaCurrentInterceptCorrection.TabIndex = 23;
			// 
			// tbInaCurrentSlopeCorrection
			// 
			this.tbInaCurrentSlopeCorrection.Location = new System.Drawing.Point(327, 31);
			this.tbInaCurrentSlopeCorrection.Name = "tbInaCurrentSlopeCorrection";
			this.tbInaCurrentSlopeCorrection.Size = new System.Drawing.Size(86, 20);
			this.tbInaCurrentSlopeCorrection.TabIndex = 22;
			// 
			// tbDACInterceptCorrection
			// 
			this.tbDACInterceptCorrection.Location = new System.Drawing.Point(235, 57);
			this.tbDACInterceptCorrection.Name = "tbDACInterceptCorrection";
			this.tbDACInterceptCorrection.Size = new System.Drawing.Size(86, 20);
			this.tbDACInterceptCorrection.TabIndex = 19;
			// 
			// tbDACSlopeCorrection
			// 
			this.tbDACSlopeCorrection.Location = new System.Drawing.Point(235, 31);
			this.tbDACSlopeCorrection.Name = "tbDACSlopeCorrection";
			this.tbDACSlopeCorrection.Size = new System.Drawing.Size(86, 20);
			this.tbDACSlopeCorrection.TabIndex = 18;
			// 
			// tbUSenseInterceptCorrection
			// 
			this.tbUSenseInterceptCorrection.Location = new System.Drawing.Point(139, 57);
			this.tbUSenseInterceptCorrection.Name = "tbUSenseInterceptCorrection";
			this.tbUSenseInterceptCorrection.Size = new System.Drawing.Size(86, 20);
			this.tbUSenseInterceptCorrection.TabIndex = 19;
			// 
			// tbUSenseSlopeCorrection
			// 
			this.tbUSenseSlopeCorrection.Location = new System.Drawing.Point(139, 31);
			this.tbUSenseSlopeCorrection.Name = "tbUSenseSlopeCorrection";
			this.tbUSenseSlopeCorrection.Size = new System.Drawing.Size(86, 20);
			this.tbUSenseSlopeCorrection.TabIndex = 18;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(51, 34);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(82, 13);
			this.label7.TabIndex = 20;
			this.label7.Text = "slope correction";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(37, 60);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(98, 13);
			this.label6.TabIndex = 21;
			this.label6.Text = "intercept correction";
			// 
			// btnAdjust
			// 
			this.btnAdjust.Location = new System.Drawing.Point(300, 139);
			this.btnAdjust.Name = "btnAdjust";
			this.btnAdjust.Size = new System.Drawing.Size(148, 23);
			this.btnAdjust.TabIndex = 13;
			this.btnAdjust.Text = "adjust";
			this.btnAdjust.UseVisualStyleBackColor = true;
			this.btnAdjust.Click += new System.EventHandler(this.btnAdjust_Click);
			// 
			// cmbCalibrationId
			// 
			this.cmbCalibrationId.FormattingEnabled = true;
			this.cmbCalibrationId.Location = new System.Drawing.Point(369, 230);
			this.cmbCalibrationId.Name = "cmbCalibrationId";
			this.cmbCalibrationId.Size = new System.Drawing.Size(79, 21);
			this.cmbCalibrationId.TabIndex = 35;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.btnStart);
			this.splitContainer1.Panel1.Controls.Add(this.gbCalibration);
			this.splitContainer1.Panel1.Controls.Add(this.gbSelect);
			this.splitContainer1.Panel1.Controls.Add(this.gbAdjustment);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
			this.splitContainer1.Size = new System.Drawing.Size(925, 594);
			this.splitContainer1.SplitterDistance = 490;
			this.splitContainer1.TabIndex = 27;
			// 
			// btnStart
			// 
			this.btnStart.BackColor = System.Drawing.SystemColors.Desktop;
			this.btnStart.Location = new System.Drawing.Point(14, 267);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(464, 23);
			this.btnStart.TabIndex = 27;
			this.btnStart.UseVisualStyleBackColor = false;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// gbCalibration
			// 
			this.gbCalibration.Controls.Add(this.label19);
			this.gbCalibration.Controls.Add(this.label18);
			this.gbCalibration.Controls.Add(this.label17);
			this.gbCalibration.Controls.Add(this.label15);
			this.gbCalibration.Controls.Add(this.label13);
			this.gbCalibration.Controls.Add(this.label14);
			this.gbCalibration.Controls.Add(this.tbMeasCurrentHi);
			this.gbCalibration.Controls.Add(this.tbMeasCurrentStep);
			this.gbCalibration.Controls.Add(this.tbMeasCurrentLo);
			this.gbCalibration.Controls.Add(this.btnMeasure);
			this.gbCalibration.Location = new System.Drawing.Point(14, 494);
			this.gbCalibration.Name = "gbCalibration";
			this.gbCalibration.Size = new System.Drawing.Size(464, 86);
			this.gbCalibration.TabIndex = 28;
			this.gbCalibration.TabStop = false;
			this.gbCalibration.Text = "calibration";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(121, 24);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(22, 13);
			this.label19.TabIndex = 39;
			this.label19.Text = "mA";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(229, 53);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(22, 13);
			this.label18.TabIndex = 38;
			this.label18.Text = "mA";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(121, 52);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(22, 13);
			this.label17.TabIndex = 37;
			this.label17.Text = "mA";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(16, 52);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(46, 13);
			this.label15.TabIndex = 36;
			this.label15.Text = "range to";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(17, 24);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(57, 13);
			this.label13.TabIndex = 35;
			this.label13.Text = "range from";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(161, 52);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(27, 13);
			this.label14.TabIndex = 34;
			this.label14.Text = "step";
			// 
			// tbMeasCurrentHi
			// 
			this.tbMeasCurrentHi.Location = new System.Drawing.Point(81, 50);
			this.tbMeasCurrentHi.Name = "tbMeasCurrentHi";
			this.tbMeasCurrentHi.Size = new System.Drawing.Size(37, 20);
			this.tbMeasCurrentHi.TabIndex = 33;
			// 
			// tbMeasCurrentStep
			// 
			this.tbMeasCurrentStep.Location = new System.Drawing.Point(186, 49);
			this.tbMeasCurrentStep.Name = "tbMeasCurrentStep";
			this.tbMeasCurrentStep.Size = new System.Drawing.Size(37, 20);
			this.tbMeasCurrentStep.TabIndex = 32;
			// 
			// tbMeasCurrentLo
			// 
			this.tbMeasCurrentLo.Location = new System.Drawing.Point(81, 21);
			this.tbMeasCurrentLo.Name = "tbMeasCurrentLo";
			this.tbMeasCurrentLo.Size = new System.Drawing.Size(37, 20);
			this.tbMeasCurrentLo.TabIndex = 31;
			// 
			// btnMeasure
			// 
			this.btnMeasure.Location = new System.Drawing.Point(353, 47);
			this.btnMeasure.Name = "btnMeasure";
			this.btnMeasure.Size = new System.Drawing.Size(95, 23);
			this.btnMeasure.TabIndex = 26;
			this.btnMeasure.Text = "measure";
			this.btnMeasure.UseVisualStyleBackColor = true;
			this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
			// 
			// gbSelect
			// 
			this.gbSelect.Controls.Add(this.btnRefreshADQ4XCombo);
			this.gbSelect.Controls.Add(this.label21);
			this.gbSelect.Controls.Add(this.gbVoltage);
			this.gbSelect.Controls.Add(this.gbCurrent);
			this.gbSelect.Controls.Add(this.cmbCalibrationId);
			this.gbSelect.Controls.Add(this.cmbADQ4X);
			this.gbSelect.Controls.Add(this.cmbI2CModule);
			this.gbSelect.Controls.Add(this.label4);
			this.gbSelect.Controls.Add(this.label3);
			this.gbSelect.Location = new System.Drawing.Point(14, 9);
			this.gbSelect.Name = "gbSelect";
			this.gbSelect.Size = new System.Drawing.Size(464, 252);
			this.gbSelect.TabIndex = 27;
			this.gbSelect.TabStop = false;
			this.gbSelect.Text = "select";
			// 
			// btnRefreshADQ4XCombo
			// 
			this.btnRefreshADQ4XCombo.Location = new System.Drawing.Point(257, 228);
			this.btnRefreshADQ4XCombo.Name = "btnRefreshADQ4XCombo";
			this.btnRefreshADQ4XCombo.Size = new System.Drawing.Size(26, 23);
			this.btnRefreshADQ4XCombo.TabIndex = 40;
			this.btnRefreshADQ4XCombo.Text = "...";
			this.btnRefreshADQ4XCombo.UseVisualStyleBackColor = true;
			this.btnRefreshADQ4XCombo.Click += new System.EventHandler(this.btnRefreshADQ4XCombo_Click);
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(289, 236);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(79, 13);
			this.label21.TabIndex = 50;
			this.label21.Text = "Calibration type";
			// 
			// gbVoltage
			// 
			this.gbVoltage.Controls.Add(this.cmbUseInstrVoltage);
			this.gbVoltage.Controls.Add(this.lblVoltageMultimeters);
			this.gbVoltage.Controls.Add(this.cmbVoltageMultimeters);
			this.gbVoltage.Controls.Add(this.lblVoltageAIModules);
			this.gbVoltage.Controls.Add(this.cmbVoltageAIModules);
			this.gbVoltage.Location = new System.Drawing.Point(5, 124);
			this.gbVoltage.Name = "gbVoltage";
			this.gbVoltage.Size = new System.Drawing.Size(459, 73);
			this.gbVoltage.TabIndex = 49;
			this.gbVoltage.TabStop = false;
			this.gbVoltage.Text = "Voltage";
			// 
			// cmbUseInstrVoltage
			// 
			this.cmbUseInstrVoltage.FormattingEnabled = true;
			this.cmbUseInstrVoltage.Location = new System.Drawing.Point(322, 46);
			this.cmbUseInstrVoltage.Name = "cmbUseInstrVoltage";
			this.cmbUseInstrVoltage.Size = new System.Drawing.Size(121, 21);
			this.cmbUseInstrVoltage.TabIndex = 46;
			this.cmbUseInstrVoltage.SelectedIndexChanged += new System.EventHandler(this.cmbUseInstrVoltage_SelectedIndexChanged);
			// 
			// lblVoltageMultimeters
			// 
			this.lblVoltageMultimeters.AutoSize = true;
			this.lblVoltageMultimeters.Enabled = false;
			this.lblVoltageMultimeters.Location = new System.Drawing.Point(9, 49);
			this.lblVoltageMultimeters.Name = "lblVoltageMultimeters";
			this.lblVoltageMultimeters.Size = new System.Drawing.Size(55, 13);
			this.lblVoltageMultimeters.TabIndex = 47;
			this.lblVoltageMultimeters.Text = "Multimeter";
			// 
			// cmbVoltageMultimeters
			// 
			this.cmbVoltageMultimeters.Enabled = false;
			this.cmbVoltageMultimeters.FormattingEnabled = true;
			this.cmbVoltageMultimeters.Location = new System.Drawing.Point(66, 46);
			this.cmbVoltageMultimeters.Name = "cmbVoltageMultimeters";
			this.cmbVoltageMultimeters.Size = new System.Drawing.Size(235, 21);
			this.cmbVoltageMultimeters.TabIndex = 46;
			// 
			// lblVoltageAIModules
			// 
			this.lblVoltageAIModules.AutoSize = true;
			this.lblVoltageAIModules.Enabled = false;
			this.lblVoltageAIModules.Location = new System.Drawing.Point(7, 22);
			this.lblVoltageAIModules.Name = "lblVoltageAIModules";
			this.lblVoltageAIModules.Size = new System.Drawing.Size(52, 13);
			this.lblVoltageAIModules.TabIndex = 29;
			this.lblVoltageAIModules.Text = "AIModule";
			// 
			// cmbVoltageAIModules
			// 
			this.cmbVoltageAIModules.Enabled = false;
			this.cmbVoltageAIModules.FormattingEnabled = true;
			this.cmbVoltageAIModules.Location = new System.Drawing.Point(66, 19);
			this.cmbVoltageAIModules.Name = "cmbVoltageAIModules";
			this.cmbVoltageAIModules.Size = new System.Drawing.Size(232, 21);
			this.cmbVoltageAIModules.TabIndex = 27;
			this.cmbVoltageAIModules.SelectedIndexChanged += new System.EventHandler(this.cmbVoltageAIModules_SelectedIndexChanged);
			// 
			// gbCurrent
			// 
			this.gbCurrent.Controls.Add(this.cmbSampleRate);
			this.gbCurrent.Controls.Add(this.cmbUseInstrCurrent);
			this.gbCurrent.Controls.Add(this.lblSampleRate);
			this.gbCurrent.Controls.Add(this.lblFrames);
			this.gbCurrent.Controls.Add(this.cmbFrames);
			this.gbCurrent.Controls.Add(this.lblChannel);
			this.gbCurrent.Controls.Add(this.cmbCurrentAIChannels);
			this.gbCurrent.Controls.Add(this.lblCurrentMultimeters);
			this.gbCurrent.Controls.Add(this.cmbCurrentMultimeters);
			this.gbCurrent.Controls.Add(this.lblCurrentAIModule);
			this.gbCurrent.Controls.Add(this.cmbCurrentAIModules);
			this.gbCurrent.Location = new System.Drawing.Point(5, 16);
			this.gbCurrent.Name = "gbCurrent";
			this.gbCurrent.Size = new System.Drawing.Size(458, 101);
			this.gbCurrent.TabIndex = 48;
			this.gbCurrent.TabStop = false;
			this.gbCurrent.Text = "current";
			// 
			// cmbSampleRate
			// 
			this.cmbSampleRate.FormattingEnabled = true;
			this.cmbSampleRate.Location = new System.Drawing.Point(69, 45);
			this.cmbSampleRate.Name = "cmbSampleRate";
			this.cmbSampleRate.Size = new System.Drawing.Size(75, 21);
			this.cmbSampleRate.TabIndex = 46;
			this.cmbSampleRate.SelectedIndexChanged += new System.EventHandler(this.cmbSampleRate_SelectedIndexChanged);
			// 
			// cmbUseInstrCurrent
			// 
			this.cmbUseInstrCurrent.FormattingEnabled = true;
			this.cmbUseInstrCurrent.Location = new System.Drawing.Point(322, 73);
			this.cmbUseInstrCurrent.Name = "cmbUseInstrCurrent";
			this.cmbUseInstrCurrent.Size = new System.Drawing.Size(121, 21);
			this.cmbUseInstrCurrent.TabIndex = 45;
			this.cmbUseInstrCurrent.SelectedIndexChanged += new System.EventHandler(this.cmbUseInstrCurrent_SelectedIndexChanged);
			// 
			// lblSampleRate
			// 
			this.lblSampleRate.AutoSize = true;
			this.lblSampleRate.Location = new System.Drawing.Point(6, 48);
			this.lblSampleRate.Name = "lblSampleRate";
			this.lblSampleRate.Size = new System.Drawing.Size(61, 13);
			this.lblSampleRate.TabIndex = 43;
			this.lblSampleRate.Text = "sample rate";
			// 
			// lblFrames
			// 
			this.lblFrames.AutoSize = true;
			this.lblFrames.Location = new System.Drawing.Point(153, 48);
			this.lblFrames.Name = "lblFrames";
			this.lblFrames.Size = new System.Drawing.Size(38, 13);
			this.lblFrames.TabIndex = 41;
			this.lblFrames.Text = "frames";
			// 
			// cmbFrames
			// 
			this.cmbFrames.FormattingEnabled = true;
			this.cmbFrames.Location = new System.Drawing.Point(197, 45);
			this.cmbFrames.Name = "cmbFrames";
			this.cmbFrames.Size = new System.Drawing.Size(75, 21);
			this.cmbFrames.TabIndex = 40;
			this.cmbFrames.SelectedIndexChanged += new System.EventHandler(this.cmbFrames_SelectedIndexChanged);
			// 
			// lblChannel
			// 
			this.lblChannel.AutoSize = true;
			this.lblChannel.Location = new System.Drawing.Point(345, 21);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Size = new System.Drawing.Size(45, 13);
			this.lblChannel.TabIndex = 39;
			this.lblChannel.Text = "channel";
			// 
			// cmbCurrentAIChannels
			// 
			this.cmbCurrentAIChannels.FormattingEnabled = true;
			this.cmbCurrentAIChannels.Location = new System.Drawing.Point(401, 18);
			this.cmbCurrentAIChannels.Name = "cmbCurrentAIChannels";
			this.cmbCurrentAIChannels.Size = new System.Drawing.Size(42, 21);
			this.cmbCurrentAIChannels.TabIndex = 38;
			this.cmbCurrentAIChannels.SelectedIndexChanged += new System.EventHandler(this.cmbCurrentAIChannels_SelectedIndexChanged);
			// 
			// lblCurrentMultimeters
			// 
			this.lblCurrentMultimeters.AutoSize = true;
			this.lblCurrentMultimeters.Enabled = false;
			this.lblCurrentMultimeters.Location = new System.Drawing.Point(7, 76);
			this.lblCurrentMultimeters.Name = "lblCurrentMultimeters";
			this.lblCurrentMultimeters.Size = new System.Drawing.Size(55, 13);
			this.lblCurrentMultimeters.TabIndex = 37;
			this.lblCurrentMultimeters.Text = "Multimeter";
			// 
			// cmbCurrentMultimeters
			// 
			this.cmbCurrentMultimeters.Enabled = false;
			this.cmbCurrentMultimeters.FormattingEnabled = true;
			this.cmbCurrentMultimeters.Location = new System.Drawing.Point(69, 73);
			this.cmbCurrentMultimeters.Name = "cmbCurrentMultimeters";
			this.cmbCurrentMultimeters.Size = new System.Drawing.Size(203, 21);
			this.cmbCurrentMultimeters.TabIndex = 36;
			// 
			// lblCurrentAIModule
			// 
			this.lblCurrentAIModule.AutoSize = true;
			this.lblCurrentAIModule.Location = new System.Drawing.Point(11, 21);
			this.lblCurrentAIModule.Name = "lblCurrentAIModule";
			this.lblCurrentAIModule.Size = new System.Drawing.Size(52, 13);
			this.lblCurrentAIModule.TabIndex = 30;
			this.lblCurrentAIModule.Text = "AIModule";
			// 
			// cmbCurrentAIModules
			// 
			this.cmbCurrentAIModules.FormattingEnabled = true;
			this.cmbCurrentAIModules.Location = new System.Drawing.Point(69, 18);
			this.cmbCurrentAIModules.Name = "cmbCurrentAIModules";
			this.cmbCurrentAIModules.Size = new System.Drawing.Size(232, 21);
			this.cmbCurrentAIModules.TabIndex = 28;
			this.cmbCurrentAIModules.SelectedIndexChanged += new System.EventHandler(this.cmbCurrentAIModules_SelectedIndexChanged);
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.pictureBox1);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.rtbResult);
			this.splitContainer3.Size = new System.Drawing.Size(431, 594);
			this.splitContainer3.SplitterDistance = 166;
			this.splitContainer3.TabIndex = 1;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Image = global::ADQ4X_CalibrationTool.Properties.Resources.adq48;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(431, 166);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// rtbResult
			// 
			this.rtbResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbResult.Location = new System.Drawing.Point(0, 0);
			this.rtbResult.Name = "rtbResult";
			this.rtbResult.Size = new System.Drawing.Size(431, 424);
			this.rtbResult.TabIndex = 0;
			this.rtbResult.Text = "";
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.progressBar1);
			this.splitContainer2.Panel2.Controls.Add(this.btnClear);
			this.splitContainer2.Panel2.Controls.Add(this.btnClose);
			this.splitContainer2.Size = new System.Drawing.Size(925, 631);
			this.splitContainer2.SplitterDistance = 594;
			this.splitContainer2.TabIndex = 28;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(11, 5);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(476, 23);
			this.progressBar1.TabIndex = 2;
			// 
			// btnClear
			// 
			this.btnClear.Location = new System.Drawing.Point(493, 5);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(23, 23);
			this.btnClear.TabIndex = 1;
			this.btnClear.Text = "x";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(522, 5);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(925, 631);
			this.Controls.Add(this.splitContainer2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(941, 592);
			this.Name = "frmMain";
			this.Text = "ADQ-4X justage and calibration tool";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.gbAdjustment.ResumeLayout(false);
			this.gbAdjustment.PerformLayout();
			this.gbCorrectionValues.ResumeLayout(false);
			this.gbCorrectionValues.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.gbCalibration.ResumeLayout(false);
			this.gbCalibration.PerformLayout();
			this.gbSelect.ResumeLayout(false);
			this.gbSelect.PerformLayout();
			this.gbVoltage.ResumeLayout(false);
			this.gbVoltage.PerformLayout();
			this.gbCurrent.ResumeLayout(false);
			this.gbCurrent.PerformLayout();
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbADQ4X;
		private System.Windows.Forms.ComboBox cmbI2CModule;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox gbAdjustment;
		private System.Windows.Forms.GroupBox gbCorrectionValues;
		private System.Windows.Forms.TextBox tbUSenseInterceptCorrection;
		private System.Windows.Forms.TextBox tbUSenseSlopeCorrection;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnAdjust;
		private System.Windows.Forms.ComboBox cmbChannels;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.RichTextBox rtbResult;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.GroupBox gbSelect;
		private System.Windows.Forms.Label lblCurrentAIModule;
		private System.Windows.Forms.Label lblVoltageAIModules;
		private System.Windows.Forms.ComboBox cmbCurrentAIModules;
		private System.Windows.Forms.ComboBox cmbVoltageAIModules;
		private System.Windows.Forms.GroupBox gbCalibration;
		private System.Windows.Forms.Button btnMeasure;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbCalCurrentHi;
		private System.Windows.Forms.TextBox tbCalCurrentLo;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox tbMeasCurrentHi;
		private System.Windows.Forms.TextBox tbMeasCurrentStep;
		private System.Windows.Forms.TextBox tbMeasCurrentLo;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tbDACInterceptCorrection;
		private System.Windows.Forms.TextBox tbDACSlopeCorrection;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button btnWriteToEEPROM;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbInaCurrentInterceptCorrection;
		private System.Windows.Forms.TextBox tbInaCurrentSlopeCorrection;
		private System.Windows.Forms.Button btnResetCalibration;
		private System.Windows.Forms.Button btnReadFromEEPROM;
		private System.Windows.Forms.ComboBox cmbCalibrationId;
		private System.Windows.Forms.Button btnResetEEPROM;
		private System.Windows.Forms.Button btnAdjustAll;
		private System.Windows.Forms.Label lblCurrentMultimeters;
		private System.Windows.Forms.ComboBox cmbCurrentMultimeters;
		private System.Windows.Forms.Label lblChannel;
		private System.Windows.Forms.ComboBox cmbCurrentAIChannels;
		private System.Windows.Forms.Label lblSampleRate;
		private System.Windows.Forms.Label lblFrames;
		private System.Windows.Forms.ComboBox cmbFrames;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lblVoltageMultimeters;
		private System.Windows.Forms.ComboBox cmbVoltageMultimeters;
		private System.Windows.Forms.GroupBox gbVoltage;
		private System.Windows.Forms.GroupBox gbCurrent;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ComboBox cmbUseInstrCurrent;
		private System.Windows.Forms.ComboBox cmbUseInstrVoltage;
		private System.Windows.Forms.Button btnRefreshADQ4XCombo;
		private System.Windows.Forms.ComboBox cmbSampleRate;
	}
}
