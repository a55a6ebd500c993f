/*
 * Builds a board model for the card, a factory signature view from the card's board information,
 * and a command that reads the relay states into that model. The read runs only after both exist
 * and only when CanExecute allows it; otherwise no relay state is read here.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ_SCU_PB_50_Rev2 board tab; it reads the relays once when created, so the
    /// relay models show the board's state.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2_ViewModel
    {
        public ADQ_SCU_PB_50_Rev2_Model ADQ_SCU_PB_50_Rev2_Model { get; private set; }

        public FactorySignatureViewModel FactorySignatureViewModel { get; }

        #region COMMANDS
        public ICommand ADQ_SCU_PB_50_Rev2_GetRelaysCommand { get; }
        #endregion

        public ADQ_SCU_PB_50_Rev2_ViewModel(MainModel mainModel, ADQ_SCU_PB_50_Rev2 aDQ_SCU_PB_50_Rev2)
        {
            ADQ_SCU_PB_50_Rev2_Model = new ADQ_SCU_PB_50_Rev2_Model(mainModel, aDQ_SCU_PB_50_Rev2);
            // Unlike the ADQ-61 view, the signature comes straight from the card's board
            // information, with no read command.
            FactorySignatureViewModel = new FactorySignatureViewModel(new FactorySignatureModel(aDQ_SCU_PB_50_Rev2.BoardInformation) { HeaderContent = "ADQ-SCU-PB-50 Rev2" });

            ADQ_SCU_PB_50_Rev2_GetRelaysCommand = new ADQ_SCU_PB_50_Rev2_GetRelaysCommand(mainModel, ADQ_SCU_PB_50_Rev2_Model);
            if (ADQ_SCU_PB_50_Rev2_GetRelaysCommand.CanExecute(null))
                ADQ_SCU_PB_50_Rev2_GetRelaysCommand.Execute(null);
        }
    }
}
