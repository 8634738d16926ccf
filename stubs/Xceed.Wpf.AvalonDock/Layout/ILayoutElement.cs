// Stand-in for the AvalonDock layout model interfaces (Xceed.Wpf.AvalonDock.Layout): elements
// with a parent, containers with children, groups with ordered children, elements with a docked
// size, panes and the root.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public interface ILayoutElement
    {
        ILayoutContainer Parent { get; }
        ILayoutRoot Root { get; }
    }

    /// <summary>
    /// Unlike AvalonDock's ILayoutContainer, this one declares no ReplaceChild, so callers of the
    /// stub can only take a child out through RemoveChild.
    /// </summary>
    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }
        int ChildrenCount { get; }
        void RemoveChild(ILayoutElement element);
    }

    public interface ILayoutGroup : ILayoutContainer
    {
        int IndexOfChild(ILayoutElement element);
        void InsertChildAt(int index, ILayoutElement element);
    }

    public interface ILayoutOrientableGroup : ILayoutGroup
    {
        Orientation Orientation { get; set; }
    }

    public interface ILayoutPositionableElement : ILayoutElement
    {
        GridLength DockWidth { get; set; }
        GridLength DockHeight { get; set; }
    }

    public interface ILayoutPanelElement : ILayoutElement
    {
    }

    public interface ILayoutPane : ILayoutContainer
    {
    }

    public interface ILayoutDocumentPane : ILayoutPanelElement, ILayoutPane
    {
    }

    public interface ILayoutAnchorablePane : ILayoutPanelElement, ILayoutPane
    {
    }

    public interface ILayoutRoot
    {
        LayoutPanel RootPanel { get; }
        LayoutAnchorSide TopSide { get; }
        LayoutAnchorSide LeftSide { get; }
        LayoutAnchorSide RightSide { get; }
        LayoutAnchorSide BottomSide { get; }
        LayoutContent ActiveContent { get; set; }
        ObservableCollection<LayoutFloatingWindow> FloatingWindows { get; }
        ObservableCollection<LayoutAnchorable> Hidden { get; }
    }
}
