/*
 * Lists a digital input module's filter times as child rows labelled "Filter 0", "Filter 1" and so
 * on. Each time is converted to seconds for display.
 */
using WelmeNo.Models;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels.TreeView
{
    public class DigitalFilterTvItemViewModel : TreeViewItemViewModel
    {
        private DiModule _diModule;

        public DigitalFilterTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, DiModule diModule)
            : base(parentViewModel, tvItem)
        {
            _diModule = diModule;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            var times = _diModule.FilterTimesList;    // in ticks (ps)
            for (int i = 0; i < times.Count; i++)
            {
                // Example: 1,000,000 ps / 1E12 = 1E-6 s, which is then formatted with the "s"
                // unit.
                var timeValue = (times[i] / 1E12).FormatDoubleValue("s");
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DigitalFilter.png", string.Format("Filter {0}", i), timeValue)));
            }
        }
    }
}
