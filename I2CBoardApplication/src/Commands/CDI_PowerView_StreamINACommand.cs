using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;
using System.Threading.Tasks;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Streams current and voltage of one DUT power channel every two seconds, scaling the shunt
    /// reading by the selected current range.
    /// </summary>
    public class CDI_PowerView_StreamINACommand : Command
    {
        private readonly MainModel mainModel;
        private readonly DutPowerModel dutPowerModel;
        // number of the latest run; a loop of an earlier run ends at its next check
        private int run;

        public CDI_PowerView_StreamINACommand(MainModel mainModel, DutPowerModel dutPowerModel)
        {
            this.mainModel = mainModel;
            this.dutPowerModel = dutPowerModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        /// <summary>
        /// EnterPath and LeavePath bracket only the register reads; the range check and the display
        /// updates run after the path has been left.
        /// </summary>
        async Task<int> measure()
        {
            this.dutPowerModel.EnterPath();
            short uDiff = 0;
            double currentValue = 0.0;
            short uBus = 0;
            try
            {
                this.dutPowerModel.INA226.GetShuntVoltageRegister(ref uDiff);

                if (this.dutPowerModel.Range == DutPowerModel.CurrentRange._16A)
                {
                    // The 16 A range takes register counts times 2.5 µV over 10; for example 4000
                    // counts gives 1.0000 (A).
                    currentValue = uDiff * 0.0025 / 10;
                }
                else
                {
                    // Other ranges use the same scaling as the UBus view: 2000 counts gives 5 mV,
                    // shown as about 1002.0 (µA over 4.99 Ω), as the power stream shows it.
                    currentValue = uDiff * 0.0025 * 1000 / 4.99;
                }

                this.dutPowerModel.INA226.GetBusVoltageRegister(out uBus);
            }
            finally
            {
                this.dutPowerModel.LeavePath();
            }

            double voltageValue = uBus * 0.00125;
            // While on the low range, if HighRangeSet reports that the board switched the DUT to
            // the high range, the model is flagged Overflow and set to the 16 A range.
            if (this.dutPowerModel.Range == DutPowerModel.CurrentRange._8mA)
                if (this.dutPowerModel.HighRangeSet(this.dutPowerModel.Dut))
                {
                    this.dutPowerModel.Overflow = true;
                    this.dutPowerModel.setRange(DutPowerModel.CurrentRange._16A);
                    this.dutPowerModel.BoolRange = true;
                }

            this.dutPowerModel.CurrentValue = currentValue.ToString("0.0000");
            this.dutPowerModel.VoltageValue = voltageValue.ToString("0.0000");

            return 1;
        }

        public async override void Execute(object parameter)
        {
            // The StrButtonContent text drives the loop: "stop" keeps it polling, and a later
            // press sets it back to "run" so the loop ends after its current delay.
            if (this.dutPowerModel.StrButtonContent.Equals("run"))
            {
                this.dutPowerModel.StrButtonContent = "stop";
                int thisRun = ++this.run;

                do
                {
                    try
                    {
                        await this.measure();
                    }
                    catch (Exception ex)
                    {
                        this.mainModel.AddInfo(ExceptionToString.Message(ex));
                    }
                    await Task.Delay(2000);
                }
                while (this.dutPowerModel.StrButtonContent.Equals("stop") && thisRun == this.run);
            }
            else if (this.dutPowerModel.StrButtonContent.Equals("stop"))
            {
                this.dutPowerModel.VoltageValue = "";
                this.dutPowerModel.CurrentValue = "";
                this.dutPowerModel.StrButtonContent = "run";
            }
        }
    }
}
