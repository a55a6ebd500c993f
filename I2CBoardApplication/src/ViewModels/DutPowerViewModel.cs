/*
 * Holds the DutPower model and the start and stop streaming commands. All three are supplied by
 * the caller rather than built here.
 */
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class DutPowerViewModel : NotifyPropertyChanged
    {
        public DutPowerModel DutPowerModel { get; private set; } //Instance of the model
        public ICommand StreamINACommand { get; private set; } //Instance of the stream command
        public ICommand StopStreamingINACommand { get; private set; } //Instance of the StopStreamingCommand

        /// <summary>
        /// Because the commands arrive ready-made, this class cannot check that they act on
        /// dutPowerModel; the caller decides which model they use.
        /// </summary>
        public DutPowerViewModel(MainModel mainModel, DutPowerModel dutPowerModel, CDI_Power_StreamCommand streamCommand,
                                 CDI_Power_StopStreamingCommand stopStreamingCommand)
        {
            DutPowerModel = dutPowerModel;
            StreamINACommand = streamCommand;
            StopStreamingINACommand = stopStreamingCommand;
        }
    }
}
