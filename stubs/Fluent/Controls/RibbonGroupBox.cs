// Stand-in for Fluent.RibbonGroupBox: a titled group of controls on a ribbon tab.
using System.Windows.Controls;

namespace Fluent
{
    public class RibbonGroupBox : HeaderedItemsControl
    {
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new ContentPresenter();
        }
    }
}
