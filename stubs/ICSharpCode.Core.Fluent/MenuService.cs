// Stand-in for ICSharpCode.Core.Fluent.MenuService: builds the menu items of an add-in tree path
// (menu items, file menu tabs, tiles), the file menu's tab control and context menus, and updates
// the text, state and style of items built so.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.Core.Fluent
{
    public static class MenuService
    {
        /// <summary>
        /// The items of the path (an empty list when it does not exist), with their current text
        /// and state. Shortcuts of command items are bound on inputBindingOwner. activationMethod and
        /// immediatelyExpandMenuBuildersForShortcuts are not used by this core.
        /// </summary>
        public static IList CreateMenuItems(UIElement inputBindingOwner, object owner, string addInTreePath, string activationMethod, bool immediatelyExpandMenuBuildersForShortcuts)
        {
            IList items = ItemFactory.CreateMenuItems(AddInTree.BuildItems<object>(addInTreePath, owner, false), inputBindingOwner);
            UpdateStatus(items, ForceSetControlStatusType.Automatic);
            return items;
        }

        /// <summary>The file menu (backstage) tab control holding the items of the path.</summary>
        public static global::Fluent.BackstageTabControl CreateTabMenuItems(UIElement inputBindingOwner, object owner, string addInTreePath, string activationMethod, bool immediatelyExpandMenuBuildersForShortcuts)
        {
            global::Fluent.BackstageTabControl tabControl = new global::Fluent.BackstageTabControl();
            foreach (object item in CreateMenuItems(inputBindingOwner, owner, addInTreePath, activationMethod, immediatelyExpandMenuBuildersForShortcuts))
                tabControl.Items.Add(item);
            return tabControl;
        }

        private static ContextMenu CreateContextMenu(UIElement inputBindingOwner, object owner, string addInTreePath)
        {
            ContextMenu menu = new ContextMenu();
            foreach (object item in CreateMenuItems(inputBindingOwner, owner, addInTreePath, null, false))
                menu.Items.Add(item);
            return menu;
        }

        /// <summary>Opens the context menu of the path at the parent element.</summary>
        public static void ShowContextMenu(UIElement parent, object owner, string addInTreePath)
        {
            ContextMenu menu = CreateContextMenu(parent, owner, addInTreePath);
            menu.PlacementTarget = parent;
            menu.IsOpen = true;
        }

        /// <summary>A label with '&amp;' access keys as WPF's '_' ones (a literal '_' doubled).</summary>
        public static string ConvertLabel(string label)
        {
            if (label == null)
                return null;
            return label.Replace("_", "__").Replace("&", "_");
        }

        public static void UpdateText(IEnumerable menuItems)
        {
            CodonItemHelper.UpdateText(menuItems);
        }

        public static void UpdateStatus(IEnumerable menuItems, ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(menuItems, forceType);
        }

        public static void UpdateStyle(IEnumerable menuItems, string styleUri)
        {
            CodonItemHelper.UpdateStyle(menuItems, styleUri);
        }
    }
}
