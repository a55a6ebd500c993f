/*
 * Takes one voltage and current measurement from an ADQ_SCU_PB_50_Rev2 board for the relay
 * selected in the aux-relay model, then writes both results back into that model as text. The
 * command is enabled only while MainModel is in the Normal state, and a failed measurement is
 * logged to MainModel's info log.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_SCU_PB_50_Rev2_SingleReadCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_PB_50_Rev2 aDQ_SCU_PB_50_Rev2;
        private readonly ADQ_SCU_PB_50_Rev2_AuxRelayModel aDQ_SCU_PB_50_Rev2_AuxRelayModel;

        public ADQ_SCU_PB_50_Rev2_SingleReadCommand(MainModel mainModel, 
                                                    ADQ_SCU_PB_50_Rev2 aDQ_SCU_PB_50_Rev2, 
                                                    ADQ_SCU_PB_50_Rev2_AuxRelayModel aDQ_SCU_PB_50_Rev2_AuxRelayModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_PB_50_Rev2 = aDQ_SCU_PB_50_Rev2;
            this.aDQ_SCU_PB_50_Rev2_AuxRelayModel = aDQ_SCU_PB_50_Rev2_AuxRelayModel;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {   
                aDQ_SCU_PB_50_Rev2.GetMeasurement(aDQ_SCU_PB_50_Rev2_AuxRelayModel.Relay,out double voltage,out double current);
                // double.ToString() formats with the current culture, so 12.5 becomes "12.5" or
                // "12,5" depending on the machine's settings. Both strings are set only after
                // GetMeasurement succeeds.
                aDQ_SCU_PB_50_Rev2_AuxRelayModel.Voltage = voltage.ToString();
                aDQ_SCU_PB_50_Rev2_AuxRelayModel.Current = current.ToString();
            }
            catch (System.Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
