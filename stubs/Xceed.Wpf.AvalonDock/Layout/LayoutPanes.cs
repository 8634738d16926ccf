// Stand-in for the AvalonDock layout groups and panes (Xceed.Wpf.AvalonDock.Layout): LayoutPanel,
// LayoutDocumentPaneGroup, LayoutDocumentPane, LayoutAnchorablePaneGroup, LayoutAnchorablePane,
// LayoutAnchorGroup and LayoutAnchorSide, each a plain group of its children.
using System.Windows.Controls;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutPanel : LayoutPositionableGroup<ILayoutPanelElement>, ILayoutPanelElement, ILayoutOrientableGroup
    {
        private Orientation _orientation;

        public LayoutPanel()
        {
        }

        public LayoutPanel(ILayoutPanelElement firstChild)
        {
            Children.Add(firstChild);
        }

        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; RaisePropertyChanged("Orientation"); }
        }
    }

    public class LayoutDocumentPaneGroup : LayoutPositionableGroup<ILayoutDocumentPane>, ILayoutDocumentPane, ILayoutOrientableGroup
    {
        private Orientation _orientation;

        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; RaisePropertyChanged("Orientation"); }
        }
    }

    public class LayoutDocumentPane : LayoutPositionableGroup<LayoutContent>, ILayoutDocumentPane
    {
    }

    public class LayoutAnchorablePaneGroup : LayoutPositionableGroup<ILayoutAnchorablePane>, ILayoutAnchorablePane, ILayoutOrientableGroup
    {
        private Orientation _orientation;

        public LayoutAnchorablePaneGroup()
        {
        }

        public LayoutAnchorablePaneGroup(LayoutAnchorablePane firstChild)
        {
            Children.Add(firstChild);
        }

        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; RaisePropertyChanged("Orientation"); }
        }
    }

    public class LayoutAnchorablePane : LayoutPositionableGroup<LayoutAnchorable>, ILayoutAnchorablePane
    {
        public LayoutAnchorablePane()
        {
        }

        public LayoutAnchorablePane(LayoutAnchorable anchorable)
        {
            Children.Add(anchorable);
        }
    }

    /// <summary>The anchorables auto-hidden together on one side of the root.</summary>
    public class LayoutAnchorGroup : LayoutGroup<LayoutAnchorable>
    {
        /// <summary>The pane the group's anchorables came from, where ToggleAutoHide puts them back.</summary>
        internal ILayoutContainer PreviousContainer { get; set; }
    }

    /// <summary>One side of the root: the anchor groups auto-hidden there.</summary>
    public class LayoutAnchorSide : LayoutGroup<LayoutAnchorGroup>
    {
    }
}
