// Stand-in for the AvalonDock themes (Xceed.Wpf.AvalonDock.Themes): each names the resource
// dictionary the docking manager merges, shipped empty in this assembly.
using System;

namespace Xceed.Wpf.AvalonDock.Themes
{
    public abstract class Theme : System.Windows.DependencyObject
    {
        public abstract Uri GetResourceUri();

        protected static Uri ThemeUri(string name)
        {
            // Every theme here resolves inside this assembly. AvalonDock instead loads its Metro
            // theme from a separate theme assembly.
            return new Uri("/Xceed.Wpf.AvalonDock;component/Themes/Resources/" + name + ".xaml", UriKind.Relative);
        }
    }

    public class GenericTheme : Theme
    {
        public override Uri GetResourceUri() { return ThemeUri("Generic"); }
    }

    public class MetroTheme : Theme
    {
        public override Uri GetResourceUri() { return ThemeUri("Metro"); }
    }

    public class ExpressionDarkTheme : Theme
    {
        public override Uri GetResourceUri() { return ThemeUri("ExpressionDark"); }
    }

    public class ExpressionBlueTheme : Theme
    {
        public override Uri GetResourceUri() { return ThemeUri("ExpressionBlue"); }
    }

    public class ExpressionSilverTheme : Theme
    {
        public override Uri GetResourceUri() { return ThemeUri("ExpressionSilver"); }
    }
}
