/*
 * Shows a continuous module's hardware trigger capabilities as three rows. The start and stop
 * sources appear in hex, and support for a channel list per trigger appears as yes/no text.
 */
using WelmeNo.Models;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels.TreeView
{
    public class HardwareTriggerInfoTvItemViewModel : TreeViewItemViewModel
    {
        private ContinuousModule _continuousModule;

        public HardwareTriggerInfoTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, ContinuousModule continuousModule)
            : base(parentViewModel, tvItem)
        {
            // This must be set before LoadChildTreeViewItems runs, because all three rows read
            // from it.
            _continuousModule = continuousModule;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            // The trigger sources are shown as raw values in hex, not as decoded names.
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("HwTriggerStart.png", "Trigger start source", _continuousModule.TriggerStartSource.FormatUintToHex())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("HwTriggerStop.png", "Trigger stop source", _continuousModule.TriggerStopSource.FormatUintToHex())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("HwTriggerChannelList.png", "Supports channel list per trigger", _continuousModule.SupportsChannelListPerTrigger.GetYesNoText())));
        }
    }
}
