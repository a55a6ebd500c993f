/*
 * Builds a tree-view node describing the host computer, the process, the .NET runtime and the
 * driver library, followed by one child node per board. All children are created eagerly in the
 * constructor, and each board node builds its own subtree the same way. The rows appear in the
 * order they are added.
 */
using System;
using WelmeNo.Models;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels.TreeView
{
    public class AdqSystemInfoTvItemViewModel : TreeViewItemViewModel
    {
        private ModuleLocator _moduleLocator;

        public AdqSystemInfoTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, ModuleLocator moduleLocator)
            : base(parentViewModel, tvItem)
        {
            // This must be assigned before LoadChildTreeViewItems runs, because several rows and
            // the board loop read it.
            _moduleLocator = moduleLocator;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            // The icon follows the process bitness, matching the "Application type" row below.
            var appTypeName = TreeViewCommon.GetAppTypeImageName(Environment.Is64BitProcess);
            var computerName = Environment.MachineName;

            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("ComputerName.png", "Computer name", computerName)));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("WindowsVersion.png", "Operating system", Environment.OSVersion.ToString())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("SystemType.png", "System type", Environment.Is64BitOperatingSystem ? "64 Bit" : "32 Bit")));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem(appTypeName, "Application type", Environment.Is64BitProcess ? "64 Bit" : "32 Bit")));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("NumberOfProcessors.png", "Number of processors", Environment.ProcessorCount.ToString())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DotNetVersion.png", ".NET Framework version", _moduleLocator.DotNetVersion)));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DotNetClrVersion.png", ".NET Framework runtime version (CLR)", Environment.Version.ToString())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("LibraryPath.png", "Driver system library path", _moduleLocator.LibraryPath)));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("LibraryVersion.png", "Library version", _moduleLocator.LibraryVersion.FormatVersion())));
            // The board count row comes just before the per-board nodes added by InitBoardsInfo,
            // so the count and the node list come from the same Boards collection.
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("NumberOfBoards.png", "Number of boards", _moduleLocator.Boards.Count.ToString())));

            InitBoardsInfo(parentViewModel);
        }

        private void InitBoardsInfo(TreeViewItemViewModel parentViewModel)
        {
            foreach (var board in _moduleLocator.Boards)
            {
                // Each board node is labelled "Board " plus its BoardIndex, for example "Board 0",
                // shows the model name as its value, and loads its own child rows in its
                // constructor.
                ChildTreeViewItems.Add(new BoardInfoTvItemViewModel(
                    parentViewModel,
                    new TreeViewValueItem("BoardBlue.png", "Board " + board.BoardIndex, board.ModelName),
                    board));
            }
        }
    }
}
