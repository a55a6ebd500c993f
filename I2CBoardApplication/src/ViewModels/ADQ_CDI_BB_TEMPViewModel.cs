/*
 * Exposes an ADQ_CDI_BB temperature model to the view, built once from the shared MainModel and
 * card, with no commands of its own.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_CDI_BB_TEMPViewModel
    {
        public ADQ_CDI_BB_TEMPModel ADQ_CDI_BB_TEMPModel { get; private set; }
        public ADQ_CDI_BB_TEMPViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB_TEMPModel = new ADQ_CDI_BB_TEMPModel(mainModel, aDQ_CDI_BB);
        }
    }
}
