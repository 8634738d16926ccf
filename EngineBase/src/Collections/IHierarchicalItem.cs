namespace EngineBase.Collections
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A node of a tree: its parent, its children and its depth.
    /// </summary>
    public interface IHierarchicalItem<T>
    {
        T Parent { get; set; }

        HierarchicalNodesList<T> Children { get; }

        int HierarchicalLevel { get; }

        void AddChild(T child);

        void ClearChildren();
    }

    /// <summary>
    /// The children of a hierarchical node; bound views follow its changes.
    /// </summary>
    public class HierarchicalNodesList<T> : ObservableCollection<T>
    {
    }
}
