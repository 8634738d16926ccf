// Stand-in for ICSharpCode.Core.Fluent.ToolBarService: builds tool bars and tool bar items from
// add-in tree paths and updates the text, state and style of items built so.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.Core.Fluent
{
    public static class ToolBarService
    {
        /// <summary>The tool bar items of the path (an empty list when it does not exist).</summary>
        public static IList CreateToolBarItems(UIElement inputBindingOwner, object owner, string addInTreePath)
        {
            IList items = ItemFactory.CreateToolBarItems(AddInTree.BuildItems<object>(addInTreePath, owner, false));
            UpdateStatus(items, ForceSetControlStatusType.Automatic);
            return items;
        }

        /// <summary>One tool bar holding the items of the path.</summary>
        public static ToolBar CreateToolBar(UIElement inputBindingOwner, object owner, string addInTreePath)
        {
            ToolBarEx bar = new ToolBarEx();
            foreach (object item in CreateToolBarItems(inputBindingOwner, owner, addInTreePath))
                bar.Items.Add(item);
            return bar;
        }

        /// <summary>
        /// The tool bars of the path: each codon there is a bar (id = Name, label = Header, dock
        /// attribute = Dock) whose sub-items are its tools.
        /// </summary>
        public static IList CreateToolBarExs(UIElement inputBindingOwner, object owner, string addInTreePath)
        {
            List<ToolBarEx> bars = new List<ToolBarEx>();
            foreach (object descriptor in AddInTree.BuildItems<object>(addInTreePath, owner, false))
            {
                ToolBarEx bar = ItemFactory.CreateToolBarEx(descriptor);
                if (bar == null)
                    continue;
                bar.UpdateStatus(ForceSetControlStatusType.Automatic);
                bars.Add(bar);
            }
            return bars;
        }

        public static void UpdateText(IEnumerable toolBarItems)
        {
            CodonItemHelper.UpdateText(toolBarItems);
        }

        public static void UpdateStatus(IEnumerable toolBarItems, ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(toolBarItems, forceType);
        }

        public static void UpdateStyle(IEnumerable toolBarItems, string styleUri)
        {
            CodonItemHelper.UpdateStyle(toolBarItems, styleUri);
        }
    }
}
