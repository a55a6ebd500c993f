using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;
using System.Threading.Tasks;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Toggles a once-per-second stream of shunt and bus voltage readings for the UBus UDiff view;
    /// the button text, "run" or "stop", is the only stream state.
    /// </summary>
    public class CDI_UBus_StreamINACommand : Command
    {
        private readonly MainModel mainModel;
        private readonly CDI_UBusUDiffModel model;
        private object guard = new object();
        // number of the latest run; a loop of an earlier run ends at its next check
        private int run;

        public CDI_UBus_StreamINACommand(MainModel mainModel, CDI_UBusUDiffModel model)
        {
            this.mainModel = mainModel;
            this.model = model;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        async Task<int> measure()
        {
            // Keeps the register reads from overlapping on this command instance, so EnterPath and
            // LeavePath stay paired.
            lock (guard)
            {
                this.model.EnterPath();
                try
                {
                    short uDiff = 0;

                    this.model.UChip.GetShuntVoltageRegister(ref uDiff);

                    double uDiffValue = 0.0;
                    // Register count times 0.0025 gives millivolts (2.5 µV each), times 1000 over
                    // 4.99 gives the value shown in µA; for example 2000 counts gives 5 mV, which
                    // becomes about 1002.0, as the power stream shows its low range.
                    uDiffValue = uDiff * 0.0025 * 1000 / 4.99;

                    short uBus = 0;
                    this.model.UChip.GetBusVoltageRegister(out uBus);

                    // Bus register counts are scaled by 1.25 mV each, so 4000 counts reads 5.0000.
                    double uBusValue = uBus * 0.00125;

                    this.model.UDiffValue = uDiffValue.ToString("0.0000");
                    this.model.UBusValue = uBusValue.ToString("0.0000");
                }
                finally
                {
                    // Left also when a register read throws; the exception goes on to Execute.
                    this.model.LeavePath();
                }
            }

            return 1;
        }

        public async override void Execute(object parameter)
        {
            // A press while the text is "run" starts the loop; a press while it is "stop" only
            // flips the text back, and the running loop ends after its next delay.
            if (this.model.StrButtonContent.Equals("run"))
            {
                this.model.StrButtonContent = "stop";
                int thisRun = ++this.run;

                do
                {
                    // measure holds no await and runs to completion synchronously before the
                    // delay starts; a failed read is reported in the info log.
                    try
                    {
                        await this.measure();
                    }
                    catch (Exception ex)
                    {
                        this.mainModel.AddInfo(ExceptionToString.Message(ex));
                    }

                    await Task.Delay(1000);
                }
                while (model.StrButtonContent.Equals("stop") && thisRun == this.run);
            }
            else if (this.model.StrButtonContent.Equals("stop"))
            {
                // The readouts are cleared when the stream stops, so a stale value is not left on
                // screen.
                this.model.UDiffValue = "";
                this.model.UBusValue = "";

                this.model.StrButtonContent = "run";
            }
        }
    }
}
