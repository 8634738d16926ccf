using System.Windows.Controls;

namespace EngineBase.Controls
{
    /// <summary>
    /// One step of a breadcrumb path: a header and the items below it.
    /// </summary>
    public class BreadcrumbItem : HeaderedItemsControl
    {
    }
}
