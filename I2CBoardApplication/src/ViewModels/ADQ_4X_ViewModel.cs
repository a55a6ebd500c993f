using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants.Structures;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Linq;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ_4X board tab; it reads the fan, the temperature and the factory
    /// signature once when created. The INA226 configurations sit in the channel models.
    /// </summary>
    public class ADQ_4X_ViewModel
    {
        public ADQ_4X_Model ADQ_4X_Model { get; private set; }

        public FactorySignatureViewModel FactorySignatureViewModel { get; }

        #region COMMANDS
        public ICommand ADQ_4X_GetFanCommand { get; }
        public ICommand ADQ_4X_GetTemperatureCommand { get; }
        public ICommand ADQ_4X_INAAlertCommand { get; }
        public ICommand ADQ_4X_OpenSignatureCommand { get; }
        public ICommand ADQ_4X_ReadFactorySignatureCommand { get; }
        #endregion

        public ADQ_4X_ViewModel(MainModel mainModel, ADQ_4X aDQ_4X)
        {
            ADQ_4X_Model = new ADQ_4X_Model(mainModel, aDQ_4X);

            // The read command fills this signature model; its header names the board version.
            var factorySignatureModel = new FactorySignatureModel(Enumerable.Empty<ItemHeader>()) { HeaderContent = EnumDescription.GetDescription(aDQ_4X.Version) };
            FactorySignatureViewModel = new FactorySignatureViewModel(factorySignatureModel);

            ADQ_4X_GetFanCommand = new ADQ_4X_GetFanCommand(mainModel, aDQ_4X, ADQ_4X_Model);
            ADQ_4X_GetTemperatureCommand = new ADQ_4X_GetTemperatureCommand(mainModel, aDQ_4X, ADQ_4X_Model);
            ADQ_4X_INAAlertCommand = new ADQ_4X_INAAlertCommand(mainModel, aDQ_4X, ADQ_4X_Model);
            ADQ_4X_OpenSignatureCommand = new ADQ_4X_OpenSignatureCommand(mainModel, aDQ_4X);
            ADQ_4X_ReadFactorySignatureCommand = new ADQ_4X_ReadFactorySignatureCommand(mainModel, aDQ_4X, factorySignatureModel);

            // Each first read is skipped if its CanExecute returns false.
            if (ADQ_4X_GetFanCommand.CanExecute(null))
                ADQ_4X_GetFanCommand.Execute(null);
            if (ADQ_4X_GetTemperatureCommand.CanExecute(null))
                ADQ_4X_GetTemperatureCommand.Execute(null);
            if (ADQ_4X_ReadFactorySignatureCommand.CanExecute(null))
                ADQ_4X_ReadFactorySignatureCommand.Execute(null);
        }
    }
}
