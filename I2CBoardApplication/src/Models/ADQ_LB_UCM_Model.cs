/*
 * Top-level model of the load-board card: it wraps the card object, keeps a reference voltage in
 * step with it and builds the module view models. The constructor creates four module view models
 * numbered 0 to 3, keeps them in a private list, and creates the extension module view model with
 * number 4. Setting URef writes the value to the card and then runs each listed module's ID
 * command. The two Info properties read board information from the card's two sub-boards on every
 * get.
 */
using I2CBoardApplication.Commands;
using I2CBoardApplication.ViewModels;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Cards.Constants.Structures;
using ALLDAQ_DLL.WPF_Components.Models;
using System;
using System.Collections.Generic;

namespace I2CBoardApplication.Models
{
    public class ADQ_LB_UCM_Model : NotifyPropertyChanged
    {
        private double uRef;
        public double URef
        {
            get { return uRef; }
            set 
            { 
                // The field and the card's URef are written before the ID commands run, so those
                // commands find the new value on the card. OnPropertyChanged comes last, after all
                // commands have returned.
                uRef = value;
                ADQ_LB_UCM.URef = value;

                foreach (var item in aDQ_LB_UCM_ModuleViewModels)
	            {
                    // A module's command runs only when CanExecute with a null parameter allows
                    // it; modules whose command refuses are skipped without error.
                    if (item.ADQ_LB_UCM_GetIDCommand.CanExecute(null))
	                {
                        item.ADQ_LB_UCM_GetIDCommand.Execute(null);
	                }
	            }

                OnPropertyChanged();
            }
        }

        #region ADQ_LB_UCM_ModuleViewModels

        List<ADQ_LB_UCM_ModuleViewModel> aDQ_LB_UCM_ModuleViewModels = new List<ADQ_LB_UCM_ModuleViewModel>();

        public ADQ_LB_UCM_ModuleViewModel ADQ_LB_UCM_ModuleViewModel0 { get; }
        public ADQ_LB_UCM_ModuleViewModel ADQ_LB_UCM_ModuleViewModel1 { get; }
        public ADQ_LB_UCM_ModuleViewModel ADQ_LB_UCM_ModuleViewModel2 { get; }
        public ADQ_LB_UCM_ModuleViewModel ADQ_LB_UCM_ModuleViewModel3 { get; }
        public ADQ_LB_UCM_ModuleViewModel ADQ_LB_UCM_ModuleViewModel4 { get; }
        #endregion

        #region ADQ_LB_EXT1_ModuleViewModel

        public ADQ_LB_EXT1_ModuleViewModel ADQ_LB_EXT1_ModuleViewModel { get; }
        #endregion

        public ADQ_LB_UCM ADQ_LB_UCM { get; private set; }

        public string ADQ_UCM_X_A_Info
        {
            get
            { 
                // Appends each board information entry followed by Environment.NewLine, so two
                // entries give two lines, each ending in a line break. An empty collection gives
                // an empty string.
                string info = string.Empty;

                foreach (var item in ADQ_LB_UCM.ADQ_UCM_X_A.BoardInformation)
                {
                    info += item + Environment.NewLine;
                }

                return info;
            }
        }

        public string ADQ_UCM_X_B_Info
        {
            get
            {
                string info = string.Empty;

                foreach (var item in ADQ_LB_UCM.ADQ_UCM_X_B.BoardInformation)
                {
                    info += item + Environment.NewLine;
                }

                return info;
            }
        }

        public ADQ_LB_UCM_Model(MainModel mainModel, ADQ_LB_UCM aDQ_LB_UCM)
        {
            ADQ_LB_UCM = aDQ_LB_UCM;
            // Copies the card's current value straight into the field, bypassing the URef setter,
            // so construction neither writes the card back nor runs any ID command.
            uRef = aDQ_LB_UCM.URef;

            #region ADQ_LB_UCM_ModuleViewModel
            ADQ_LB_UCM_ModuleViewModel0 = new ADQ_LB_UCM_ModuleViewModel(mainModel, aDQ_LB_UCM, 0);
            aDQ_LB_UCM_ModuleViewModels.Add(ADQ_LB_UCM_ModuleViewModel0);

            ADQ_LB_UCM_ModuleViewModel1 = new ADQ_LB_UCM_ModuleViewModel(mainModel, aDQ_LB_UCM, 1);
            aDQ_LB_UCM_ModuleViewModels.Add(ADQ_LB_UCM_ModuleViewModel1);

            ADQ_LB_UCM_ModuleViewModel2 = new ADQ_LB_UCM_ModuleViewModel(mainModel, aDQ_LB_UCM, 2);
            aDQ_LB_UCM_ModuleViewModels.Add(ADQ_LB_UCM_ModuleViewModel2);

            ADQ_LB_UCM_ModuleViewModel3 = new ADQ_LB_UCM_ModuleViewModel(mainModel, aDQ_LB_UCM, 3);
            aDQ_LB_UCM_ModuleViewModels.Add(ADQ_LB_UCM_ModuleViewModel3);
            #endregion

            #region ADQ_LB_EXT1_ModuleViewModel

            ADQ_LB_EXT1_ModuleViewModel = new ADQ_LB_EXT1_ModuleViewModel(mainModel, aDQ_LB_UCM, 4);
            #endregion
        }
    }
}
