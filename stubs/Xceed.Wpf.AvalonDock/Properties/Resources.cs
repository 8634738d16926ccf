// Stand-in for Xceed.Wpf.AvalonDock.Properties.Resources: the culture the library's own texts
// (menu captions of panes and documents) are looked up in.
using System.Globalization;

namespace Xceed.Wpf.AvalonDock.Properties
{
    public static class Resources
    {
        public static CultureInfo Culture { get; set; }
    }
}
