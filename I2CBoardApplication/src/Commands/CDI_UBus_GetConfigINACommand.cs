using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.Models.Elements;
using System;
using static ALLDAQ_DLL.WPF_Components.Models.MainModel;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Reads the power monitor's averaging mode and both conversion times for one device and
    /// monitor number, then selects the matching entries in the configuration model.
    /// </summary>
    public class CDI_UBus_GetConfigINACommand : INA226GetConfigurationCommand
    {
        #region Members

        // main model
        readonly MainModel mainModel;

        // cdi board
        readonly ADQ_CDI_BB aDQ_CDI_BB;

        // UBus dut                             
        readonly uint dut;

        // UBus num
        readonly uint num;
        
        #endregion

        #region Constructor

        public CDI_UBus_GetConfigINACommand(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB, uint dut, uint num, INA226ConfigurationModel iNA226ConfigurationModel) : base(iNA226ConfigurationModel)
        { 
            // main model
            this.mainModel = mainModel;

            // cdi board
            this.aDQ_CDI_BB = aDQ_CDI_BB;

            // UBus dut
            this.dut = dut;

            // UBus num
            this.num = num;
        }

        #endregion

        #region IsExecutable

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == State.NORMAL;
        }

        #endregion

        #region Execute

        public override void Execute(object parameter)
        {
            // These are filled by the board call before any list is searched.
            INA226.AveragingMode averagingMode;
            INA226.ConversionTime shuntConversionTime, busConversionTime;

            // Any failure, either from the board read or from the selection, is reported to the
            // main model's info output instead of being thrown.
            try
            {
                // read averaging mode and both conversion time
                aDQ_CDI_BB.GetINAConfiguration(dut, num, out averagingMode, out shuntConversionTime, out busConversionTime);
                
                // take averaging mode element
                foreach (AveragingModeElement averagingModeElement in iNA226ConfigurationModel.AveragingModes)
                {
                    // if averaging mode is equal to model averaging mode
                    if (averagingModeElement.AveragingMode == averagingMode)
                    {
                        // select averaging mode element
                        iNA226ConfigurationModel.SelectedAveragingMode = averagingModeElement;
                        // The first matching element is selected. If no element matches, the
                        // previous selection stays unchanged.
                        break;
                    }
                }

                // take shunt conversion time element
                foreach (ConversionTimeElement shuntConversionTimeElement in iNA226ConfigurationModel.ShuntConversionTimes)
                {
                    // if conversion time is equal to model conversion time
                    if (shuntConversionTimeElement.ConversionTime == shuntConversionTime)
                    {
                        // select shunt conversion time element
                        iNA226ConfigurationModel.SelectedShuntConversionTime = shuntConversionTimeElement;
                        // As with averaging, a shunt time missing from the list leaves the old
                        // selection in place.
                        break;
                    }
                }

                // take bus conversion time element
                foreach (ConversionTimeElement busConversionTimeElement in iNA226ConfigurationModel.BusConversionTimes)
                {
                    // if conversion time is equal to model conversion time
                    if (busConversionTimeElement.ConversionTime == busConversionTime)
                    {
                        // select bus conversion time element
                        iNA226ConfigurationModel.SelectedBusConversionTime = busConversionTimeElement;
                        // The bus list is searched separately, so the shunt and bus times can
                        // select different entries.
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                mainModel.AddInfo(ExceptionToString.Message(exc));
            }
        }

        #endregion
    }
}
