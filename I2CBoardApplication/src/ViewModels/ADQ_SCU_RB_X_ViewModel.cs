using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ_31_RB_X relay board tab; the model holds the relay groups its version
    /// has, and the reset command gets this instance so it can call Synchronize afterwards.
    /// </summary>
    public class ADQ_SCU_RB_X_ViewModel
    {
        public ADQ_SCU_RB_X_Model ADQ_SCU_RB_X_Model { get; private set; }

        public FactorySignatureViewModel FactorySignatureViewModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_RB_X_GetRelaysCommand { get; }
        public ICommand ADQ_SCU_RB_X_ResetCommand { get; }
        #endregion

        public ADQ_SCU_RB_X_ViewModel(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X)
        {
            ADQ_SCU_RB_X_Model = new ADQ_SCU_RB_X_Model(mainModel, aDQ_31_RB_X);
            FactorySignatureViewModel = new FactorySignatureViewModel(new FactorySignatureModel(aDQ_31_RB_X.BoardInformation) { HeaderContent = EnumDescription.GetDescription(aDQ_31_RB_X.Version) });

            ADQ_SCU_RB_X_GetRelaysCommand = new ADQ_SCU_RB_X_GetRelaysCommand(mainModel, aDQ_31_RB_X, ADQ_SCU_RB_X_Model);
            ADQ_SCU_RB_X_ResetCommand = new ADQ_SCU_RB_X_ResetCommand(mainModel, aDQ_31_RB_X, this);
            Synchronize();
        }

        /// <summary>
        /// Reads the closed relays into every relay group; skipped if CanExecute returns false, and
        /// the relays keep their earlier modes.
        /// </summary>
        public void Synchronize()
        {
            if (ADQ_SCU_RB_X_GetRelaysCommand.CanExecute(null))
                ADQ_SCU_RB_X_GetRelaysCommand.Execute(null);
        }
    }
}
