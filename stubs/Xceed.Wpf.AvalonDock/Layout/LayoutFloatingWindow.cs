// Stand-in for the AvalonDock floating window models (Xceed.Wpf.AvalonDock.Layout):
// LayoutFloatingWindow and its anchorable and document kinds, each a container of one element.
using System.Collections.Generic;

namespace Xceed.Wpf.AvalonDock.Layout
{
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
            set
            {
                if (_rootPanel == value)
                    return;
                if (_rootPanel != null && _rootPanel.Parent == this)
                    _rootPanel.Parent = null;
                _rootPanel = value;
                if (_rootPanel != null)
                {
                    if (_rootPanel.Parent != null && _rootPanel.Parent != this)
                        _rootPanel.Parent.RemoveChild(_rootPanel);
                    _rootPanel.Parent = this;
                }
                RaisePropertyChanged("RootPanel");
            }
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
            set
            {
                if (_rootDocument == value)
                    return;
                if (_rootDocument != null && _rootDocument.Parent == this)
                    _rootDocument.Parent = null;
                _rootDocument = value;
                if (_rootDocument != null)
                {
                    if (_rootDocument.Parent != null && _rootDocument.Parent != this)
                        _rootDocument.Parent.RemoveChild(_rootDocument);
                    _rootDocument.Parent = this;
                }
                RaisePropertyChanged("RootDocument");
            }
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
