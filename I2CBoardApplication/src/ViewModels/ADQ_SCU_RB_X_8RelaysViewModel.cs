using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System.Linq;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for a group that has only 8 relays: the first 8 of the group (C0 or C1).
    /// </summary>
    public class ADQ_SCU_RB_X_8RelaysViewModel
    {
        public ADQ_SCU_RB_X_8RelayModel ADQ_SCU_RB_X_8RelayModel { get; }

        public ADQ_SCU_RB_X_8RelaysViewModel(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_31_RB_X.RelayRB group)
        {
            ADQ_31_RB_X.RelayRB[] relays = Enumerable.Range(0, 32).Select(bit => (ADQ_31_RB_X.RelayRB)(1u << bit)).Where(relay => group.HasFlag(relay)).Take(8).ToArray();
            ADQ_SCU_RB_X_8RelayModel = new ADQ_SCU_RB_X_8RelayModel(mainModel, aDQ_31_RB_X, relays);
        }
    }
}
