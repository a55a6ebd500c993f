/*
 * Shows a board's PCI bus, device and function numbers as three child rows. The rows are built in
 * the constructor from the given BoardPCIInfo, which the board node creates only when that info is
 * present.
 */
using WelmeNo.Models;

namespace WelmeNo.ViewModels.TreeView
{
    public class BoardPciInfoTvItemViewModel : TreeViewItemViewModel
    {
        private BoardPCIInfo _pciInfo;

        public BoardPciInfoTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, BoardPCIInfo pciInfo)
            : base(parentViewModel, tvItem)
        {
            // This must be assigned before the rows are loaded, because LoadChildTreeViewItems
            // reads every value from it.
            _pciInfo = pciInfo;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PciBusNumber.png", "PCI-Bus number", _pciInfo.PciBusNumber.ToString())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PciDeviceNumber.png", "PCI device number", _pciInfo.PciDeviceNumber.ToString())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PciFunctionNumber.png", "PCI function number", _pciInfo.PciFunctionNumber.ToString())));
        }
    }
}
