// Stand-in for Fluent.Backstage, Fluent.BackstageTabControl and Fluent.BackstageTabItem: the
// application menu (a header and a content that opens over the window), the tab control it
// usually holds and that control's tabs.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class Backstage : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(Backstage), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(Backstage),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static Backstage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(typeof(Backstage)));
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// IsOpen only stores the value here; Fluent's Backstage opens or closes its content over
        /// the window when it changes.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
    }

    public class BackstageTabControl : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new BackstageTabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is BackstageTabItem || item is UIElement;
        }
    }

    public class BackstageTabItem : TabItem
    {
    }
}
