using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for the twelve rail voltage readouts of the board, with one command that
    /// refreshes them all.
    /// </summary>
    public class ADQ_CDI_BB_UBusUDiffViewModel
    {
        public ADQ_CDI_BB_UBusUDiffViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB_UBusUDiffModel = new ADQ_CDI_BB_UBusUDiffModel(mainModel, aDQ_CDI_BB);
            RefreshAllINACommand = new ADQ_CDI_BB_RefreshAllINACommand(mainModel, ADQ_CDI_BB_UBusUDiffModel);
        }

        #region INSTANCES
        public ADQ_CDI_BB_UBusUDiffModel ADQ_CDI_BB_UBusUDiffModel { get; }
        #endregion

        #region COMMANDS
        public ICommand RefreshAllINACommand { get; }
        #endregion
    }
}
