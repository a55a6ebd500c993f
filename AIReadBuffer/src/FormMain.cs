/*
 * Lists the analog input modules found when the window loads, lets the user tick channels and give
 * each one a range, then configures the chosen module, reads one buffer of frames and plots it.
 * Choosing a module rebuilds the channel rows, and each row keeps its range object in Tag. A range
 * combo box is placed over the clicked row's range cell, and _editedItem links that box to the row
 * while it is open. The Read button copies the text boxes and the ticked rows into the module,
 * configures it, reads, and then draws. Closing the window closes the driver through the locator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using AIReadBuffer.CYNOTEC;
using AIReadBuffer.Utility;

namespace AIReadBuffer
{
    /// <summary>
    /// Main window: choose an analog input module, its channels and ranges, read a buffer of
    /// frames and show them in the chart.
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// Index of the column whose width marks where the range cell begins.
        /// </summary>
        private const int ChannelColumn = 0;
        /// <summary>
        /// Index of the subitem that shows the range text. The first added subitem has index 1, so
        /// this column index is also the subitem index.
        /// </summary>
        private const int RangeColumn = 1;

        /// <summary>
        /// The same list instance is handed to the locator, which fills it during FindModules.
        /// </summary>
        private readonly List<AnalogInputModule> _aiModules = new List<AnalogInputModule>();
        private ModuleLocator _moduleLocator;
        /// <summary>
        /// The channel row whose range the combo box currently edits.
        /// </summary>
        private ListViewItem _editedItem;

        public FormMain()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because the channel list is created there.
            AdqCommon.SetDoubleBuffered(listViewChannels);
        }

        /// <summary>
        /// Gets the module chosen in the module picker, or null.
        /// </summary>
        private AnalogInputModule SelectedModule => comboBoxModules.SelectedItem as AnalogInputModule;

        private void FormMain_Load(object sender, EventArgs e)
        {
            // The locator gets the info handler directly, so messages raised during the search
            // reach the text box before any module events are subscribed.
            _moduleLocator = new ModuleLocator(_aiModules, OnInfoTextChanged);
            _moduleLocator.FindModules();
            foreach (AnalogInputModule module in _aiModules)
            {
                // Each module's own messages are routed into the same info box.
                module.OnInfoTextChanged += OnInfoTextChanged;
                comboBoxModules.Items.Add(module);
            }

            if (comboBoxModules.Items.Count > 0)
            {
                // Setting the index raises comboBoxModules_SelectedIndexChanged, which fills the
                // channel list and the range choices.
                comboBoxModules.SelectedIndex = 0;
            }
            else
            {
                AppendInfoText("No analog input module found.");
            }
            // Still needed when no module was found, because then no selection event runs.
            UpdateControls();
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The null check covers a close before Load has created the locator.
            _moduleLocator?.CloseAdqDriver();
        }

        private void OnInfoTextChanged(object sender, InfoTextChangedEventArgs e)
        {
            AppendInfoText(e.InfoText);
        }

        private void AppendInfoText(string text)
        {
            textBoxInfo.AppendText(text + Environment.NewLine);
        }

        private void UpdateControls()
        {
            // All four buttons are enabled together, and only while a module is selected.
            bool moduleSelected = SelectedModule != null;
            buttonRead.Enabled = moduleSelected;
            buttonStop.Enabled = moduleSelected;
            buttonReset.Enabled = moduleSelected;
            buttonClear.Enabled = moduleSelected;
        }

        /// <summary>
        /// Fills the channel list and the range choice for the chosen module.
        /// </summary>
        private void comboBoxModules_SelectedIndexChanged(object sender, EventArgs e)
        {
            AnalogInputModule module = SelectedModule;
            // Sets _editedItem to null before the rows and range items are cleared, so a selection
            // change raised now cannot write into a row.
            HideRangeComboBox();
            listViewChannels.Items.Clear();
            comboBoxRange.Items.Clear();
            ClearResults();
            if (module != null)
            {
                foreach (AnalogRange range in module.Ranges)
                {
                    comboBoxRange.Items.Add(new RangeComboBoxItem(range));
                }

                for (uint channel = 0; channel < module.NumberOfChannels; channel++)
                {
                    // Every row starts on the module's default range. Read takes the range from
                    // Tag, and the subitem text is only for display.
                    ListViewItem item = new ListViewItem(channel.ToString()) { Tag = module.DefaultRange };
                    item.SubItems.Add(module.DefaultRange.RangeText);
                    listViewChannels.Items.Add(item);
                }

                textBoxFrames.Text = module.NumberOfFrames.ToString();
                // Uses the current culture, the same culture buttonRead_Click parses with.
                textBoxFrequency.Text = module.DesiredSampleFrequency.ToString(CultureInfo.CurrentCulture);
                labelMaxFrequency.Text = $"max. {AdqCommon.FormatFrequency(module.MaxFrequencyHz)}";
            }
            UpdateControls();
        }

        /// <summary>
        /// A click into the range column opens the range combo box over that cell.
        /// </summary>
        private void listViewChannels_MouseClick(object sender, MouseEventArgs e)
        {
            // GetItemAt returns null for a click below the last row, and that click is ignored.
            ListViewItem item = listViewChannels.GetItemAt(e.X, e.Y);
            if (item == null) return;

            Rectangle bounds = item.Bounds;
            int rangeLeft = bounds.Left + listViewChannels.Columns[ChannelColumn].Width;
            // Clicks left of the range cell fall on the channel cell and its check box, so they do
            // not open the editor.
            if (e.X < rangeLeft) return;

            // Row bounds are in list client coordinates. Adding the list's Left and Top places the
            // box in the parent's coordinates.
            comboBoxRange.Bounds = new Rectangle(listViewChannels.Left + rangeLeft + 2, listViewChannels.Top + bounds.Top + 2,
                                                 listViewChannels.Columns[RangeColumn].Width, bounds.Height);
            foreach (RangeComboBoxItem rangeItem in comboBoxRange.Items)
            {
                // This compares references, so a row's range is preselected only when its Tag is
                // the same object held by a combo item. Otherwise the previous selection stays.
                if (rangeItem.Range == item.Tag)
                {
                    comboBoxRange.SelectedItem = rangeItem;
                }
            }
            // Assigned only after preselecting, so the preselection is not written into this row
            // as an edit.
            _editedItem = item;
            comboBoxRange.Visible = true;
            comboBoxRange.BringToFront();
            comboBoxRange.Focus();
        }

        /// <summary>
        /// A range chosen by mouse or keys applies to the edited row at once.
        /// </summary>
        private void comboBoxRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type test also skips the case where SelectedItem is null.
            if (_editedItem != null && comboBoxRange.SelectedItem is RangeComboBoxItem rangeItem)
            {
                _editedItem.Tag = rangeItem.Range;
                _editedItem.SubItems[RangeColumn].Text = rangeItem.ToString();
            }
        }

        /// <summary>
        /// SelectionChangeCommitted fires only for a user's choice, so the preselection in the
        /// click handler does not close the box.
        /// </summary>
        private void comboBoxRange_SelectionChangeCommitted(object sender, EventArgs e)
        {
            HideRangeComboBox();
        }

        private void comboBoxRange_Leave(object sender, EventArgs e)
        {
            HideRangeComboBox();
        }

        private void HideRangeComboBox()
        {
            comboBoxRange.Visible = false;
            _editedItem = null;
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            AnalogInputModule module = SelectedModule;
            if (module == null) return;

            // Text that is no valid number becomes 0, which the module rejects with its message.
            uint.TryParse(textBoxFrames.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out uint numberOfFrames);
            // Invalid text becomes 0 here too.
            double.TryParse(textBoxFrequency.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double frequency);
            module.NumberOfFrames = numberOfFrames;
            module.DesiredSampleFrequency = frequency;

            // Items are in channel order, so the settings are added in ascending channel order.
            module.ChannelSettings.Clear();
            foreach (ListViewItem item in listViewChannels.Items)
            {
                if (item.Checked)
                {
                    // The row index is used as the channel number. This holds because rows were
                    // added in order from channel 0 up.
                    module.AddChannelSetting((uint)item.Index, (AnalogRange)item.Tag);
                }
            }
            // Called once, after all ticked channels have been added.
            module.UpdateChannelList();

            try
            {
                // A rejected setting is reported as an ApplicationException and stops the read.
                // Other exception types are not caught here.
                module.ConfigureModule();
            }
            catch (ApplicationException ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            labelActualFrequency.Text = AdqCommon.FormatFrequency(module.ActualSampleFrequency);
            labelSampleTime.Text = AdqCommon.FormatSampleTime(module.SampleTime);
            // The unit symbol is taken from the first channel setting only.
            labelResolution.Text = AdqCommon.FormatPhysicalValue(module.MinResolution) + module.ChannelSettings[0].Range.UnitSymbol;
            AppendInfoText($"Reading {module.NumberOfFrames} frames, time to wait: {AdqCommon.FormatTimeToWait(module.GetSecondsToWait())}");

            // The read blocks the UI thread. The finally block restores the cursor even if the
            // read throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                module.ReadFramesFromModule();
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // The counts are shown even when the read reports an error.
            labelFramesRead.Text = module.NumberOfFramesRead.ToString();
            labelValuesRead.Text = module.TotalNumberOfValuesRead.ToString();
            // A nonzero error is logged in hex and nothing is drawn, so the chart keeps any
            // earlier series.
            if (module.AdqError != 0)
            {
                AppendInfoText($"API-function adqAIReadBuffer returned Error number: 0x{module.AdqError:X}");
                return;
            }

            DrawFrames(module);
        }

        /// <summary>
        /// Draws one series per channel from the physical frames over the time axis.
        /// </summary>
        private void DrawFrames(AnalogInputModule module)
        {
            // All series share one Y axis, titled with the first channel's unit.
            chart.Series.Clear();
            AnalogRange firstRange = module.ChannelSettings[0].Range;
            chart.ChartAreas[0].AxisX.Title = "Time [s]";
            chart.ChartAreas[0].AxisY.Title = $"{firstRange.UnitName} [{firstRange.UnitSymbol}]";

            // PhysicalFrames interleaves the values frame by frame, with FrameLength values per
            // frame. With FrameLength 3 and 9 values, slot 1 takes indices 1, 4 and 7, plotted at
            // times 0, T and 2T.
            for (int slot = 0; slot < module.FrameLength; slot++)
            {
                // Slots follow the channel settings, which are in ascending channel order.
                uint channel = module.ChannelSettings[slot].ChannelIndex;
                Series series = new Series($"Channel {channel}")
                {
                    ChartType = SeriesChartType.Line,
                    Color = AdqCommon.ChannelColors[channel % AdqCommon.ChannelColors.Length],
                    MarkerStyle = AdqCommon.MarkerStyles[channel % AdqCommon.MarkerStyles.Length],
                    MarkerSize = 5,
                };

                uint frame = 0;
                for (uint i = (uint)slot; i < module.TotalNumberOfValuesRead; i += module.FrameLength)
                {
                    // X is the frame number times the sample time, in seconds.
                    series.Points.AddXY(frame * module.SampleTime, module.PhysicalFrames[i]);
                    frame++;
                }
                chart.Series.Add(series);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // The null check matches the disabled buttons: with no module, nothing happens.
            SelectedModule?.StopAcquisition();
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            SelectedModule?.Reset();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            SelectedModule?.ClearFrameBuffers();
            // Only the chart and the result labels are reset. The inputs and the info text stay.
            ClearResults();
        }

        private void ClearResults()
        {
            chart.Series.Clear();
            labelActualFrequency.Text = string.Empty;
            labelSampleTime.Text = string.Empty;
            labelResolution.Text = string.Empty;
            labelFramesRead.Text = string.Empty;
            labelValuesRead.Text = string.Empty;
        }
    }
}
