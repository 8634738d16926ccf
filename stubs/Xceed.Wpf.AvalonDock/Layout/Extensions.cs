// Stand-in for Xceed.Wpf.AvalonDock.Layout.Extensions: walks of the layout model.
using System.Collections.Generic;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public static class Extensions
    {
        /// <summary>Every element below the given one, depth first.</summary>
        public static IEnumerable<ILayoutElement> Descendents(this ILayoutElement element)
        {
            ILayoutContainer container = element as ILayoutContainer;
            if (container == null)
                yield break;
            foreach (ILayoutElement child in new List<ILayoutElement>(container.Children))
            {
                yield return child;
                foreach (ILayoutElement descendent in child.Descendents())
                    yield return descendent;
            }
        }
    }
}
