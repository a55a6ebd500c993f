using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ-63/153 board: its tab, or the popup in which the search has its bus
    /// buffer and pull-ups set before scanning on. It reads the settings once when created.
    /// </summary>
    public class ADQ_63_ViewModel
    {
        public ADQ_63_Model ADQ_63_Model { get; private set; }

        public FactorySignatureViewModel FactorySignatureViewModel { get; }

        /// <summary>
        /// True for the popup shown during the search, false for the tab.
        /// </summary>
        public bool IsPopup { get; }

        #region COMMANDS
        public ICommand ADQ_63_GetSettingsCommand { get; }
        public ICommand ADQ_63_SetSettingsCommand { get; }
        #endregion

        public ADQ_63_ViewModel(MainModel mainModel, ADQ_63_153 aDQ_63_153, bool isPopup)
        {
            ADQ_63_Model = new ADQ_63_Model(aDQ_63_153);
            IsPopup = isPopup;
            FactorySignatureViewModel = new FactorySignatureViewModel(new FactorySignatureModel(aDQ_63_153.BoardInformation)
            {
                HeaderContent = aDQ_63_153.FactorySignature.StringProductFamily
            });

            ADQ_63_GetSettingsCommand = new ADQ_63_GetSettingsCommand(mainModel, ADQ_63_Model);
            ADQ_63_SetSettingsCommand = new ADQ_63_SetSettingsCommand(mainModel, ADQ_63_Model);

            // The search sets the state to Ready while the popup is open, so the popup reads too.
            if (ADQ_63_GetSettingsCommand.CanExecute(null))
                ADQ_63_GetSettingsCommand.Execute(null);
        }
    }
}
