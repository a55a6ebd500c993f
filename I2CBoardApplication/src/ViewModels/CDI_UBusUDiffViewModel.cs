/*
 * Backs the CDI_UBusUDiff view. The caller-supplied model is shared by a single-value read command
 * and a config-popup command, and one read runs at construction.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.ViewModels
{
    public class CDI_UBusUDiffViewModel : NotifyPropertyChanged
    {
        public CDI_UBusUDiffModel CDI_UBusUDiffModel { get; private set; }

        private MainModel mainModel;
        public CDI_UBus_GetSingleValueINACommand GetSingleValueINACommand { get; }

        public CDI_UBus_OpenConfigPopupINACommand OpenConfigPopupINACommand { get; }

        public CDI_UBusUDiffViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, CDI_UBusUDiffModel uModel)
        {
            this.mainModel = mainModel;
            CDI_UBusUDiffModel = uModel;
            GetSingleValueINACommand = new CDI_UBus_GetSingleValueINACommand(mainModel, uModel);
            // Only the popup command needs the ADQ_CDI_BB card; the single-value read gets just
            // the MainModel and the model.
            OpenConfigPopupINACommand = new CDI_UBus_OpenConfigPopupINACommand(mainModel, uModel, aDQ_CDI_BB);
            // Runs after both commands are assigned, so the model starts with one reading when
            // CanExecute allows it.
            if (GetSingleValueINACommand.CanExecute(null))
                GetSingleValueINACommand.Execute(null);
        }
    }
}
