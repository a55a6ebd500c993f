using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for an ADQ_SCU_PB_50 board tab (the first revision): it shows the board's factory
    /// signature; nothing in the application drives this revision's relays.
    /// </summary>
    public class ADQ_SCU_PB_50_ViewModel
    {
        public FactorySignatureViewModel FactorySignatureViewModel { get; }

        public ADQ_SCU_PB_50_ViewModel(MainModel mainModel, ADQ_SCU_PB_50 aDQ_SCU_PB_50)
        {
            FactorySignatureViewModel = new FactorySignatureViewModel(new FactorySignatureModel(aDQ_SCU_PB_50.BoardInformation) { HeaderContent = "ADQ-SCU-PB-50" });
        }
    }
}
