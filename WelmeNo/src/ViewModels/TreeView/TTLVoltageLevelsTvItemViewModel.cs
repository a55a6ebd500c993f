/*
 * Lists a board's TTL voltage levels as child rows, one per entry in TTLVoltageLevelList. The rows
 * are headed "Voltage level 0", "Voltage level 1" and so on, in list order. Each row's text and
 * icon come from the level value, and an empty list gives no rows.
 */
namespace WelmeNo.ViewModels.TreeView
{
    using System.Collections.Generic;
    using Models;
    using Utility;

    public class TTLVoltageLevelsTvItemViewModel : TreeViewItemViewModel
    {
        Board _board;

        public TTLVoltageLevelsTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, Board board) : base(parentViewModel, tvItem)
        {
            _board = board;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            List<uint> levelList = _board.TTLVoltageLevelList;

            int counter = 0;
            foreach (uint voltageLevel in levelList)
            {
                string voltageLevelText = AdqCommon.GetTTLVoltageLevelText(voltageLevel, "V");
                // A level with no entry in TreeViewCommon's map gets Info.png.
                string imageName = TreeViewCommon.GetTTLVoltageLevelImageName(voltageLevel);
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem(imageName, string.Format("Voltage level {0}", counter), voltageLevelText)));
                counter++;
            }
        }
    }
}
