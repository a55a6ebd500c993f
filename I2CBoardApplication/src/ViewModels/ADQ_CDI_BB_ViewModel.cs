/*
 * Builds one ADQ_CDI_BB_Model from the shared MainModel and card and exposes it read-only; there
 * are no commands here.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_CDI_BB_ViewModel
    {
        public ADQ_CDI_BB_ViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB_Model = new ADQ_CDI_BB_Model(mainModel, aDQ_CDI_BB);
        }

        #region INSTANCES
        public ADQ_CDI_BB_Model ADQ_CDI_BB_Model { get; }
        #endregion
    }
}
