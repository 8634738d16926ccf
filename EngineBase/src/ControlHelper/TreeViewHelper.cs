/*
 * Attached properties give a TreeView a list of selected items. Turning EnableMultiSelect on
 * subscribes a handler to the tree's SelectedItemChanged event; turning it off unsubscribes the
 * handler and empties the list. The list is created on first read and stored on the tree itself,
 * so each tree keeps its own.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EngineBase.ControlHelper
{
    /// <summary>
    /// Lets a TreeView keep several selected items: with EnableMultiSelect set, a selection made
    /// with Ctrl held adds the item to (or takes it from) SelectedItems, any other selection
    /// makes it the only one.
    /// </summary>
    public static class TreeViewHelper
    {
        public static readonly DependencyProperty EnableMultiSelectProperty =
            DependencyProperty.RegisterAttached("EnableMultiSelect", typeof(bool), typeof(TreeViewHelper),
            new FrameworkPropertyMetadata(false, OnEnableMultiSelectChanged));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems", typeof(IList), typeof(TreeViewHelper));

        public static bool GetEnableMultiSelect(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableMultiSelectProperty);
        }

        public static void SetEnableMultiSelect(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableMultiSelectProperty, value);
        }

        public static IList GetSelectedItems(DependencyObject obj)
        {
            IList items = (IList)obj.GetValue(SelectedItemsProperty);
            // The list is created on demand so callers never receive null; once stored, the same
            // list is returned on later reads.
            if (items == null)
            {
                items = new List<object>();
                obj.SetValue(SelectedItemsProperty, items);
            }
            return items;
        }

        static void OnEnableMultiSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeView tree = d as TreeView;
            // On any element other than a TreeView the property has no effect.
            if (tree == null)
                return;
            // The change callback runs only when the value actually changes, so each switch
            // between true and false adds or removes the handler once.
            if ((bool)e.NewValue)
                tree.SelectedItemChanged += Tree_SelectedItemChanged;
            else
            {
                tree.SelectedItemChanged -= Tree_SelectedItemChanged;
                GetSelectedItems(tree).Clear();
            }
        }

        static void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            IList items = GetSelectedItems((TreeView)sender);
            // A null new value leaves the list untouched.
            if (e.NewValue == null)
                return;
            // Example: with A in the list, selecting B with Ctrl held gives A and B, selecting A
            // again with Ctrl held leaves only B, and a plain selection of C leaves only C.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (items.Contains(e.NewValue))
                    items.Remove(e.NewValue);
                else
                    items.Add(e.NewValue);
            }
            else
            {
                items.Clear();
                items.Add(e.NewValue);
            }
        }
    }
}
