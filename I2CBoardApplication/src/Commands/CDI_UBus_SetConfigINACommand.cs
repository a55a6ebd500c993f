/*
 * Sends the averaging mode and the shunt and bus conversion times selected in the INA226
 * configuration model to the ADQ_CDI_BB card through SetINAConfiguration, addressed by the dut and
 * num values fixed at construction. The command is enabled only while the main model is Ready. An
 * exception from the call is logged to the info list.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Commands
{
    public class CDI_UBus_SetConfigINACommand : INA226SetConfigurationCommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_CDI_BB aDQ_CDI_BB;
        /// <summary>
        /// dut and num are fixed per instance, so each dut and num pair needs its own command
        /// object.
        /// </summary>
        private readonly uint dut;
        private readonly uint num;

        public CDI_UBus_SetConfigINACommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, uint dut, uint num, INA226ConfigurationModel iNA226ConfigurationModel)
            : base(iNA226ConfigurationModel)
        {
            this.mainModel = mainModel;
            this.aDQ_CDI_BB = aDQ_CDI_BB;
            this.dut = dut;
            this.num = num;
        }

        public override bool CanExecute(object parameter)
        {
            return this.mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // The selections are read when Execute runs from the base class's
                // iNA226ConfigurationModel; nothing is read back from the card afterwards.
                this.aDQ_CDI_BB.SetINAConfiguration(dut, num, this.iNA226ConfigurationModel.SelectedAveragingMode.AveragingMode, this.iNA226ConfigurationModel.SelectedShuntConversionTime.ConversionTime, this.iNA226ConfigurationModel.SelectedBusConversionTime.ConversionTime);
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
