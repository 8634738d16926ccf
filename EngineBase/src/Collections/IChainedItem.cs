namespace EngineBase.Collections
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// An item linked to the item before and after it, with children of its own.
    /// </summary>
    public interface IChainedItem<T>
    {
        T PriorItem { get; set; }

        T NextItem { get; set; }

        ObservableCollection<T> Children { get; set; }
    }
}
