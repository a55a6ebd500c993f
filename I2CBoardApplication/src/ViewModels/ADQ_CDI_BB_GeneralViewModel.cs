/*
 * Wraps the ADQ_CDI_BB general model for a view. It adds no commands and only builds the model
 * from the shared MainModel and card.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_CDI_BB_GeneralViewModel
    {
        public ADQ_CDI_BB_GeneralModel ADQ_CDI_BB_GeneralModel { get; private set; }
        public ADQ_CDI_BB_GeneralViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB_GeneralModel = new ADQ_CDI_BB_GeneralModel(mainModel, aDQ_CDI_BB);
        }
    }
}
