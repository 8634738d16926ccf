// Stand-in for Xceed.Wpf.AvalonDock.Layout.LayoutAnchorable: a tool pane content. It is visible
// while it sits in a pane or anchor group, not in the root's Hidden list (setting IsVisible moves
// it out of or into that list); ToggleAutoHide moves its pane's contents between the pane and an
// anchor group on a side of the root.
using System;
using System.Linq;
using System.Windows.Controls;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutAnchorable : LayoutContent
    {
        public event EventHandler IsVisibleChanged;

        private ILayoutContainer _previousContainer;

        public LayoutAnchorable()
        {
            CanHide = true;
        }

        public bool CanHide { get; set; }

        /// <summary>The width the anchorable takes when shown from an anchor side.</summary>
        public double AutoHideWidth { get; set; }

        public bool IsVisible
        {
            get { return Parent != null && !(Parent is LayoutRoot); }
            set
            {
                if (value)
                    Show();
                else
                    Hide();
            }
        }

        public bool IsAutoHidden
        {
            get { return Parent is LayoutAnchorGroup; }
        }

        protected override void OnParentChanged(ILayoutContainer oldValue, ILayoutContainer newValue)
        {
            base.OnParentChanged(oldValue, newValue);
            bool wasVisible = oldValue != null && !(oldValue is LayoutRoot);
            bool isVisible = newValue != null && !(newValue is LayoutRoot);
            if (wasVisible != isVisible)
            {
                RaisePropertyChanged("IsVisible");
                if (IsVisibleChanged != null)
                    IsVisibleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Moves the anchorable into the root's Hidden list, remembering its container.</summary>
        private void Hide()
        {
            ILayoutRoot root = Root;
            if (root == null || Parent is LayoutRoot)
                return;
            _previousContainer = Parent;
            root.Hidden.Add(this);
        }

        /// <summary>Puts a hidden anchorable back into its former container, or the first pane of the layout.</summary>
        private void Show()
        {
            LayoutRoot root = Parent as LayoutRoot;
            if (root == null)
                return;
            ILayoutGroup previous = _previousContainer as ILayoutGroup;
            if (previous != null && previous.Root == root)
            {
                previous.InsertChildAt(previous.ChildrenCount, this);
                return;
            }
            LayoutAnchorablePane pane = root.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault();
            if (pane == null)
            {
                pane = new LayoutAnchorablePane();
                if (root.RootPanel == null)
                    root.RootPanel = new LayoutPanel();
                root.RootPanel.Children.Add(pane);
            }
            pane.Children.Add(this);
        }

        /// <summary>
        /// Auto-hides the anchorable's pane (its contents go to a new anchor group on the nearer side
        /// of the root) or, when already auto-hidden, docks the group's contents back into the pane
        /// they came from.
        /// </summary>
        public void ToggleAutoHide()
        {
            ILayoutRoot root = Root;
            if (root == null)
                return;
            LayoutAnchorGroup group = Parent as LayoutAnchorGroup;
            if (group != null)
            {
                LayoutAnchorablePane pane = group.PreviousContainer as LayoutAnchorablePane;
                if (pane == null || pane.Root != root)
                {
                    pane = new LayoutAnchorablePane();
                    if (root.RootPanel != null)
                        root.RootPanel.Children.Add(pane);
                }
                foreach (LayoutAnchorable anchorable in group.Children.ToArray())
                    pane.Children.Add(anchorable);
                if (group.Parent != null)
                    group.Parent.RemoveChild(group);
                return;
            }
            LayoutAnchorablePane parentPane = Parent as LayoutAnchorablePane;
            if (parentPane == null)
                return;
            LayoutAnchorGroup newGroup = new LayoutAnchorGroup();
            newGroup.PreviousContainer = parentPane;
            foreach (LayoutAnchorable anchorable in parentPane.Children.ToArray())
                newGroup.Children.Add(anchorable);
            GetSide(root, parentPane).Children.Add(newGroup);
        }

        /// <summary>The side nearest the pane: by its place among the root panel's children.</summary>
        private static LayoutAnchorSide GetSide(ILayoutRoot root, ILayoutElement pane)
        {
            LayoutPanel rootPanel = root.RootPanel;
            if (rootPanel != null)
            {
                ILayoutElement element = pane;
                while (element != null && element.Parent != rootPanel)
                    element = element.Parent;
                int index = element == null ? -1 : rootPanel.IndexOfChild(element);
                if (index >= 0)
                {
                    bool first = index < (rootPanel.ChildrenCount + 1) / 2;
                    if (rootPanel.Orientation == Orientation.Vertical)
                        return first ? root.TopSide : root.BottomSide;
                    return first ? root.LeftSide : root.RightSide;
                }
            }
            return root.LeftSide;
        }

        internal override LayoutFloatingWindow CreateFloatingWindow()
        {
            LayoutAnchorablePane pane = new LayoutAnchorablePane(this);
            LayoutAnchorablePaneGroup group = new LayoutAnchorablePaneGroup(pane);
            return new LayoutAnchorableFloatingWindow { RootPanel = group };
        }
    }
}
