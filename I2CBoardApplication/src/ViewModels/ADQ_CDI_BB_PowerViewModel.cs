/*
 * Exposes an ADQ_CDI_BB power model built once from the shared MainModel and card. The view binds
 * to it through the ADQ_CDI_BB_PowerModel property.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_CDI_BB_PowerViewModel : NotifyPropertyChanged
    {
        public ADQ_CDI_BB_PowerModel ADQ_CDI_BB_PowerModel { get; private set; }
        public ADQ_CDI_BB_PowerViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB_PowerModel = new ADQ_CDI_BB_PowerModel(mainModel, aDQ_CDI_BB);
        }
    }
}
