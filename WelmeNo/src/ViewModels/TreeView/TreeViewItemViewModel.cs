/*
 * A node of the device tree. It holds the displayed TreeViewValueItem, a link to a parent,
 * selection and expansion flags, and a collection of child nodes. Derived node types fill the
 * children by overriding LoadChildTreeViewItems and calling it from their own constructors.
 * Expansion can be set for a whole subtree or only below selected nodes, walking the children
 * recursively.
 */
namespace WelmeNo.ViewModels.TreeView
{
    using System.Collections.ObjectModel;
    using GalaSoft.MvvmLight;

    public class TreeViewItemViewModel : ViewModelBase
    {
        bool _isSelected;
        bool _isExpanded;
        TreeViewValueItem _tvItem;

        readonly ObservableCollection<TreeViewItemViewModel> _childTreeViewItems;
        public TreeViewItemViewModel(TreeViewItemViewModel parentViewModel, TreeViewValueItem tvItem)
        {
            this.ParentViewModel = parentViewModel;
            _tvItem = tvItem;
            _childTreeViewItems = new ObservableCollection<TreeViewItemViewModel>();
            // Nodes start expanded. The field is set directly, so no change notice is raised while
            // the node is constructed.
            _isExpanded = true;
        }

        public TreeViewItemViewModel ParentViewModel { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    RaisePropertyChanged(() => IsExpanded);
                }
            }
        }

        public TreeViewValueItem TreeViewValueItem
        {
            get
            {
                return _tvItem;
            }

            set
            {
                if (_tvItem != value)
                {
                    _tvItem = value;
                    RaisePropertyChanged(() => TreeViewValueItem);
                }
            }
        }

        /// <summary>
        /// Sets this node and, depth first, every node below it to the same state. Each node raises
        /// IsExpanded only when its value actually changes.
        /// </summary>
        public void ExpandChildItems(bool expand)
        {
            IsExpanded = expand;
            if (_childTreeViewItems == null)
            {
                return;
            }

            foreach (TreeViewItemViewModel child in _childTreeViewItems)
            {
                child.ExpandChildItems(expand);
            }
        }

        /// <summary>
        /// Searches the subtree for selected nodes. A selected node expands or collapses its whole
        /// subtree, and the search goes no further below it; unselected nodes pass the call on to
        /// their children.
        /// </summary>
        public void ExpandSelectedChildItems(bool expand)
        {
            if (this._isSelected)
            {
                this.ExpandChildItems(expand);
                return;
            }

            foreach (TreeViewItemViewModel child in this._childTreeViewItems)
            {
                child.ExpandSelectedChildItems(expand);
            }
        }

        public ObservableCollection<TreeViewItemViewModel> ChildTreeViewItems
        {
            get
            {
                return _childTreeViewItems;
            }
        }

        /// <summary>
        /// Empty by default, so a plain node has no children unless some are added to
        /// ChildTreeViewItems directly.
        /// </summary>
        protected virtual void LoadChildTreeViewItems(TreeViewItemViewModel parentViewModel)
        {
        }
    }
}
