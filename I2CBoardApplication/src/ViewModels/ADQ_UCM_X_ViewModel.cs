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
    /// View model for an ADQ_UCM_X board tab; the reset command gets this instance so it can call
    /// Synchronize afterwards. It reads the ports and the factory signature once when created.
    /// </summary>
    public class ADQ_UCM_X_ViewModel
    {
        public ADQ_UCM_X_Model ADQ_UCM_X_Model { get; private set; }

        public FactorySignatureViewModel FactorySignatureViewModel { get; }

        #region COMMANDS
        public ICommand ADQ_UCM_X_GetPortsCommand { get; }
        public ICommand ADQ_UCM_X_SetOutStructureConfigCommand { get; }
        public ICommand ADQ_UCM_X_ResetCommand { get; }
        public ICommand ADQ_UCM_X_OpenSignatureCommand { get; }
        public ICommand ADQ_UCM_X_ReadFactorySignatureCommand { get; }
        #endregion

        public ADQ_UCM_X_ViewModel(MainModel mainModel, ADQ_UCM_X aDQ_UCM_X)
        {
            // The model holds the five ports with their set commands.
            ADQ_UCM_X_Model = new ADQ_UCM_X_Model(mainModel, aDQ_UCM_X);

            var factorySignatureModel = new FactorySignatureModel(Enumerable.Empty<ItemHeader>()) { HeaderContent = EnumDescription.GetDescription(aDQ_UCM_X.Version) };
            FactorySignatureViewModel = new FactorySignatureViewModel(factorySignatureModel);

            ADQ_UCM_X_GetPortsCommand = new ADQ_UCM_X_GetPortsCommand(mainModel, ADQ_UCM_X_Model);
            ADQ_UCM_X_SetOutStructureConfigCommand = new ADQ_UCM_X_SetOutStructureConfigCommand(mainModel, ADQ_UCM_X_Model);
            ADQ_UCM_X_ResetCommand = new ADQ_UCM_X_ResetCommand(mainModel, aDQ_UCM_X, this);
            ADQ_UCM_X_OpenSignatureCommand = new ADQ_UCM_X_OpenSignatureCommand(mainModel, aDQ_UCM_X);
            ADQ_UCM_X_ReadFactorySignatureCommand = new ADQ_UCM_X_ReadFactorySignatureCommand(mainModel, aDQ_UCM_X, factorySignatureModel);

            Synchronize();
            if (ADQ_UCM_X_ReadFactorySignatureCommand.CanExecute(null))
                ADQ_UCM_X_ReadFactorySignatureCommand.Execute(null);
        }

        /// <summary>
        /// Reads all five ports; skipped if CanExecute returns false, and the ports keep their
        /// earlier values.
        /// </summary>
        public void Synchronize()
        {
            if (ADQ_UCM_X_GetPortsCommand.CanExecute(null))
                ADQ_UCM_X_GetPortsCommand.Execute(null);
        }
    }
}
