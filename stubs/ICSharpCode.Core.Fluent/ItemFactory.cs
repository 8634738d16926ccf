// Part of the ICSharpCode.Core.Fluent stand-in: turns the descriptors the core's doozers build
// (MenuItem, ToolbarItem, Tab, Group, Tile, BackstageTab codons) into WPF and Fluent ribbon items.
// A <MenuItem>'s type attribute picks the control: Separator, Menu, Button (a ribbon button),
// otherwise a command item. Objects other doozers
// build are passed on as they are.
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace ICSharpCode.Core.Fluent
{
    internal static class ItemFactory
    {
        internal static IList CreateMenuItems(IEnumerable descriptors, UIElement inputBindingOwner)
        {
            List<object> items = new List<object>();
            if (descriptors == null)
                return items;
            foreach (object descriptor in descriptors)
            {
                object item = CreateMenuItem(descriptor, inputBindingOwner);
                if (item != null)
                    items.Add(item);
            }
            return items;
        }

        internal static object CreateMenuItem(object item, UIElement inputBindingOwner)
        {
            ItemDescriptor descriptor = item as ItemDescriptor;
            if (descriptor == null)
                return item;
            if (descriptor is ToolbarItemDescriptor)
                return CreateToolBarItem(descriptor);
            if (descriptor is TabItemDescriptor)
                return CreateRibbonTab(descriptor);
            if (descriptor is GroupItemDescriptor)
                return CreateRibbonGroup(descriptor);
            Codon codon = descriptor.Codon;
            object caller = descriptor.Caller;
            if (descriptor is TileItemDescriptor)
                return new Tile(codon, caller, descriptor.Conditions);
            if (descriptor is BackstageTabItemDescriptor)
                return new CoreBackstageTabItem(codon, caller, descriptor.Conditions);
            switch (codon["type"])
            {
                case "Separator":
                    return new ConditionalSeparator(codon, caller, false, descriptor.Conditions);
                case "Menu":
                    return new CoreMenu(codon, caller, descriptor.Conditions, CreateMenuItems(descriptor.SubItems, inputBindingOwner));
                case "Button":
                    return CreateRibbonButton(descriptor);
                default:
                    return new CoreMenuItem(codon, caller, descriptor.Conditions);
            }
        }

        internal static IList CreateToolBarItems(IEnumerable descriptors)
        {
            List<object> items = new List<object>();
            if (descriptors == null)
                return items;
            foreach (object descriptor in descriptors)
            {
                object item = CreateToolBarItem(descriptor);
                if (item != null)
                    items.Add(item);
            }
            return items;
        }

        internal static object CreateToolBarItem(object item)
        {
            ItemDescriptor descriptor = item as ItemDescriptor;
            if (descriptor == null)
                return item;
            if (descriptor.Codon["type"] == "Separator")
                return new ConditionalSeparator(descriptor.Codon, descriptor.Caller, true, descriptor.Conditions);
            return new ToolBarButton(descriptor.Codon, descriptor.Caller, descriptor.Conditions);
        }

        /// <summary>A tool bar from a codon whose sub-items are the bar's items.</summary>
        internal static ToolBarEx CreateToolBarEx(object item)
        {
            ItemDescriptor descriptor = item as ItemDescriptor;
            if (descriptor == null)
                return item as ToolBarEx;
            ToolBarEx bar = new ToolBarEx(descriptor.Codon, descriptor.Caller);
            foreach (object child in CreateToolBarItems(descriptor.SubItems))
                bar.Items.Add(child);
            return bar;
        }

        internal static object CreateRibbonTab(ItemDescriptor descriptor)
        {
            CoreRibbonTabItem tab = new CoreRibbonTabItem(descriptor.Codon, descriptor.Caller, descriptor.Conditions);
            foreach (object child in descriptor.SubItems)
            {
                ItemDescriptor groupDescriptor = child as ItemDescriptor;
                if (groupDescriptor != null)
                    tab.Groups.Add(CreateRibbonGroup(groupDescriptor));
                else if (child is global::Fluent.RibbonGroupBox)
                    tab.Groups.Add((global::Fluent.RibbonGroupBox)child);
            }
            return tab;
        }

        internal static CoreRibbonGroupBox CreateRibbonGroup(ItemDescriptor descriptor)
        {
            CoreRibbonGroupBox group = new CoreRibbonGroupBox(descriptor.Codon, descriptor.Caller, descriptor.Conditions);
            foreach (object child in descriptor.SubItems)
            {
                ItemDescriptor childDescriptor = child as ItemDescriptor;
                if (childDescriptor == null)
                    group.Items.Add(child);
                else if (childDescriptor.Codon["type"] == "Separator")
                    group.Items.Add(new ConditionalSeparator(childDescriptor.Codon, childDescriptor.Caller, true, childDescriptor.Conditions));
                else
                    group.Items.Add(CreateRibbonButton(childDescriptor));
            }
            return group;
        }

        internal static CoreRibbonButton CreateRibbonButton(ItemDescriptor descriptor)
        {
            CoreRibbonButton button = new CoreRibbonButton(descriptor.Codon, descriptor.Caller, descriptor.Conditions);
            FQuickAccessMenuItems.Add(button);
            return button;
        }
    }
}
