/*
 * Builds the detail rows for one analog range of a module: physical unit, physical range,
 * resolution in bits, digital range and physical resolution. The constructor keeps the module and
 * the range, then fills ChildTreeViewItems once. All values come from the range object, formatted
 * by AdqCommon where needed.
 */
namespace WelmeNo.ViewModels.TreeView
{
    using Models;
    using Utility;

    public class RangeInfoTvItemViewModel : TreeViewItemViewModel
    {
        AnalogModule _module;
        /// <summary>
        /// This is the range whose values the node lists; its UnitSymbol also labels the physical
        /// resolution row.
        /// </summary>
        AnalogModuleRange _analogRange;

        public RangeInfoTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, AnalogModule module, AnalogModuleRange analogRange) : base(parentViewModel, tvItem)
        {
            // Both fields are set before the load call because loading reads the range.
            _module = module;
            _analogRange = analogRange;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            // 1. Physical Unit
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PhysicalUnit.png", "Physical unit", AdqCommon.GetPhysicalUnitName(_analogRange.PhysicalUnit))));

            // 2. Physical range
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PhysicalRange.png", "Physical range", _analogRange.PhysicalRangeText)));

            // 3. Digital resolution
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DigitalResolution.png", "Digital resolution", string.Format("{0} Bit", _analogRange.ResolutionBits))));

            // 4. Digital range
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("DigitalRange.png", "Digital range", _analogRange.DigitalRangeText)));

            // 5. Physical resolution
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PhysicalResolution.png", "Physical resolution", AdqCommon.FormatDoubleValue(_analogRange.PhysicalResolution, _analogRange.UnitSymbol))));
        }
    }
}
