/*
 * Backs the CDI board temperature view with a model passed in by the caller and a stream command
 * over that model.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class CDI_BoardTempViewModel : NotifyPropertyChanged
    {
        public CDI_BoardTempModel CDI_BoardTempModel { get; private set; }
        public ICommand StreamTemperatureCommand { get; private set; }

        public CDI_BoardTempViewModel(MainModel mainModel, CDI_BoardTempModel cdi_boardTempModel)
        {
            CDI_BoardTempModel = cdi_boardTempModel;
            StreamTemperatureCommand = new CDI_BoardTempView_StreamTemperatureCommand(mainModel, CDI_BoardTempModel);
            // Starts the command as soon as the view model is built, without a CanExecute check.
            StreamTemperatureCommand.Execute(null);
        }
    }
}
