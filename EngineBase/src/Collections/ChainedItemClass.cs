/*
 * Holds links to a previous and a next item plus an observable list of children. The constructor
 * starts Children as an empty collection, but every property, Children included, can later be
 * replaced or set to null.
 */
namespace EngineBase.Collections
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Item类定制实现
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ChainedItemClass<T> : IChainedItem<T>
    {
        private T _priorItem;
        private T _nextItem;
        private ObservableCollection<T> _Children;

        public ChainedItemClass()
        {
            Children = new ObservableCollection<T>();
        }

        public T PriorItem
        {
            get { return _priorItem; }
            set { _priorItem = value; }
        }

        public T NextItem
        {
            get { return _nextItem; }
            set { _nextItem = value; }
        }

        public ObservableCollection<T> Children
        {
            get { return _Children; }
            set { _Children = value; }
        }
    }
}
