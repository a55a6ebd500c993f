using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Models;
using System.Linq;

namespace I2CBoardApplication.ViewModels
{
    /// <summary>
    /// View model for a group of 16 relays; the group value (C0 or C1) names the relays it holds, in
    /// ascending order.
    /// </summary>
    public class ADQ_SCU_RB_X_16RelaysViewModel
    {
        public ADQ_SCU_RB_X_16RelayModel ADQ_SCU_RB_X_16RelayModel { get; }

        public ADQ_SCU_RB_X_16RelaysViewModel(MainModel mainModel, ADQ_31_RB_X aDQ_31_RB_X, ADQ_31_RB_X.RelayRB group)
        {
            ADQ_31_RB_X.RelayRB[] relays = Enumerable.Range(0, 32).Select(bit => (ADQ_31_RB_X.RelayRB)(1u << bit)).Where(relay => group.HasFlag(relay)).ToArray();
            ADQ_SCU_RB_X_16RelayModel = new ADQ_SCU_RB_X_16RelayModel(mainModel, aDQ_31_RB_X, relays);
        }
    }
}
