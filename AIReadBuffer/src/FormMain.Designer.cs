namespace AIReadBuffer
{
    partial class FormMain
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.labelModule = new System.Windows.Forms.Label();
            this.comboBoxModules = new System.Windows.Forms.ComboBox();
            this.listViewChannels = new AIReadBuffer.Utility.ListViewWithComboBox();
            this.columnHeaderChannel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRange = new System.Windows.Forms.ColumnHeader();
            this.comboBoxRange = new System.Windows.Forms.ComboBox();
            this.labelFrames = new System.Windows.Forms.Label();
            this.textBoxFrames = new System.Windows.Forms.TextBox();
            this.labelFrequency = new System.Windows.Forms.Label();
            this.textBoxFrequency = new System.Windows.Forms.TextBox();
            this.labelMaxFrequency = new System.Windows.Forms.Label();
            this.buttonRead = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.labelActualFrequencyCaption = new System.Windows.Forms.Label();
            this.labelActualFrequency = new System.Windows.Forms.Label();
            this.labelSampleTimeCaption = new System.Windows.Forms.Label();
            this.labelSampleTime = new System.Windows.Forms.Label();
            this.labelResolutionCaption = new System.Windows.Forms.Label();
            this.labelResolution = new System.Windows.Forms.Label();
            this.labelFramesReadCaption = new System.Windows.Forms.Label();
            this.labelFramesRead = new System.Windows.Forms.Label();
            this.labelValuesReadCaption = new System.Windows.Forms.Label();
            this.labelValuesRead = new System.Windows.Forms.Label();
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelModule
            // 
            this.labelModule.AutoSize = true;
            this.labelModule.Location = new System.Drawing.Point(12, 15);
            this.labelModule.Name = "labelModule";
            this.labelModule.Text = "Module:";
            // 
            // comboBoxModules
            // 
            this.comboBoxModules.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxModules.DisplayMember = "ModuleName";
            this.comboBoxModules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModules.Location = new System.Drawing.Point(70, 12);
            this.comboBoxModules.Name = "comboBoxModules";
            this.comboBoxModules.Size = new System.Drawing.Size(898, 21);
            this.comboBoxModules.SelectedIndexChanged += new System.EventHandler(this.comboBoxModules_SelectedIndexChanged);
            // 
            // listViewChannels
            // 
            this.listViewChannels.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.listViewChannels.CheckBoxes = true;
            this.listViewChannels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderChannel,
            this.columnHeaderRange});
            this.listViewChannels.FullRowSelect = true;
            this.listViewChannels.HideSelection = false;
            this.listViewChannels.Location = new System.Drawing.Point(12, 45);
            this.listViewChannels.Name = "listViewChannels";
            this.listViewChannels.Size = new System.Drawing.Size(260, 330);
            this.listViewChannels.View = System.Windows.Forms.View.Details;
            this.listViewChannels.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewChannels_MouseClick);
            // 
            // columnHeaderChannel
            // 
            this.columnHeaderChannel.Text = "Channel";
            this.columnHeaderChannel.Width = 80;
            // 
            // columnHeaderRange
            // 
            this.columnHeaderRange.Text = "Range";
            this.columnHeaderRange.Width = 150;
            // 
            // comboBoxRange
            // 
            this.comboBoxRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRange.Name = "comboBoxRange";
            this.comboBoxRange.Size = new System.Drawing.Size(150, 21);
            this.comboBoxRange.Visible = false;
            this.comboBoxRange.SelectedIndexChanged += new System.EventHandler(this.comboBoxRange_SelectedIndexChanged);
            this.comboBoxRange.SelectionChangeCommitted += new System.EventHandler(this.comboBoxRange_SelectionChangeCommitted);
            this.comboBoxRange.Leave += new System.EventHandler(this.comboBoxRange_Leave);
            // 
            // labelFrames
            // 
            this.labelFrames.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelFrames.AutoSize = true;
            this.labelFrames.Location = new System.Drawing.Point(12, 388);
            this.labelFrames.Name = "labelFrames";
            this.labelFrames.Text = "Number of frames:";
            // 
            // textBoxFrames
            // 
            this.textBoxFrames.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.textBoxFrames.Location = new System.Drawing.Point(140, 385);
            this.textBoxFrames.Name = "textBoxFrames";
            this.textBoxFrames.Size = new System.Drawing.Size(132, 20);
            // 
            // labelFrequency
            // 
            this.labelFrequency.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelFrequency.AutoSize = true;
            this.labelFrequency.Location = new System.Drawing.Point(12, 416);
            this.labelFrequency.Name = "labelFrequency";
            this.labelFrequency.Text = "Sample frequency [Hz]:";
            // 
            // textBoxFrequency
            // 
            this.textBoxFrequency.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.textBoxFrequency.Location = new System.Drawing.Point(140, 413);
            this.textBoxFrequency.Name = "textBoxFrequency";
            this.textBoxFrequency.Size = new System.Drawing.Size(132, 20);
            // 
            // labelMaxFrequency
            // 
            this.labelMaxFrequency.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelMaxFrequency.AutoSize = true;
            this.labelMaxFrequency.Location = new System.Drawing.Point(140, 438);
            this.labelMaxFrequency.Name = "labelMaxFrequency";
            // 
            // buttonRead
            // 
            this.buttonRead.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonRead.Location = new System.Drawing.Point(12, 462);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Size = new System.Drawing.Size(60, 25);
            this.buttonRead.Text = "Read";
            this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonStop.Location = new System.Drawing.Point(78, 462);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(60, 25);
            this.buttonStop.Text = "Stop";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonReset.Location = new System.Drawing.Point(144, 462);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(60, 25);
            this.buttonReset.Text = "Reset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonClear.Location = new System.Drawing.Point(210, 462);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(62, 25);
            this.buttonClear.Text = "Clear";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // labelActualFrequencyCaption
            // 
            this.labelActualFrequencyCaption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelActualFrequencyCaption.AutoSize = true;
            this.labelActualFrequencyCaption.Location = new System.Drawing.Point(12, 500);
            this.labelActualFrequencyCaption.Name = "labelActualFrequencyCaption";
            this.labelActualFrequencyCaption.Text = "Actual frequency:";
            // 
            // labelActualFrequency
            // 
            this.labelActualFrequency.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelActualFrequency.AutoSize = true;
            this.labelActualFrequency.Location = new System.Drawing.Point(140, 500);
            this.labelActualFrequency.Name = "labelActualFrequency";
            // 
            // labelSampleTimeCaption
            // 
            this.labelSampleTimeCaption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelSampleTimeCaption.AutoSize = true;
            this.labelSampleTimeCaption.Location = new System.Drawing.Point(12, 520);
            this.labelSampleTimeCaption.Name = "labelSampleTimeCaption";
            this.labelSampleTimeCaption.Text = "Sample time:";
            // 
            // labelSampleTime
            // 
            this.labelSampleTime.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelSampleTime.AutoSize = true;
            this.labelSampleTime.Location = new System.Drawing.Point(140, 520);
            this.labelSampleTime.Name = "labelSampleTime";
            // 
            // labelResolutionCaption
            // 
            this.labelResolutionCaption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelResolutionCaption.AutoSize = true;
            this.labelResolutionCaption.Location = new System.Drawing.Point(12, 540);
            this.labelResolutionCaption.Name = "labelResolutionCaption";
            this.labelResolutionCaption.Text = "Resolution:";
            // 
            // labelResolution
            // 
            this.labelResolution.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelResolution.AutoSize = true;
            this.labelResolution.Location = new System.Drawing.Point(140, 540);
            this.labelResolution.Name = "labelResolution";
            // 
            // labelFramesReadCaption
            // 
            this.labelFramesReadCaption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelFramesReadCaption.AutoSize = true;
            this.labelFramesReadCaption.Location = new System.Drawing.Point(12, 560);
            this.labelFramesReadCaption.Name = "labelFramesReadCaption";
            this.labelFramesReadCaption.Text = "Frames read:";
            // 
            // labelFramesRead
            // 
            this.labelFramesRead.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelFramesRead.AutoSize = true;
            this.labelFramesRead.Location = new System.Drawing.Point(140, 560);
            this.labelFramesRead.Name = "labelFramesRead";
            // 
            // labelValuesReadCaption
            // 
            this.labelValuesReadCaption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelValuesReadCaption.AutoSize = true;
            this.labelValuesReadCaption.Location = new System.Drawing.Point(12, 580);
            this.labelValuesReadCaption.Name = "labelValuesReadCaption";
            this.labelValuesReadCaption.Text = "Values read:";
            // 
            // labelValuesRead
            // 
            this.labelValuesRead.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelValuesRead.AutoSize = true;
            this.labelValuesRead.Location = new System.Drawing.Point(140, 580);
            this.labelValuesRead.Name = "labelValuesRead";
            // 
            // chart
            // 
            this.chart.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            chartArea.Name = "ChartArea";
            this.chart.ChartAreas.Add(chartArea);
            legend.Name = "Legend";
            this.chart.Legends.Add(legend);
            this.chart.Location = new System.Drawing.Point(284, 45);
            this.chart.Name = "chart";
            this.chart.Size = new System.Drawing.Size(684, 440);
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxInfo.Location = new System.Drawing.Point(284, 497);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxInfo.Size = new System.Drawing.Size(684, 100);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(980, 610);
            this.Controls.Add(this.comboBoxRange);
            this.Controls.Add(this.labelModule);
            this.Controls.Add(this.comboBoxModules);
            this.Controls.Add(this.listViewChannels);
            this.Controls.Add(this.labelFrames);
            this.Controls.Add(this.textBoxFrames);
            this.Controls.Add(this.labelFrequency);
            this.Controls.Add(this.textBoxFrequency);
            this.Controls.Add(this.labelMaxFrequency);
            this.Controls.Add(this.buttonRead);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.labelActualFrequencyCaption);
            this.Controls.Add(this.labelActualFrequency);
            this.Controls.Add(this.labelSampleTimeCaption);
            this.Controls.Add(this.labelSampleTime);
            this.Controls.Add(this.labelResolutionCaption);
            this.Controls.Add(this.labelResolution);
            this.Controls.Add(this.labelFramesReadCaption);
            this.Controls.Add(this.labelFramesRead);
            this.Controls.Add(this.labelValuesReadCaption);
            this.Controls.Add(this.labelValuesRead);
            this.Controls.Add(this.chart);
            this.Controls.Add(this.textBoxInfo);
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "FormMain";
            this.Text = "AI Read Buffer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelModule;
        private System.Windows.Forms.ComboBox comboBoxModules;
        private AIReadBuffer.Utility.ListViewWithComboBox listViewChannels;
        private System.Windows.Forms.ColumnHeader columnHeaderChannel;
        private System.Windows.Forms.ColumnHeader columnHeaderRange;
        private System.Windows.Forms.ComboBox comboBoxRange;
        private System.Windows.Forms.Label labelFrames;
        private System.Windows.Forms.TextBox textBoxFrames;
        private System.Windows.Forms.Label labelFrequency;
        private System.Windows.Forms.TextBox textBoxFrequency;
        private System.Windows.Forms.Label labelMaxFrequency;
        private System.Windows.Forms.Button buttonRead;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Label labelActualFrequencyCaption;
        private System.Windows.Forms.Label labelActualFrequency;
        private System.Windows.Forms.Label labelSampleTimeCaption;
        private System.Windows.Forms.Label labelSampleTime;
        private System.Windows.Forms.Label labelResolutionCaption;
        private System.Windows.Forms.Label labelResolution;
        private System.Windows.Forms.Label labelFramesReadCaption;
        private System.Windows.Forms.Label labelFramesRead;
        private System.Windows.Forms.Label labelValuesReadCaption;
        private System.Windows.Forms.Label labelValuesRead;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
        private System.Windows.Forms.TextBox textBoxInfo;
    }
}
