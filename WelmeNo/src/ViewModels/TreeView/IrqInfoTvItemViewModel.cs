/*
 * Shows a module's interrupt capabilities as six child rows. The Irq object is read from the
 * module once, at construction, and the rows are built immediately from it.
 */
using WelmeNo.Models;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels.TreeView
{
    public class IrqInfoTvItemViewModel : TreeViewItemViewModel
    {
        private Module _module;
        private Irq _irq;

        public IrqInfoTvItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem, Module module)
            : base(parentViewModel, tvItem)
        {
            _module = module;
            // The module's Irq is read once here; the rows always reflect this object, not a later
            // value of module.Irq.
            _irq = module.Irq;
            LoadChildTreeViewItems(parentViewModel);
        }

        protected override void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("Description.png", "Description", _irq.Description)));
            // The bit-change and bit-pattern-compare flags are shown as yes/no text, while the
            // last three entries are formatted in hex.
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BitChange.png", "Bit-change", _irq.SupportsBitChange.GetYesNoText())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("BitPatternCompare.png", "Bit pattern compare", _irq.SupportsBitPatternCompare.GetYesNoText())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("PortStatusError.png", "Port status error", _irq.SupportsPortStatusError.FormatUintToHex())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("FaultRecovery.png", "Fault recovery", _irq.SupportsFaultRecovery.FormatUintToHex())));
            ChildTreeViewItems.Add(new TreeViewItemViewModel(parentViewModel, new TreeViewValueItem("External.png", "External IRQ", _irq.SupportsExternal.FormatUintToHex())));
        }
    }
}
