/*
 * Streams the on-board temperature to the view until the model's Stream flag is cleared. Each pass
 * of the Execute loop calls measure, which reads the LM75A chip through the temperature model and
 * writes the value with one decimal into Temp. The loop then waits the model's idle time before it
 * checks Stream again.
 */
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;
using System.Threading.Tasks;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    public class CDI_BoardTempView_StreamTemperatureCommand : Command
    {
        #region Model

        // main model
        MainModel mainModel { get; set; }

        // CDI board temperature model
        CDI_BoardTempModel cDI_BoardTempModel { get; set; }

        #endregion

        #region Constructor

        public CDI_BoardTempView_StreamTemperatureCommand(MainModel mainModel, CDI_BoardTempModel cDI_BoardTempModel)
        {
            // main model
            this.mainModel = mainModel;

            // CDI board temperature model
            this.cDI_BoardTempModel = cDI_BoardTempModel;
        }
        #endregion

        #region IsExecutable
        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }
        #endregion

        #region Measure
        /// <summary>
        /// Brackets the read with EnterPath and LeavePath; the finally runs LeavePath even when the
        /// chip read throws, and the exception then reaches Execute. Nothing in it awaits, so it
        /// runs to completion before returning.
        /// </summary>
        async Task<int> measure()
        {
            // task in process
            cDI_BoardTempModel.EnterPath();
            try
            {
                // read on-board temperature
                cDI_BoardTempModel.ChipLM75A.GetTemperature(out double temperature);

                // set on board temperature to view
                cDI_BoardTempModel.Temp = temperature.ToString("0.0");
            }
            finally
            {
                // task is not in process
                cDI_BoardTempModel.LeavePath();
            }

            return 1;
        }
        #endregion

        #region Execute
        /// <summary>
        /// The do-while runs one pass even when Stream is already false, and Stream is read only
        /// after the delay, so clearing it stops the loop within one idle time.
        /// </summary>
        public async override void Execute(object parameter)
        {
            // until stop stream EV, do stream on-board temperature
            do
            {
                // measure on-board temperature
                try
                {
                    await measure();
                }
                catch (Exception ex)
                {
                    // A failed read is logged and the loop keeps going with the next pass.
                    mainModel.AddInfo(ExceptionToString.Message(ex));
                }

                await Task.Delay(cDI_BoardTempModel.MILLISECONDS_IDLE_TIME);
            }
            while (cDI_BoardTempModel.Stream);
        }
        #endregion
    }
}
