using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;
using System.Threading.Tasks;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Toggles power streaming for one device: on "run" it loops measuring every 2 s; on "stop" it
    /// clears the readings and ends the loop.
    /// </summary>
    public class CDI_Power_StreamCommand : Command
    {
        #region Members

        // main model
        readonly MainModel mainModel;
        // dut power model
        readonly DutPowerModel dutPowerModel;

        // cdi board
        readonly ADQ_CDI_BB aDQ_CDI_BB;

        // number of the latest run; a loop of an earlier run ends at its next check
        int run;

        #endregion

        #region Constructor
        public CDI_Power_StreamCommand(MainModel mainModel, 
                                       DutPowerModel dutPowerModel,
                                       ADQ_CDI_BB aDQ_CDI_BB)
        {
            // main model
            this.mainModel = mainModel;

            // cdi board
            this.aDQ_CDI_BB = aDQ_CDI_BB;

            // dut power model
            this.dutPowerModel = dutPowerModel;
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
            // read values for Current and Bus(Voltage)
            aDQ_CDI_BB.GetPowerValues(dutPowerModel.Dut, out short valueINA226Current16bitsUnsigned, out short valueINA226Voltage16bitsUnsigned);
                        
            double currentValue = 0;
            // calculate current value depending on range and set current value
            if (dutPowerModel.Range == DutPowerModel.CurrentRange._16A)
            {
                // 16 A range: raw times 2.5 mV over 10. For example, a raw value of 4000 gives
                // 4000 * 0.0025 / 10 = 1.0 A.
                currentValue = valueINA226Current16bitsUnsigned * 0.0025 / 10; //2.5mV/10/10Ohms
            }
            else
            {
                // Low range: raw times 2.5 mV times 1000 over 4.99. For example, a raw value of
                // 100 gives 100 * 2.5 / 4.99 ≈ 50.1.
                currentValue = valueINA226Current16bitsUnsigned * 0.0025 * 1000 / 4.99; //2.5mV/4.99/10kOhms
            }
            
            // calculate voltage value and set voltage value
            double voltageValue = valueINA226Voltage16bitsUnsigned * 0.00125;

            // check if currentValue is a high value and if so, auto range
            if (dutPowerModel.Range == DutPowerModel.CurrentRange._8mA && dutPowerModel.HighRangeSet(dutPowerModel.Dut))
            {
                // The low range overflowed and the board switched to the high range: the model is
                // marked as overflowed and set to 16 A as well.
                dutPowerModel.Overflow = true;
                dutPowerModel.setRange(DutPowerModel.CurrentRange._16A);
                dutPowerModel.BoolRange = true;
            }

            // show current value
            dutPowerModel.CurrentValue = currentValue.ToString("0.0000");

            // show voltage value
            dutPowerModel.VoltageValue = voltageValue.ToString("0.0000");

            return 1;
        }
        #endregion

        #region Execute
        public async override void Execute(object parameter)
        {
            // The button text doubles as the loop's run state. Any text other than "run" or "stop"
            // makes the command do nothing.
            if (dutPowerModel.StrButtonContent.Equals("run")) {   // If button content is "run"
                // Set button content to "stop"
                dutPowerModel.StrButtonContent = "stop";
                int thisRun = ++run;

                // until stop EV, do power measure
                do
                {
                    // measure power
                    try
                    {
                        await measure();
                    }
                    catch (Exception ex)
                    {
                        mainModel.AddInfo(ExceptionToString.Message(ex));
                    }

                    // The loop condition is checked after the delay, so stopping takes up to 2 s
                    // to take effect.
                    await Task.Delay(2000);
                }
                while (dutPowerModel.StrButtonContent.Equals("stop") && thisRun == run);
            }
            else if (dutPowerModel.StrButtonContent.Equals("stop")) // If button content is "stop"
            {
                dutPowerModel.VoltageValue = "";
                dutPowerModel.CurrentValue = "";

                // Set button content to "run"
                dutPowerModel.StrButtonContent = "run";
            }
        }
        #endregion
    }
}
