using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.MCP960X;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Toggles thermocouple streaming for the unit in TCUnit, reading temperatures and alert flags
    /// every 2 s.
    /// </summary>
    class CDI_Temp_StreamCommand : Command
    {
        #region Members

        // main model
        readonly MainModel mainModel;

        // cdi board
        readonly ADQ_CDI_BB aDQ_CDI_BB;

        // cdi MCP960X model
        readonly MCP960XModel mCP960XModel;

        /// <summary>
        /// Serialises the read and update so two overlapping measurements cannot interleave their
        /// model writes.
        /// </summary>
        object guard = new object();

        Stopwatch sw = new Stopwatch();     // stopwatch

        // number of the latest run; a loop of an earlier run ends at its next check
        int run;

        #endregion

        #region Constructor

        public CDI_Temp_StreamCommand(MainModel mainModel, MCP960XModel mCP960XModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            // main model
            this.mainModel = mainModel;

            // cdi board
            this.aDQ_CDI_BB = aDQ_CDI_BB;

            // cdi MCP960X model
            this.mCP960XModel = mCP960XModel;
        }
        #endregion

        #region IsExecutable
        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }
        #endregion

        #region Measure
        async Task<int> measure()
        {
            //time measuring
            sw.Reset();
            // The stopwatch times one measurement; its result is not read in this class.
            sw.Start();

            // task in process
            lock (guard)
            {
                // read all Temp and alerts info
                aDQ_CDI_BB.GetTempAndAlertValues(mCP960XModel.TCUnit, out short digitalTempHot, out short digitalTempCold, out bool oc, out bool sc,
                                        out bool a11, out bool a21, out bool a22, out bool a12, out bool a13, out bool a14, out bool a23, out bool a24);

                // convert digital values into analog
                mCP960XModel.MCP960X.ConvertDigitalToAnalog(digitalTempHot, out double analogTempHot, MCP960X.TemperatureType.THOT);
                mCP960XModel.TempHot = analogTempHot.ToString();

                mCP960XModel.MCP960X.ConvertDigitalToAnalog(digitalTempCold, out double analogTempCold, MCP960X.TemperatureType.TCOLD);
                mCP960XModel.TempCold = analogTempCold.ToString();

                // Set color relative to alert values
                mCP960XModel.MCP960XAlert_1_ViewModel.MCP960XAlertModel.BackColor = !a13 ? "White" : a11 ? "White" : "Red";
                mCP960XModel.MCP960XAlert_2_ViewModel.MCP960XAlertModel.BackColor = !a14 ? "White" : a21 ? "White" : "Red";
                mCP960XModel.MCP960XAlert_3_ViewModel.MCP960XAlertModel.BackColor = !a23 ? "White" : a22 ? "White" : "Red";
                mCP960XModel.MCP960XAlert_4_ViewModel.MCP960XAlertModel.BackColor = !a24 ? "White" : a12 ? "White" : "Red";

                // Set color for open and short circuit
                mCP960XModel.OpenCircuit = oc;
                mCP960XModel.ShortCircuit = sc;

            }

            sw.Stop();

            // task is not in process
            return 1;
        }
        #endregion

        #region Execute

        /// <summary>
        /// Same run/stop toggle as the power stream. The first pass always measures, and stopping
        /// takes effect after the current 2 s delay.
        /// </summary>
        public override async void Execute(object parameter)
        {
            if (mCP960XModel.StringButtonContent.Equals("run")) // If button content is "run"
            {
                // Set button content to "stop"
                mCP960XModel.StringButtonContent = "stop";
                int thisRun = ++run;

                // until stop EV, do stream
                do
                {
                    // measure temperature
                    try
                    {
                        await measure();
                    }
                    catch (Exception ex)
                    {
                        mainModel.AddInfo(ExceptionToString.Message(ex));
                    }

                    await Task.Delay(2000);
                }
                while (mCP960XModel.StringButtonContent.Equals("stop") && thisRun == run);
            }
            else if (mCP960XModel.StringButtonContent.Equals("stop")) // If button content is "stop"
            {
                // Set button content to "run"
                mCP960XModel.StringButtonContent = "run";
            }
        }
        #endregion
    }
}
