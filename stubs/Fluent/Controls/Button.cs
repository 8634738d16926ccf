// Stand-in for Fluent.Button: a ribbon button with a header, a small and a large icon and the
// size it is shown in.
using System.Windows;

namespace Fluent
{
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(Button), new FrameworkPropertyMetadata(null, OnHeaderChanged));

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon", typeof(object), typeof(Button), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty LargeIconProperty = DependencyProperty.Register(
            "LargeIcon", typeof(object), typeof(Button), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
            "Size", typeof(RibbonControlSize), typeof(Button), new FrameworkPropertyMetadata(RibbonControlSize.Large));

        static Button()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(typeof(Button)));
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public object LargeIcon
        {
            get { return GetValue(LargeIconProperty); }
            set { SetValue(LargeIconProperty, value); }
        }

        public RibbonControlSize Size
        {
            get { return (RibbonControlSize)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The header is the content, which the template shows beside (or, when Large, under) the icon.
            Button button = (Button)d;
            // Header is copied into Content only while Content is empty or still the previous
            // header, so content set directly is kept; Fluent's own button shows Header through
            // its template and leaves Content alone.
            if (button.Content == null || button.Content == e.OldValue)
                button.Content = e.NewValue;
        }
    }
}
