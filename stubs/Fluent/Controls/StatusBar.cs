// Stand-in for Fluent.StatusBar and Fluent.StatusBarItem: the ribbon window's status bar and its
// items; an item shows Value when it has no other content.
using System.Windows;

namespace Fluent
{
    public class StatusBar : System.Windows.Controls.Primitives.StatusBar
    {
    }

    public class StatusBarItem : System.Windows.Controls.Primitives.StatusBarItem
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(string), typeof(StatusBarItem), new FrameworkPropertyMetadata(null, OnValueChanged));

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StatusBarItem item = (StatusBarItem)d;
            if (item.Content == null || item.Content is string)
                item.Content = e.NewValue;
        }
    }
}
