// Stand-in for Fluent.MenuItem and Fluent.QuickAccessMenuItem: a ribbon menu item and a quick
// access toolbar entry pointing at a ribbon control.
using System.Windows;

namespace Fluent
{
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }

    public class QuickAccessMenuItem : MenuItem
    {
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            "Target", typeof(UIElement), typeof(QuickAccessMenuItem), new FrameworkPropertyMetadata(null));

        static QuickAccessMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(QuickAccessMenuItem), new FrameworkPropertyMetadata(typeof(QuickAccessMenuItem)));
        }

        public QuickAccessMenuItem()
        {
            IsCheckable = true;
        }

        /// <summary>The ribbon control the entry puts on the quick access toolbar.</summary>
        public UIElement Target
        {
            get { return (UIElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
    }
}
