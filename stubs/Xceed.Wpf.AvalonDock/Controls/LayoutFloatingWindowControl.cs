// Stand-in for Xceed.Wpf.AvalonDock.Controls.LayoutFloatingWindowControl and its anchorable and
// document kinds: the window that shows a floating window model (its panes, or its document with
// the document's title).
using System.Windows;
using System.Windows.Data;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public abstract class LayoutFloatingWindowControl : Window
    {
        private readonly ILayoutElement _model;

        protected LayoutFloatingWindowControl(ILayoutElement model)
        {
            _model = model;
        }

        public ILayoutElement Model
        {
            get { return _model; }
        }
    }

    public class LayoutAnchorableFloatingWindowControl : LayoutFloatingWindowControl
    {
        internal LayoutAnchorableFloatingWindowControl(LayoutAnchorableFloatingWindow model)
            : base(model)
        {
            SetBinding(ContentProperty, new Binding("RootPanel") { Source = model });
        }
    }

    public class LayoutDocumentFloatingWindowControl : LayoutFloatingWindowControl
    {
        internal LayoutDocumentFloatingWindowControl(LayoutDocumentFloatingWindow model)
            : base(model)
        {
            SetBinding(ContentProperty, new Binding("RootDocument") { Source = model });
            SetBinding(TitleProperty, new Binding("RootDocument.Title") { Source = model });
        }
    }
}
