using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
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

            this.dutPowerModel.INA226.GetShuntVoltageRegister(ref uDiff);

            double value_1 = 0.0;

            if (this.dutPowerModel.Range == DutPowerModel.CurrentRange._16A)
            {
                // The 16 A range takes register counts times 2.5 µV over 10; for example 4000
                // counts gives 0.0010.
                value_1 = uDiff * 0.0025 / 10;
            }
            else
            {
                // Other ranges use the same scaling as the UBus view: 2000 counts gives 5 mV,
                // shown as about 1.0020.
                value_1 = uDiff * 0.0025 * 1000 / 4.99;
            }

            short uBus = 0;
            this.dutPowerModel.INA226.GetBusVoltageRegister(out uBus);

            this.dutPowerModel.LeavePath();

            double value_2 = uBus * 0.00125;
            // While on the 16 A range, if HighRangeSet reports true for the DUT, the model is
            // flagged Overflow and the 16 A range is applied again.
            if (this.dutPowerModel.Range == DutPowerModel.CurrentRange._16A)
                if (this.dutPowerModel.HighRangeSet(this.dutPowerModel.Dut))
                {
                    this.dutPowerModel.Overflow = true;
                    this.dutPowerModel.setRange(DutPowerModel.CurrentRange._16A);
                    this.dutPowerModel.BoolRange = true;
                }

            this.dutPowerModel.CurrentValue = value_1.ToString("0.0000");
            this.dutPowerModel.VoltageValue = value_2.ToString("0.0000");

            return 1;
        }

        public async override void Execute(object parameter)
        {
            // The StrButtonContent text drives the loop: "stop" keeps it polling, and a later
            // press sets it back to "run" so the loop ends after its current delay.
            if (this.dutPowerModel.StrButtonContent.Equals("run"))
            {
                this.dutPowerModel.StrButtonContent = "stop";

                do
                {
                    this.measure();
                    await Task.Delay(2000);
                }
                while (this.dutPowerModel.StrButtonContent.Equals("stop"));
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
