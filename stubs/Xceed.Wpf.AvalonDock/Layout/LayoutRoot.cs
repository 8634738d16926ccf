// Stand-in for Xceed.Wpf.AvalonDock.Layout.LayoutRoot: the top of the layout model, holding the
// root panel, the four anchor sides, the floating windows, the hidden anchorables and the active
// content.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutRoot : LayoutElement, ILayoutContainer, ILayoutRoot
    {
        private LayoutPanel _rootPanel;
        private readonly LayoutAnchorSide _topSide;
        private readonly LayoutAnchorSide _leftSide;
        private readonly LayoutAnchorSide _rightSide;
        private readonly LayoutAnchorSide _bottomSide;
        private readonly ObservableCollection<LayoutFloatingWindow> _floatingWindows = new ChildCollection<LayoutFloatingWindow>();
        private readonly ObservableCollection<LayoutAnchorable> _hidden = new ChildCollection<LayoutAnchorable>();
        private LayoutContent _activeContent;

        public LayoutRoot()
        {
            _topSide = new LayoutAnchorSide { Parent = this };
            _leftSide = new LayoutAnchorSide { Parent = this };
            _rightSide = new LayoutAnchorSide { Parent = this };
            _bottomSide = new LayoutAnchorSide { Parent = this };
            RootPanel = new LayoutPanel(new LayoutDocumentPane());
            _floatingWindows.CollectionChanged += OwnedCollection_CollectionChanged;
            _hidden.CollectionChanged += OwnedCollection_CollectionChanged;
        }

        /// <summary>The docking manager showing this layout.</summary>
        public DockingManager Manager { get; internal set; }

        public LayoutPanel RootPanel
        {
            get { return _rootPanel; }
            set { SetSingleChild(ref _rootPanel, value, "RootPanel"); }
        }

        public LayoutAnchorSide TopSide { get { return _topSide; } }
        public LayoutAnchorSide LeftSide { get { return _leftSide; } }
        public LayoutAnchorSide RightSide { get { return _rightSide; } }
        public LayoutAnchorSide BottomSide { get { return _bottomSide; } }

        public ObservableCollection<LayoutFloatingWindow> FloatingWindows
        {
            get { return _floatingWindows; }
        }

        public ObservableCollection<LayoutAnchorable> Hidden
        {
            get { return _hidden; }
        }

        /// <summary>The active content; setting it tells the docking manager.</summary>
        public LayoutContent ActiveContent
        {
            get { return _activeContent; }
            // This stub only stores the value, raises the change and tells the manager.
            // AvalonDock's own LayoutRoot also clears IsActive on the content being left and sets
            // it on the new one.
            set
            {
                if (_activeContent == value)
                    return;
                _activeContent = value;
                RaisePropertyChanged("ActiveContent");
                if (Manager != null)
                    Manager.OnLayoutActiveContentChanged();
            }
        }

        public IEnumerable<ILayoutElement> Children
        {
            get
            {
                if (_rootPanel != null)
                    yield return _rootPanel;
                yield return _topSide;
                yield return _rightSide;
                yield return _leftSide;
                yield return _bottomSide;
                foreach (LayoutFloatingWindow window in _floatingWindows)
                    yield return window;
                foreach (LayoutAnchorable anchorable in _hidden)
                    yield return anchorable;
            }
        }

        public int ChildrenCount
        {
            get { return 5 + _floatingWindows.Count + _hidden.Count; }
        }

        public void RemoveChild(ILayoutElement element)
        {
            if (element == _rootPanel)
                RootPanel = null;
            else if (element is LayoutFloatingWindow)
                _floatingWindows.Remove((LayoutFloatingWindow)element);
            else if (element is LayoutAnchorable)
                _hidden.Remove((LayoutAnchorable)element);
        }

        private void OwnedCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (LayoutElement element in e.OldItems)
                {
                    if (element.Parent == this && !_floatingWindows.Contains(element as LayoutFloatingWindow) && !_hidden.Contains(element as LayoutAnchorable))
                        element.Parent = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (LayoutElement element in e.NewItems)
                {
                    if (element.Parent == this)
                        continue;
                    if (element.Parent != null)
                        element.Parent.RemoveChild(element);
                    element.Parent = this;
                }
            }
            if (sender == _floatingWindows && Manager != null)
                Manager.OnLayoutFloatingWindowsChanged(e);
        }
    }
}
