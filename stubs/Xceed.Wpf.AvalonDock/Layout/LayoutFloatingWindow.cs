// Stand-in for the AvalonDock floating window models (Xceed.Wpf.AvalonDock.Layout):
// LayoutFloatingWindow and its anchorable and document kinds, each a container of one element.
using System.Collections.Generic;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// Unlike AvalonDock's LayoutFloatingWindow, this base declares no IsValid, so nothing here
    /// reports a window whose only child was removed.
    /// </summary>
    public abstract class LayoutFloatingWindow : LayoutElement, ILayoutContainer
    {
        public abstract IEnumerable<ILayoutElement> Children { get; }
        public abstract int ChildrenCount { get; }
        public abstract void RemoveChild(ILayoutElement element);
    }

    public class LayoutAnchorableFloatingWindow : LayoutFloatingWindow
    {
        private LayoutAnchorablePaneGroup _rootPanel;

        public LayoutAnchorablePaneGroup RootPanel
        {
            get { return _rootPanel; }
            set { SetSingleChild(ref _rootPanel, value, "RootPanel"); }
        }

        public override IEnumerable<ILayoutElement> Children
        {
            get
            {
                if (_rootPanel != null)
                    yield return _rootPanel;
            }
        }

        public override int ChildrenCount
        {
            get { return _rootPanel == null ? 0 : 1; }
        }

        public override void RemoveChild(ILayoutElement element)
        {
            if (element == _rootPanel)
                RootPanel = null;
        }
    }

    public class LayoutDocumentFloatingWindow : LayoutFloatingWindow
    {
        private LayoutDocument _rootDocument;

        public LayoutDocument RootDocument
        {
            get { return _rootDocument; }
            set { SetSingleChild(ref _rootDocument, value, "RootDocument"); }
        }

        public override IEnumerable<ILayoutElement> Children
        {
            get
            {
                if (_rootDocument != null)
                    yield return _rootDocument;
            }
        }

        public override int ChildrenCount
        {
            get { return _rootDocument == null ? 0 : 1; }
        }

        public override void RemoveChild(ILayoutElement element)
        {
            if (element == _rootDocument)
                RootDocument = null;
        }
    }
}
