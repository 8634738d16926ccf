// Stand-in for ICSharpCode.Core.Fluent.TabService: builds the ribbon tabs of an add-in tree path
// (with their groups and buttons) and updates the text, state and style of tabs and contextual
// groups built so. Tabs whose codon has a contextualgroup attribute are put together into one
// contextual tab group per attribute value, in the place of the first of them.
using System.Collections;
using System.Collections.Generic;

namespace ICSharpCode.Core.Fluent
{
    public static class TabService
    {
        /// <summary>The ribbon tabs and contextual tab groups of the path (an empty list when it does not exist).</summary>
        public static IList CreateRibbonTabItems(object owner, string addInTreePath)
        {
            List<object> items = new List<object>();
            Dictionary<string, CoreContextualTabGroup> groups = new Dictionary<string, CoreContextualTabGroup>();
            foreach (object built in AddInTree.BuildItems<object>(addInTreePath, owner, false))
            {
                object item = ItemFactory.CreateMenuItem(built, null);
                CoreRibbonTabItem tab = item as CoreRibbonTabItem;
                string groupName = tab == null ? "" : tab.Codon["contextualgroup"];
                if (string.IsNullOrEmpty(groupName))
                {
                    items.Add(item);
                    continue;
                }
                CoreContextualTabGroup group;
                if (!groups.TryGetValue(groupName, out group))
                {
                    group = new CoreContextualTabGroup(groupName);
                    groups.Add(groupName, group);
                    items.Add(group);
                }
                group.Items.Add(tab);
            }
            UpdateStatus(items, ForceSetControlStatusType.Automatic);
            return items;
        }

        public static void UpdateText(IEnumerable tabItems)
        {
            CodonItemHelper.UpdateText(tabItems);
        }

        public static void UpdateStatus(IEnumerable tabItems, ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(tabItems, forceType);
        }

        public static void UpdateStyle(IEnumerable tabItems, string styleUri)
        {
            CodonItemHelper.UpdateStyle(tabItems, styleUri);
        }
    }
}
