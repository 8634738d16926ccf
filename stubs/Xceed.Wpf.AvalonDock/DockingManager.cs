// Stand-in for Xceed.Wpf.AvalonDock.DockingManager: the control that shows a layout model (its
// default style, in Themes/Generic.xaml, shows the root panel). Here it keeps the layout, the
// active content (a layout content or the object one shows), a floating window control per floating
// window of the layout, shown over the manager's window while the model holds content, and the
// theme.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Themes;

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : Control
    {
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register(
            "Layout", typeof(LayoutRoot), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, OnLayoutChanged, CoerceLayout));

        public static readonly DependencyProperty ActiveContentProperty = DependencyProperty.Register(
            "ActiveContent", typeof(object), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveContentChanged));

        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(
            "Theme", typeof(Theme), typeof(DockingManager), new FrameworkPropertyMetadata(null, OnThemeChanged));

        private readonly List<LayoutFloatingWindowControl> _floatingWindows = new List<LayoutFloatingWindowControl>();
        private bool _settingActiveContent;

        public event EventHandler ActiveContentChanged;

        static DockingManager()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DockingManager), new FrameworkPropertyMetadata(typeof(DockingManager)));
        }

        public DockingManager()
        {
            Layout = new LayoutRoot();
        }

        public LayoutRoot Layout
        {
            get { return (LayoutRoot)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        /// <summary>The active content: the Content of the active layout content (or the layout content itself).</summary>
        public object ActiveContent
        {
            get { return GetValue(ActiveContentProperty); }
            set { SetValue(ActiveContentProperty, value); }
        }

        public Theme Theme
        {
            get { return (Theme)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }

        /// <summary>The window controls of the layout's floating windows.</summary>
        public IEnumerable<LayoutFloatingWindowControl> FloatingWindows
        {
            get { return _floatingWindows; }
        }

        private static object CoerceLayout(DependencyObject d, object value)
        {
            return value ?? new LayoutRoot();
        }

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            LayoutRoot oldLayout = e.OldValue as LayoutRoot;
            LayoutRoot newLayout = e.NewValue as LayoutRoot;
            if (oldLayout != null && oldLayout.Manager == manager)
                oldLayout.Manager = null;
            manager.CloseFloatingWindows(c => true);
            if (newLayout != null)
            {
                newLayout.Manager = manager;
                foreach (LayoutFloatingWindow window in newLayout.FloatingWindows)
                    manager.AddFloatingWindow(window);
            }
            manager.OnLayoutActiveContentChanged();
        }

        private static void OnActiveContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            if (!manager._settingActiveContent)
            {
                object value = e.NewValue;
                LayoutContent content = value as LayoutContent;
                if (content == null && value != null)
                    content = manager.Layout.Descendents().OfType<LayoutContent>().FirstOrDefault(c => c.Content == value);
                manager._settingActiveContent = true;
                try
                {
                    manager.Layout.ActiveContent = content;
                    // Like the manager's own updates, ActiveContent holds what the layout content
                    // shows; setting it again raises ActiveContentChanged once.
                    object shown = content == null ? value : (content.Content ?? content);
                    if (shown != value)
                    {
                        manager.ActiveContent = shown;
                        return;
                    }
                }
                finally
                {
                    manager._settingActiveContent = false;
                }
            }
            if (manager.ActiveContentChanged != null)
                manager.ActiveContentChanged(manager, EventArgs.Empty);
        }

        /// <summary>Called by the layout when its active content changed in the model.</summary>
        internal void OnLayoutActiveContentChanged()
        {
            if (_settingActiveContent)
                return;
            LayoutContent content = Layout == null ? null : Layout.ActiveContent;
            _settingActiveContent = true;
            try
            {
                ActiveContent = content == null ? null : (content.Content ?? content);
            }
            finally
            {
                _settingActiveContent = false;
            }
        }

        /// <summary>Called by the layout when floating windows were added or removed.</summary>
        internal void OnLayoutFloatingWindowsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                CloseFloatingWindows(c => true);
                foreach (LayoutFloatingWindow window in Layout.FloatingWindows)
                    AddFloatingWindow(window);
                return;
            }
            if (e.OldItems != null)
                foreach (LayoutFloatingWindow window in e.OldItems)
                    CloseFloatingWindows(c => c.Model == window);
            if (e.NewItems != null)
                foreach (LayoutFloatingWindow window in e.NewItems)
                    AddFloatingWindow(window);
        }

        /// <summary>
        /// Makes the window control of a floating window model and shows it over the manager's
        /// window, unless the model holds no content yet (a caller that fills it later floats the
        /// content into a new one).
        /// </summary>
        private void AddFloatingWindow(LayoutFloatingWindow window)
        {
            LayoutFloatingWindowControl control = window is LayoutAnchorableFloatingWindow
                ? (LayoutFloatingWindowControl)new LayoutAnchorableFloatingWindowControl((LayoutAnchorableFloatingWindow)window)
                : new LayoutDocumentFloatingWindowControl((LayoutDocumentFloatingWindow)window);
            _floatingWindows.Add(control);
            if (window.Descendents().OfType<LayoutContent>().Any())
            {
                control.Owner = Window.GetWindow(this);
                control.ShowInTaskbar = false;
                control.Show();
            }
        }

        private void CloseFloatingWindows(Predicate<LayoutFloatingWindowControl> match)
        {
            foreach (LayoutFloatingWindowControl control in _floatingWindows.FindAll(match))
                if (control.IsVisible)
                    control.Close();
            _floatingWindows.RemoveAll(match);
        }

        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            Theme oldTheme = e.OldValue as Theme;
            Theme newTheme = e.NewValue as Theme;
            if (oldTheme != null)
            {
                ResourceDictionary old = manager.Resources.MergedDictionaries.FirstOrDefault(r => r.Source == oldTheme.GetResourceUri());
                if (old != null)
                    manager.Resources.MergedDictionaries.Remove(old);
            }
            if (newTheme != null)
                manager.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = newTheme.GetResourceUri() });
        }
    }
}
