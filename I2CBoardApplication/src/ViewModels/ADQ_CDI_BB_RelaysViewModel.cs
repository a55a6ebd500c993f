/*
 * Backs the relay screen of an ADQ_CDI_BB card. A relays model is bound to a set command, and a
 * get-all command runs once during construction to load it.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_CDI_BB_RelaysViewModel
    {
        public ADQ_CDI_BB_RelaysViewModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB_RelaysModel = new ADQ_CDI_BB_RelaysModel();

            ADQ_CDI_BB_SetRelaysCommand = new ADQ_CDI_BB_SetRelaysCommand(mainModel, aDQ_CDI_BB, ADQ_CDI_BB_RelaysModel);

            var getAllRelaysCommand = new ADQ_CDI_BB_GetAllRelaysCommand(mainModel, aDQ_CDI_BB, ADQ_CDI_BB_RelaysModel);
            // The get-all command is a local and is not kept, so it runs only here. If CanExecute
            // is false, the model keeps whatever state its constructor gave it.
            if (getAllRelaysCommand.CanExecute(null))
                getAllRelaysCommand.Execute(null);
        }

        #region INSTANCES
        public ADQ_CDI_BB_RelaysModel ADQ_CDI_BB_RelaysModel { get; private set; }
        #endregion

        #region COMMANDS
        public ICommand ADQ_CDI_BB_SetRelaysCommand { get; }
        #endregion
    }
}
