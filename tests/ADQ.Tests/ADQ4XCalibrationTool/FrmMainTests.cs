/*
 * Drives frmMain through its private fields and event handlers, found by reflection, on the bench
 * built by the shared factory. A WinForms timer ticks inside the message loop of every modal
 * dialog, records the dialog's type and title in _dialogs and closes it, typing _loginAnswer into
 * the login dialog when one is set. The adjust-all test also installs a queue as the thread's
 * synchronization context and pumps both until the form enables its adjustment group again. Tests
 * that write calibration sets to the card restore them at the end, because the card belongs to the
 * shared factory.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ADQ4X_CalibrationTool;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Simulation;
using ALLDAQ_DLL.WinForms_Components;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace ADQ.Tests.ADQ4XCalibrationTool
{
    /// <summary>
    /// frmMain's jobs as a user starts them, on the simulated bench; the dialogs it opens are
    /// answered by a timer that runs inside their modal loops.
    /// </summary>
    public class FrmMainTests : IDisposable
    {
        /// <summary>
        /// Entries have the form "TypeName: Title", in the order the dialogs were seen.
        /// </summary>
        private readonly List<string> _dialogs = new List<string>();
        /// <summary>
        /// A WinForms timer raises Tick from whatever message loop is running on its thread,
        /// including the loop of a modal dialog, so it can close dialogs while ShowDialog blocks
        /// the test.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = 20 };
        private readonly frmMain _form;
        /// <summary>The answer given to the next login dialog: a password, or null for Cancel.</summary>
        private string _loginAnswer;

        public FrmMainTests()
        {
            // The timer must run before the form is built, because building it already opens the
            // ADQ-63 popup that the first test finds recorded.
            _timer.Tick += AnswerDialogs;
            _timer.Start();
            _form = new frmMain();
        }

        public void Dispose()
        {
            _timer.Stop();
            _form.Dispose();
        }

        private void AnswerDialogs(object sender, EventArgs e)
        {
            // The modal forms are copied first, because closing dialogs changes
            // Application.OpenForms.
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                _dialogs.Add(dialog.GetType().Name + ": " + dialog.Text);
                if (dialog is frmLogin && _loginAnswer != null)
                {
                    // Single throws unless the login dialog has exactly one TextBox.
                    dialog.Controls.OfType<TextBox>().Single().Text = _loginAnswer;
                    dialog.DialogResult = DialogResult.OK;
                }
                else
                {
                    // Every other dialog, and the login dialog when no answer is set, is
                    // cancelled.
                    dialog.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field fails here with a
        /// NullReferenceException.
        /// </summary>
        private T Get<T>(string field) =>
            (T)typeof(frmMain).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);

        /// <summary>
        /// An exception thrown by the invoked method arrives wrapped in a
        /// TargetInvocationException.
        /// </summary>
        private void Call(string method, params object[] args) =>
            typeof(frmMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_form, args);

        /// <summary>
        /// The card that the form currently has selected.
        /// </summary>
        private ADQ_4X Card => Get<ADQ_4X>("_ADQ4X");

        /// <summary>
        /// Keeps what is posted to it until the thread that waits calls <see cref="RunPosted"/>.
        /// </summary>
        private sealed class QueueSynchronizationContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue(() => d(state));

            /// <summary>
            /// Returning this makes every copy taken of the context post to the same queue.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;

            public void RunPosted()
            {
                // Actions posted while the queue is being drained run in the same call.
                while (_posted.TryDequeue(out Action action))
                    action();
            }
        }

        [Fact]
        public void Start_FillsTheListsFromTheBenchAndSearchesTheFirstI2CModule()
        {
            // Building the form opened exactly one dialog and selected an ADQ-42 with two channels
            // among three cards.
            Assert.Equal(new[] { "frmAdq63Popup: ADQ - 63 / ADQ - 153 buffer and pullup settings" }, _dialogs);
            Assert.Equal(2, Get<ComboBox>("cmbI2CModule").Items.Count);
            Assert.Single(Get<ComboBox>("cmbCurrentAIModules").Items);
            Assert.Equal(2, Get<ComboBox>("cmbVoltageAIModules").Items.Count);
            Assert.Equal(5, Get<ComboBox>("cmbCalibrationId").Items.Count);
            Assert.Equal(3, Get<ComboBox>("cmbADQ4X").Items.Count);
            Assert.Equal(2, Get<ComboBox>("cmbChannels").Items.Count);
            Assert.Equal("ADQ-42", Card.FactorySignature.StringProductFamily);
            Assert.NotNull(Get<PictureBox>("pictureBox1").Image);

            // "..." searches the module again without the cards piling up.
            Call("btnRefreshADQ4XCombo_Click", null, EventArgs.Empty);
            // A second search leaves three cards, not six, and shows the popup once more.
            Assert.Equal(3, ADQ_Factory.Factory.ADQ_4Xes.Count);
            Assert.Equal(2, _dialogs.Count);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("wrong password")]
        public void Login_CancelOrWrongPasswordKeepsFactoryDataWriteProtected(string answer)
        {
            // null cancels the login dialog; "wrong password" confirms it with a wrong password.
            _loginAnswer = answer;
            Call("KeyEvent", _form, new KeyEventArgs(Keys.F12));

            Assert.Contains(_dialogs, d => d.StartsWith("frmLogin"));
            Assert.False(Get<bool>("_FactoryAdjustmentAccess"));
            // Write access depends on the selected calibration set: with index 0 writing and
            // adjusting stay off, with index 1 writing is on, and controlRunningPartGUI recomputes
            // this.
            Get<ComboBox>("cmbCalibrationId").SelectedIndex = 0;
            Call("controlRunningPartGUI", true);
            Assert.False(Get<Button>("btnWriteToEEPROM").Enabled);
            Assert.False(Get<Button>("btnAdjust").Enabled);
            Get<ComboBox>("cmbCalibrationId").SelectedIndex = 1;
            Call("controlRunningPartGUI", true);
            Assert.True(Get<Button>("btnWriteToEEPROM").Enabled);
        }

        [Fact]
        public void StartButton_CreatesTheCalibratorForEachInstrumentModeAndDiscardsIt()
        {
            ComboBox currentMode = Get<ComboBox>("cmbUseInstrCurrent");
            for (int mode = 0; mode < currentMode.Items.Count; mode++)
            {
                currentMode.SelectedIndex = mode;
                // The first click builds the calibrator and relabels the button "configure"; the
                // second discards it, so every mode starts from the selection again.
                Call("btnStart_Click", null, EventArgs.Empty);
                Assert.NotNull(Get<Calibrator>("_calibrator"));
                Assert.Equal("configure", Get<Button>("btnStart").Text);

                Call("btnStart_Click", null, EventArgs.Empty);
                Assert.Null(Get<Calibrator>("_calibrator"));
            }
            // No mode opened a dialog beyond the popup from startup.
            Assert.Single(_dialogs);
        }

        [Fact]
        public void StartButton_StaysInTheSelectionWhenTheCalibratorCannotBeCreated()
        {
            Get<ComboBox>("cmbUseInstrCurrent").SelectedIndex = 0;
            // With the multimeter mode chosen but no multimeter selected, the calibrator cannot be
            // built.
            Get<ComboBox>("cmbCurrentMultimeters").SelectedIndex = -1;

            Call("btnStart_Click", null, EventArgs.Empty);

            Assert.Null(Get<Calibrator>("_calibrator"));
            Assert.True(Get<GroupBox>("gbSelect").Enabled);
            Assert.False(Get<GroupBox>("gbAdjustment").Enabled);
        }

        [Fact]
        public void AdjustAll_CalibratesOneChannelAfterTheOtherAndStoresEachChannelsFactors()
        {
            Get<ComboBox>("cmbUseInstrCurrent").SelectedIndex = 0;
            Get<ComboBox>("cmbUseInstrVoltage").SelectedIndex = 0;
            // Set index 1 is one that can be written without factory access.
            Get<ComboBox>("cmbCalibrationId").SelectedIndex = 1;
            Call("btnStart_Click", null, EventArgs.Empty);

            // The controls come back when the last channel is done. The runs' continuations
            // go to this thread's queue, which the wait runs beside the message loop, as the
            // program's own loop would run them on its thread.
            SynchronizationContext previous = SynchronizationContext.Current;
            var queue = new QueueSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(queue);
            try
            {
                Call("btnAdjustAll_Click", null, EventArgs.Empty);
                Stopwatch watch = Stopwatch.StartNew();
                // Each pass pumps window messages for the form and the dialog timer, runs the
                // posted continuations, then sleeps; after a minute the test fails.
                while (!Get<GroupBox>("gbAdjustment").Enabled)
                {
                    Assert.True(watch.Elapsed < TimeSpan.FromMinutes(1));
                    Application.DoEvents();
                    queue.RunPosted();
                    Thread.Sleep(10);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            // SelectedValue holds the CalibrationId of the chosen set.
            Card.GetCalibrationData(out ADQ_4.CalibrationData[] data, (GlobalEnums.CalibrationId)Get<ComboBox>("cmbCalibrationId").SelectedValue);
            Assert.All(data, d => Assert.Equal(1 / (1 + SimAdq4XCard.DacGainError), d.corrFactorDACSlope, 6));
            Assert.All(data, d => Assert.Equal(1 / (1 + SimAdq4XCard.InaGainError), d.corrFactorINASlope, 6));
            // The reset clears the factors written by this run.
            Call("btnResetEEPROM_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void Eeprom_ResetLoadAndDefaultValuesActOnTheCardsSets()
        {
            // Two entries, one for each channel of the selected card; the fields not set keep
            // their default 0.
            ADQ_4.CalibrationData[] data = Enumerable.Repeat(new ADQ_4.CalibrationData { corrFactorDACSlope = 0.9, corrFactorINAIntercept = 1.5 }, 2).ToArray();
            Card.SetCalibrationData(data, GlobalEnums.CalibrationId.FactoryData);
            Card.SetCalibrationData(data, GlobalEnums.CalibrationId.UserCalibrationLo);

            Get<ComboBox>("cmbCalibrationId").SelectedIndex = 0;
            Call("btnReadFromEEPROM_Click", null, EventArgs.Empty);
            Assert.Equal("0.9000", Get<TextBox>("tbDACSlopeCorrection").Text);
            // The slope is shown with four decimals, the intercept with four decimals and "mA".
            Assert.Equal("1.5000 mA", Get<TextBox>("tbInaCurrentInterceptCorrection").Text);

            // Without factory access the reset leaves FactoryData as it is.
            Call("btnResetEEPROM_Click", null, EventArgs.Empty);
            Card.GetCalibrationData(out ADQ_4.CalibrationData[] factory, GlobalEnums.CalibrationId.FactoryData);
            Card.GetCalibrationData(out ADQ_4.CalibrationData[] user, GlobalEnums.CalibrationId.UserCalibrationLo);
            Assert.Equal(0.9, factory[1].corrFactorDACSlope);
            Assert.Equal(1.0, user[1].corrFactorDACSlope);
            // The user set now holds neutral factors: slope 1 and intercept 0.
            Assert.Equal(0.0, user[1].corrFactorINAIntercept);

            // Load default values shows neutral factors without writing them.
            Call("btnResetCalibration_Click", null, EventArgs.Empty);
            Assert.Equal("1.0000", Get<TextBox>("tbDACSlopeCorrection").Text);
            Card.GetCalibrationData(out factory, GlobalEnums.CalibrationId.FactoryData);
            Assert.Equal(0.9, factory[0].corrFactorDACSlope);
            // Writing the neutral user set back into FactoryData undoes this test's 0.9.
            Card.SetCalibrationData(user, GlobalEnums.CalibrationId.FactoryData);
        }
    }
}
