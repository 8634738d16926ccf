// Stand-in for AvalonDock's panel and pane controls (LayoutPanelControl, LayoutDocumentPaneControl,
// LayoutAnchorablePaneControl), which Themes/Generic.xaml uses to show the layout model.
// LayoutGroupPanel lays out the children of a layout group (the item containers of the group's
// ItemsControl, each holding one element) side by side, or one above the other when the group is
// vertical: a child of fixed DockWidth (DockHeight) takes it, the others share the rest by their
// stars, and one that shows nothing (an empty pane) takes no room. LayoutPaneControl is a pane's
// tabs: while the keyboard focus is in it (the user clicked or typed there), its selected tab is
// the layout's active content; an empty pane is collapsed.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class LayoutGroupPanel : Panel
    {
        private bool Vertical
        {
            get
            {
                ILayoutOrientableGroup group = DataContext as ILayoutOrientableGroup;
                return group != null && group.Orientation == Orientation.Vertical;
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(availableSize);
            Size desired = new Size();
            Rect[] slots = Slots(availableSize);
            for (int i = 0; i < slots.Length; i++)
            {
                InternalChildren[i].Measure(slots[i].Size);
                Size size = InternalChildren[i].DesiredSize;
                desired = Vertical
                    ? new Size(Math.Max(desired.Width, size.Width), desired.Height + size.Height)
                    : new Size(desired.Width + size.Width, Math.Max(desired.Height, size.Height));
            }
            return desired;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect[] slots = Slots(finalSize);
            for (int i = 0; i < slots.Length; i++)
                InternalChildren[i].Arrange(slots[i]);
            return finalSize;
        }

        private Rect[] Slots(Size size)
        {
            bool vertical = Vertical;
            GridLength[] lengths = new GridLength[InternalChildren.Count];
            double room = vertical ? size.Height : size.Width, stars = 0;
            for (int i = 0; i < lengths.Length; i++)
            {
                UIElement child = InternalChildren[i];
                ILayoutPositionableElement element = ((FrameworkElement)child).DataContext as ILayoutPositionableElement;
                lengths[i] = child.DesiredSize == new Size() ? new GridLength(0)
                    : element == null ? new GridLength(1, GridUnitType.Star)
                    : vertical ? element.DockHeight : element.DockWidth;
                if (lengths[i].IsAbsolute)
                    room -= lengths[i].Value;
                else
                    stars += lengths[i].Value;
            }
            Rect[] slots = new Rect[lengths.Length];
            double offset = 0;
            for (int i = 0; i < lengths.Length; i++)
            {
                double extent = lengths[i].IsAbsolute ? lengths[i].Value : Math.Max(room, 0) * lengths[i].Value / stars;
                slots[i] = vertical ? new Rect(0, offset, size.Width, extent) : new Rect(offset, 0, extent, size.Height);
                offset += extent;
            }
            return slots;
        }
    }

    public class LayoutPaneControl : TabControl
    {
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            Visibility = Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            Activate();
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            Activate();
        }

        private void Activate()
        {
            LayoutContent content = SelectedItem as LayoutContent;
            if (IsKeyboardFocusWithin && content != null && content.Root != null)
                content.Root.ActiveContent = content;
        }
    }
}
