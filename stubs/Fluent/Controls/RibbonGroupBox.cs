// Stand-in for Fluent.RibbonGroupBox: a titled group of controls on a ribbon tab.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class RibbonGroupBox : HeaderedItemsControl
    {
        static RibbonGroupBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(typeof(RibbonGroupBox)));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContentPresenter();
        }
    }
}
