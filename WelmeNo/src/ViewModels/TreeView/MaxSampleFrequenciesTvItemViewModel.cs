/*
 * Lists maximum sample frequencies as one row per list entry. The nth entry is labelled "n
 * channel" or "n channels", and its value is formatted in Hz.
 */
using System.Collections.Generic;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels.TreeView
{
    public class MaxSampleFrequenciesTvItemViewModel : TreeViewItemViewModel
    {
        List<double> _maxSampleFrequencies;

        public MaxSampleFrequenciesTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, List<double> maxSampleFrequencies)
            : base(parentViewModel, tvItem)
        {
            _maxSampleFrequencies = maxSampleFrequencies;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            // Only the first row uses the singular form. For example, [1e6, 5e5] gives "1 channel"
            // and then "2 channels".
            var channelText = "channel";
            var i = 1;
            foreach (var sampleFreq in _maxSampleFrequencies)
            {
                // Each frequency is formatted with the "Hz" unit, and the list order decides which
                // channel count it is paired with.
                var freqValue = sampleFreq.FormatDoubleValue("Hz");
                ChildTreeViewItems.Add(new TreeViewItemViewModel(
                    parentViewModel,
                    new TreeViewValueItem("MaxFrequency.png", string.Format("{0} {1}", i, channelText), freqValue)));

                channelText = "channels";
                i++;
            }
        }
    }
}
