/*
 * Builds the state and commands for one ADQ-61 board: a port model that wraps the card, a factory
 * signature model, and five commands that share the main model. The read and write commands act on
 * the port model, while both signature commands get the card itself. The read-signature command
 * fills the same signature model this view model exposes. The first reads run at the end of the
 * constructor, after every command exists.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants.Structures;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Linq;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ-61 board tab; it reads both ports and the factory signature once when
    /// created.
    /// </summary>
    public class ADQ_61_ViewModel
    {
        /// <summary>
        /// Created once in the constructor; the three port commands share this one instance.
        /// </summary>
        public ADQ_61_Model ADQ_61_Model { get; private set; }

        public FactorySignatureViewModel FactorySignatureViewModel { get; }

        #region COMMANDS
        public ICommand ADQ_61_ReadDICommand { get; }
        public ICommand ADQ_61_ReadDOCommand { get; }
        public ICommand ADQ_61_WriteDOCommand { get; }
        public ICommand ADQ_61_OpenSignatureCommand { get; }
        public ICommand ADQ_61_ReadFactorySignatureCommand { get; }
        #endregion

        public ADQ_61_ViewModel(MainModel mainModel, ADQ_61 aDQ_61)
        {
            ADQ_61_Model = new ADQ_61_Model(aDQ_61);

            // The signature model starts with no board information items. The read-signature
            // command below gets this same instance, so what it reads shows through
            // FactorySignatureViewModel.
            var factorySignatureModel = new FactorySignatureModel(Enumerable.Empty<ItemHeader>()) { HeaderContent = "ADQ-61" };
            FactorySignatureViewModel = new FactorySignatureViewModel(factorySignatureModel);

            ADQ_61_ReadDICommand = new ADQ_61_ReadDICommand(mainModel, ADQ_61_Model);
            ADQ_61_ReadDOCommand = new ADQ_61_ReadDOCommand(mainModel, ADQ_61_Model);
            ADQ_61_WriteDOCommand = new ADQ_61_WriteDOCommand(mainModel, ADQ_61_Model);
            ADQ_61_OpenSignatureCommand = new ADQ_61_OpenSignatureCommand(mainModel, aDQ_61);
            ADQ_61_ReadFactorySignatureCommand = new ADQ_61_ReadFactorySignatureCommand(mainModel, aDQ_61, factorySignatureModel);

            // Each first read is skipped if its CanExecute returns false.
            if (ADQ_61_ReadDICommand.CanExecute(null))
                ADQ_61_ReadDICommand.Execute(null);
            if (ADQ_61_ReadDOCommand.CanExecute(null))
                ADQ_61_ReadDOCommand.Execute(null);
            if (ADQ_61_ReadFactorySignatureCommand.CanExecute(null))
                ADQ_61_ReadFactorySignatureCommand.Execute(null);
        }
    }
}
