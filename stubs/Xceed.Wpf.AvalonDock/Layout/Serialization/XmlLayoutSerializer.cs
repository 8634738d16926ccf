// Stand-in for Xceed.Wpf.AvalonDock.Layout.Serialization: the layout serializer of a docking manager
// (the namespace is imported by callers; nothing of it is called, so only the manager is kept).
namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class XmlLayoutSerializer
    {
        public XmlLayoutSerializer(DockingManager manager)
        {
            Manager = manager;
        }

        public DockingManager Manager { get; private set; }
    }
}
