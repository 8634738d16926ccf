// Stand-in for Xceed.Wpf.AvalonDock.Layout.LayoutGroup<T> and LayoutPositionableGroup<T>: a
// layout element whose children are a plain observable collection; adding a child makes this
// group its parent (taking it out of its former parent), removing it clears the parent.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutGroup where T : class, ILayoutElement
    {
        private readonly ObservableCollection<T> _children = new ChildCollection<T>();

        protected LayoutGroup()
        {
            _children.CollectionChanged += Children_CollectionChanged;
        }

        public ObservableCollection<T> Children
        {
            get { return _children; }
        }

        IEnumerable<ILayoutElement> ILayoutContainer.Children
        {
            get { return _children.Cast<ILayoutElement>(); }
        }

        public int ChildrenCount
        {
            get { return _children.Count; }
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    LayoutElement element = item as LayoutElement;
                    if (element != null && element.Parent == this && !_children.Contains(item))
                        element.Parent = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    LayoutElement element = item as LayoutElement;
                    if (element == null || element.Parent == this)
                        continue;
                    // An element lives in one container at a time.
                    if (element.Parent != null)
                        element.Parent.RemoveChild(element);
                    element.Parent = this;
                }
            }
            RaisePropertyChanged("ChildrenCount");
        }

        public int IndexOfChild(ILayoutElement element)
        {
            T child = element as T;
            return child == null ? -1 : _children.IndexOf(child);
        }

        public void InsertChildAt(int index, ILayoutElement element)
        {
            _children.Insert(index, (T)element);
        }


        public void RemoveChild(ILayoutElement element)
        {
            T child = element as T;
            if (child != null)
                _children.Remove(child);
        }
    }

    /// <summary>A group with the size it takes when docked and when floating.</summary>
    public abstract class LayoutPositionableGroup<T> : LayoutGroup<T>, ILayoutPositionableElement where T : class, ILayoutElement
    {
        private GridLength _dockWidth = new GridLength(1.0, GridUnitType.Star);
        private GridLength _dockHeight = new GridLength(1.0, GridUnitType.Star);
        private double _dockMinWidth = 25.0;
        private double _dockMinHeight = 25.0;

        public GridLength DockWidth
        {
            get { return _dockWidth; }
            set { _dockWidth = value; RaisePropertyChanged("DockWidth"); }
        }

        public GridLength DockHeight
        {
            get { return _dockHeight; }
            set { _dockHeight = value; RaisePropertyChanged("DockHeight"); }
        }

        public double DockMinWidth
        {
            get { return _dockMinWidth; }
            set { _dockMinWidth = value; RaisePropertyChanged("DockMinWidth"); }
        }

        public double DockMinHeight
        {
            get { return _dockMinHeight; }
            set { _dockMinHeight = value; RaisePropertyChanged("DockMinHeight"); }
        }

        /// <summary>
        /// Unlike AvalonDock, these four are plain auto-properties here, so setting them raises no
        /// PropertyChanged.
        /// </summary>
        public double FloatingWidth { get; set; }
        public double FloatingHeight { get; set; }
        public double FloatingLeft { get; set; }
        public double FloatingTop { get; set; }
    }

    /// <summary>A collection whose Clear removes the items one by one, so that each leaves its parent.</summary>
    internal class ChildCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// ObservableCollection's own Clear raises one Reset whose OldItems is null, so
        /// Children_CollectionChanged would leave every child still pointing at this group.
        /// Removing items one at a time raises a Remove for each item, which clears its Parent.
        /// </summary>
        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveAt(Count - 1);
        }
    }
}
