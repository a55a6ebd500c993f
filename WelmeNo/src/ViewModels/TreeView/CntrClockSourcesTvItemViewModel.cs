/*
 * Lists a counter module's clock sources as child rows, one per entry. Each row's icon is chosen
 * from the entry's key, and the row is numbered by its position in the collection.
 */
using WelmeNo.Models;

namespace WelmeNo.ViewModels.TreeView
{
    public class CntrClockSourcesTvItemViewModel : TreeViewItemViewModel
    {
        private CntrModule _module;
        public CntrClockSourcesTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, CntrModule module)
            : base(parentViewModel, tvItem)
        {
            _module = module;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            // The row number is the position in the iteration, not the key. For example, three
            // entries give "Clock source 0" through "Clock source 2".
            int i = 0;

            foreach (var clockSourcePair in _module.ClockSourceItems)
            {
                var imageName = TreeViewCommon.GetClockSourceImageName(clockSourcePair.Key);
                ChildTreeViewItems.Add(new TreeViewItemViewModel(
                    parentViewModel,
                    new TreeViewValueItem(imageName, string.Format("Clock source {0}", i), clockSourcePair.Value)));

                i++;
            }
        }
    }
}
