using System.Collections.ObjectModel;

namespace EngineBase.Controls
{
    /// <summary>
    /// A node of the tree a ComboBoxTreeView offers: its title and its child nodes.
    /// </summary>
    public class TreeViewHierarchyViewModel
    {
        public TreeViewHierarchyViewModel()
        {
            Children = new ObservableCollection<TreeViewHierarchyViewModel>();
        }

        public string Title { get; set; }

        public ObservableCollection<TreeViewHierarchyViewModel> Children { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
