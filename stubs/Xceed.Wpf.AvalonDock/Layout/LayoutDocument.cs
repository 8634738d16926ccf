// Stand-in for Xceed.Wpf.AvalonDock.Layout.LayoutDocument: a document content, shown in a
// document pane.
namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutDocument : LayoutContent
    {
        internal override LayoutFloatingWindow CreateFloatingWindow()
        {
            LayoutDocumentFloatingWindow window = new LayoutDocumentFloatingWindow();
            window.RootDocument = this;
            return window;
        }
    }
}
