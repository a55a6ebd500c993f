/*
 * Toggles periodic polling of the board's INA alert states. Each Execute either starts a
 * DispatcherTimer whose interval comes from the model's selected millisecond value or stops it.
 * While the timer runs, every tick reads the alerts from the card and pushes them into the model.
 * Stopping resets the model to eight NoAlert entries and the label to Disabled. StopTimer can also
 * be called directly and does nothing if the timer is already off.
 */
using System;
using System.Linq;
using System.Windows.Threading;

using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;


using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_4X_INAAlertCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_4X aDQ_4X;
        private readonly ADQ_4X_Model aDQ_4X_Model;

        private DispatcherTimer TimerInaAlert { get; set; } = new DispatcherTimer();

        /// <summary>
        /// Command for toggling the periodic ADQ_4X INA alert update
        /// </summary>
        public ADQ_4X_INAAlertCommand(MainModel mainModel, ADQ_4X aDQ_4X, ADQ_4X_Model aDQ_4X_Model)
        {
            this.mainModel = mainModel;
            this.aDQ_4X = aDQ_4X;
            this.aDQ_4X_Model = aDQ_4X_Model;

            // The handler is attached once here, and starting or stopping the timer reuses it, so
            // it is never subscribed twice.
            TimerInaAlert.Tick += Event_InaAlert;
        }

        public override bool CanExecute(object parameter) => mainModel.CurrentState == MainModel.State.Ready;

        public override void Execute(object parameter)
        {
            try
            {
                if (TimerInaAlert.IsEnabled)
                {
                    StopTimer();
                    mainModel.AddInfo("Disable alert update.");
                }
                else
                {
                    // The five-argument TimeSpan takes milliseconds last, so a selection of 500
                    // gives a tick every half second; a negative value makes the Interval setter
                    // throw, the catch reports it, and the timer stays off.
                    TimerInaAlert.Interval = new TimeSpan(0, 0, 0, 0, aDQ_4X_Model.SelectedInaAlertTimer);
                    TimerInaAlert.Start();
                    aDQ_4X_Model.InaAlertLabel = "Enabled";
                    mainModel.AddInfo("Enable alert update.");
                }
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ALLDAQ_DLL.Utilities.ExceptionToString.Message(ex));
            }
        }

        /// <summary>
        /// Stop Timer for Updating Ina Alerts.
        /// </summary>
        public void StopTimer()
        {
            if (TimerInaAlert.IsEnabled)
            {
                TimerInaAlert.Stop();
                aDQ_4X_Model.UpdateInaAlert(Enumerable.Repeat(ADQ_4X.Alert.NoAlert, 8).ToArray());
                aDQ_4X_Model.InaAlertLabel = "Disabled";
            }
        }

        /// <summary>
        /// Event for Updating Ina Alerts.
        /// </summary>
        public void Event_InaAlert(object sender, EventArgs e)
        {
            try
            {
                aDQ_4X.GetAlerts(out ADQ_4X.Alert[] alerts);
                aDQ_4X_Model.UpdateInaAlert(alerts);
            }
            catch (Exception ex)
            {
                // Errors are logged on each failing tick, and the timer keeps running.
                mainModel.AddInfo(ALLDAQ_DLL.Utilities.ExceptionToString.Message(ex));
            }
        }
    }
}
