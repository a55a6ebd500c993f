using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using System.Collections.Generic;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// The main window's data context: the main model, the bench's I2C modules to choose from for
    /// MainModel.SelectedModule, and the search and remove commands, which share one list of the
    /// factory signatures found.
    /// </summary>
    public class MainWindowViewModel
    {
        public MainWindowViewModel()
        {
            MainModel = new MainModel();
            FactorySignatures = new List<StructFactorySignature>();
            I2CModules = ADQ_Factory.Factory.I2CModules;
            SearchCommand = new SearchCommand(MainModel, FactorySignatures);
            RemoveI2CBoardsCommand = new RemoveI2CBoardsCommand(MainModel, FactorySignatures);
        }

        #region INSTANCES
        public MainModel MainModel { get; }
        public List<StructFactorySignature> FactorySignatures { get; }
        public List<I2CModule> I2CModules { get; }
        #endregion

        #region COMMANDS
        public ICommand SearchCommand { get; }
        public ICommand RemoveI2CBoardsCommand { get; }
        #endregion
    }
}
