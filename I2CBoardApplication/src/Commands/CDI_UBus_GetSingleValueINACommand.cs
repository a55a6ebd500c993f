/*
 * Reads the bus voltage of one INA chip once and shows it in the UBus/UDiff model; failures are
 * logged to the main model instead of being thrown.
 */
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    public class CDI_UBus_GetSingleValueINACommand : Command
    {
        #region Members

        // main model
        readonly MainModel mainModel;

        // CDI Ubus Udiff model
        readonly CDI_UBusUDiffModel model;

        #endregion

        #region Constructor

        public CDI_UBus_GetSingleValueINACommand(MainModel mainModel, CDI_UBusUDiffModel model)
        {
            this.mainModel = mainModel;     // main model
            this.model = model;             // model
        }

        #endregion

        #region IsExecutable

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }

        #endregion

        #region Execute

        public async override void Execute(object parameter)
        {
            // EnterPath here is matched by LeavePath in the finally, so the model leaves that
            // state even when the read fails.
            model.EnterPath();
            try
            {
                model.UChip.GetBusVoltageRegister(out short value);

                // Each raw count is worth 0.00125 and the short is signed: a raw 4000 gives 5.0
                // and is shown as "5.0000", and a raw -8 gives "-0.0100".
                double dValue = value * 0.00125;

                model.UBusValue = dValue.ToString("0.0000");
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
            finally
            {
                model.LeavePath();
            }

        }

        #endregion
    }
}
