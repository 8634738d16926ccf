// Stand-in for Xceed.Wpf.AvalonDock.Layout.Serialization: the layout serializer of a docking manager
// (the namespace is imported by callers; nothing of it is called, so the class is empty).
namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class XmlLayoutSerializer
    {
    }
}
