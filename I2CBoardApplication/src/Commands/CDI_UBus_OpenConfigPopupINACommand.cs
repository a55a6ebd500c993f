/*
 * Opens a modal window to view and change the INA226 configuration of one UBus chip on the CDI
 * board. Execute builds a new configuration model and a view model that pairs it with a set
 * command and a get command. It then shows a PopUpWindow holding the configuration view. Both
 * commands share that model and the same DUT and number, so what one reads the other can write
 * back. Errors in building or showing the window are logged to the main model.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using ALLDAQ_DLL.WPF_Components.Views;
using I2CBoardApplication.Models;
using System;
using System.Windows;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    public class CDI_UBus_OpenConfigPopupINACommand : Command
    {
        #region Members

        // main model
        readonly MainModel mainModel;

        // cdi board
        readonly ADQ_CDI_BB aDQ_CDI_BB;

        // dut number
        readonly uint dut;

        // ubus number
        readonly uint num;

        #endregion

        #region Constructor

        /// <summary>
        /// Dut and Num are copied from the UBus/UDiff model once, here; later changes to that model
        /// do not reach popups opened afterwards.
        /// </summary>
        public CDI_UBus_OpenConfigPopupINACommand(MainModel mainModel, CDI_UBusUDiffModel cDI_UBusUDiffModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            // main model
            this.mainModel = mainModel;

            // cdi board
            this.aDQ_CDI_BB = aDQ_CDI_BB;

            // UBus dut number
            dut = cDI_UBusUDiffModel.Dut;

            // UBus num number
            num = cDI_UBusUDiffModel.Num;
        }

        #endregion

        #region IsExecutable

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }

        #endregion

        #region Execute

        /// <summary>
        /// A fresh configuration model is built on every call, so no selection survives from one
        /// popup to the next; ShowDialog blocks this call until the window closes.
        /// </summary>
        public override void Execute(object parameter)
        {
            try
            {
                // create ina 226 configuration model
                INA226ConfigurationModel iNA226ConfigurationModel = new INA226ConfigurationModel("Ubus conversion time", "Udiff conversion time");

                // create ina 226 configuration view model
                INA226ConfigurationViewModel iNA226ConfigurationViewModel = new INA226ConfigurationViewModel(iNA226ConfigurationModel,

                    // Set Configuration Command
                    new CDI_UBus_SetConfigINACommand(mainModel, aDQ_CDI_BB, dut, num, iNA226ConfigurationModel),

                    // Get Configuration Command
                    new CDI_UBus_GetConfigINACommand(mainModel, aDQ_CDI_BB, dut, num, iNA226ConfigurationModel));

                // create pop up window
                Window popUpWindow = new PopUpWindow();

                // set pop up window title
                popUpWindow.Title = "INA Configuration";

                // set pop up window contents
                popUpWindow.Content = new INA226ConfigurationView()
                {
                    DataContext = iNA226ConfigurationViewModel
                };

                // show pop up window
                popUpWindow.ShowDialog();

            }
            catch (Exception exc)
            {
                // A failure is logged and not rethrown; the command stays enabled as long as the
                // state is NORMAL.
                mainModel.AddInfo(ExceptionToString.Message(exc));
            }
        }

        #endregion
    }
}
