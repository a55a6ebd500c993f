/*
 * Wraps one GALLETEC_LB_UCM card: five module view models, indices 0 to 4, are created at
 * construction and kept both as properties and in a list. Assigning URef writes the value to the
 * card, then runs each module's GetID command that CanExecute allows, before announcing the
 * change. Two read-only strings list the board information headers of the card's X_A and X_B
 * parts, one per line.
 */
using CYNOTEC_DLL.Cards;
using CYNOTEC_DLL.WPF_Components.Models;
using I2CBoardApplication.ViewModels;
using System.Collections.Generic;

namespace I2CBoardApplication.Models {
    /// <summary>
    /// PROPERTIES_ACCESSOR
    /// -URef; reference voltage; set/get
    /// </summary>
    public class GALLETEC_LB_UCM_Model : NotifyPropertyChanged {
        private double uRef;
        public double URef {
            get { return uRef; }
            set {
                uRef = value;
                // The card holds the new value before any command runs, so commands that read the
                // card's URef see it.
                GALLETEC_LB_UCM.URef = value;
                foreach (GALLETEC_LB_UCM_ModuleViewModel galleTec_LB_UCM_ModuleViewModel in galleTec_LB_UCM_ModuleViewModels) {
                    // Modules whose command cannot execute are skipped without notice; the others
                    // run in list order, 0 to 4.
                    if (galleTec_LB_UCM_ModuleViewModel.GALLETEC_LB_UCM_GetIDCommand.CanExecute(null)) {
                        galleTec_LB_UCM_ModuleViewModel.GALLETEC_LB_UCM_GetIDCommand.Execute(null);
                    }
                }
                OnPropertyChanged(nameof(URef));
                
            }
        }

        public GALLETEC_LB_UCM_ModuleViewModel GALLETEC_LB_UCM_ModuleViewModel0 { get; }
        public GALLETEC_LB_UCM_ModuleViewModel GALLETEC_LB_UCM_ModuleViewModel1 { get; }
        public GALLETEC_LB_UCM_ModuleViewModel GALLETEC_LB_UCM_ModuleViewModel2 { get; }
        public GALLETEC_LB_UCM_ModuleViewModel GALLETEC_LB_UCM_ModuleViewModel3 { get; }
        public GALLETEC_LB_UCM_ModuleViewModel GALLETEC_LB_UCM_ModuleViewModel4 { get; }

        public GALLETEC_LB_UCM GALLETEC_LB_UCM { get; private set; }

        /// <summary>
        /// Filled in the constructor in index order and iterated by the URef setter, so a module
        /// not added here is not refreshed when URef changes.
        /// </summary>
        List<GALLETEC_LB_UCM_ModuleViewModel> galleTec_LB_UCM_ModuleViewModels = new List<GALLETEC_LB_UCM_ModuleViewModel>();
        public GALLETEC_LB_UCM_Model(MainModel mainModel, GALLETEC_LB_UCM galleTec_LB_UCM) {
            GALLETEC_LB_UCM = galleTec_LB_UCM;
            // Writes the field, not the property, so construction neither writes URef back to the
            // card nor runs any command.
            uRef = galleTec_LB_UCM.URef;
            GALLETEC_LB_UCM_ModuleViewModel0 = new GALLETEC_LB_UCM_ModuleViewModel(mainModel, galleTec_LB_UCM, 0);
            galleTec_LB_UCM_ModuleViewModels.Add(GALLETEC_LB_UCM_ModuleViewModel0);
            GALLETEC_LB_UCM_ModuleViewModel1 = new GALLETEC_LB_UCM_ModuleViewModel(mainModel, galleTec_LB_UCM, 1);
            galleTec_LB_UCM_ModuleViewModels.Add(GALLETEC_LB_UCM_ModuleViewModel1);
            GALLETEC_LB_UCM_ModuleViewModel2 = new GALLETEC_LB_UCM_ModuleViewModel(mainModel, galleTec_LB_UCM, 2);
            galleTec_LB_UCM_ModuleViewModels.Add(GALLETEC_LB_UCM_ModuleViewModel2);
            GALLETEC_LB_UCM_ModuleViewModel3 = new GALLETEC_LB_UCM_ModuleViewModel(mainModel, galleTec_LB_UCM, 3);
            galleTec_LB_UCM_ModuleViewModels.Add(GALLETEC_LB_UCM_ModuleViewModel3);
            GALLETEC_LB_UCM_ModuleViewModel4 = new GALLETEC_LB_UCM_ModuleViewModel(mainModel, galleTec_LB_UCM, 4);
            galleTec_LB_UCM_ModuleViewModels.Add(GALLETEC_LB_UCM_ModuleViewModel4);
        }

        public string GALLETEC_UCM_X_A_Info {
            get {
                string buffer = string.Empty;
                // Each header's ToString text is followed by a newline, so a non-empty result ends
                // with one. Empty board information yields an empty string.
                foreach (CYNOTEC_DLL.Cards.Constants.Structures.ItemHeader itemHeader in GALLETEC_LB_UCM.GALLETEC_UCM_X_A.BoardInformation) buffer += (itemHeader.ToString()) + System.Environment.NewLine;
                return buffer;
            }
        }
        public string GALLETEC_UCM_X_B_Info {
            get {
                string buffer = string.Empty;
                foreach (CYNOTEC_DLL.Cards.Constants.Structures.ItemHeader itemHeader in GALLETEC_LB_UCM.GALLETEC_UCM_X_B.BoardInformation) buffer += (itemHeader.ToString()) + System.Environment.NewLine;
                return buffer;
            }
        }
    }
}
