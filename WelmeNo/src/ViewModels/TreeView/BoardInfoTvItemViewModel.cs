/*
 * Builds a board's subtree. It starts with identification and driver rows, adds optional groups
 * for PCI location, TTL voltage levels and a remote address, and ends with a module count and one
 * node per module. Optional groups appear only when the board data calls for them, and rows keep
 * the order in which they are added.
 */
using WelmeNo.Models;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels.TreeView
{
    public class BoardInfoTvItemViewModel : TreeViewItemViewModel
    {
        private Board _board;
        public BoardInfoTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, Board board)
            : base(parentViewModel, tvItem)
        {
            // This must be set before LoadChildTreeViewItems runs, because every row reads from
            // it.
            _board = board;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("Model.png", "Model", _board.ModelName)));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BoardName.png", "Board name", _board.BoardName)));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("Description.png", "Description", _board.Description)));
            // The vendor, device and serial numbers are shown through the hex formatting helpers,
            // not in decimal.
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("VendorId.png", "Vendor ID", _board.VendorID.FormatUshortToHex())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DeviceId.png", "Device ID", _board.DeviceID.FormatUshortToHex())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("SerialNumber.png", "Serial number", _board.SerialNr.FormatUintToHex())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("FirmwareVersion.png", "Firmware version", _board.FirmwareVersion.ToString())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DriverName.png", "Driver name", _board.DriverName)));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DriverVersion.png", "Driver version", _board.DriverVersion.FormatVersion())));

            // BusType selects both the icon and the displayed name.
            var busTypeImageName = TreeViewCommon.GetBusTypeImageName(_board.BusType);
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem(busTypeImageName, "Bus type", _board.BusType.GetBusTypeName())));
            if (_board.BoardPciInfo != null)
            {
                // The PCI node is added only when PCI info exists, so BoardPciInfoTvItemViewModel
                // always receives a non-null object. Its value is empty because the details live
                // in its children.
                ChildTreeViewItems.Add(new BoardPciInfoTvItemViewModel(parentViewModel, new TreeViewValueItem("PciLocationInfo.png", "PCI location info", ""), _board.BoardPciInfo));
            }

            // A TTLVoltageLevel of 0 hides both the voltage-levels node and the current-level row.
            if (_board.TTLVoltageLevel > 0)
            {
                ChildTreeViewItems.Add(new TTLVoltageLevelsTvItemViewModel(parentViewModel, new TreeViewValueItem("VoltageLevel.png", "TTL voltage levels", ""), _board));
                var imageName = TreeViewCommon.GetTTLVoltageLevelImageName(_board.CurrentTTLVoltageLevel);
                // The current TTL level selects the icon and is formatted as text with the "V"
                // argument.
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem(imageName, "Current TTL voltage level", _board.CurrentTTLVoltageLevel.GetTTLVoltageLevelText("V"))));
            }

            // The location row is always shown, while the address row below appears only for
            // remote boards.
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("Location.png", "Installed location", _board.IsRemote ? "Remote" : "Local")));

            if (_board.IsRemote)
            {
                ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("IPAddress.png", "Remote address", _board.RemoteIPAddressOrHostName)));
            }

            // The module count row precedes the module nodes, and both come from the same Modules
            // collection.
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("NumberOfModules.png", "Number of modules", _board.Modules.Count.ToString())));
            foreach (var module in _board.Modules)
            {
                // Each module node is labelled "Module " plus its ModuleIndex, shows the short
                // type name, and builds its own subtree.
                ChildTreeViewItems.Add(new ModuleInfoTvItemViewModel(
                    parentViewModel,
                    new TreeViewValueItem("Module.png", "Module " + module.ModuleIndex, module.ModuleType.GetModuleTypeShortName()),
                    module));
            }
        }
    }
}
