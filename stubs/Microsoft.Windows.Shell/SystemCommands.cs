// Stand-in for Microsoft.Windows.Shell.SystemCommands (WPF Shell Integration Library): the window
// commands that custom window templates bind their caption buttons to, and the actions behind them.
using System;
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Windows.Shell
{
    public static class SystemCommands
    {
        static SystemCommands()
        {
            CloseWindowCommand = new RoutedCommand("CloseWindow", typeof(SystemCommands));
            MaximizeWindowCommand = new RoutedCommand("MaximizeWindow", typeof(SystemCommands));
            MinimizeWindowCommand = new RoutedCommand("MinimizeWindow", typeof(SystemCommands));
            RestoreWindowCommand = new RoutedCommand("RestoreWindow", typeof(SystemCommands));
            TopmostWindowCommand = new RoutedCommand("TopmostWindow", typeof(SystemCommands));
        }

        public static RoutedCommand CloseWindowCommand { get; private set; }
        public static RoutedCommand MaximizeWindowCommand { get; private set; }
        public static RoutedCommand MinimizeWindowCommand { get; private set; }
        public static RoutedCommand RestoreWindowCommand { get; private set; }
        public static RoutedCommand TopmostWindowCommand { get; private set; }

        public static void CloseWindow(Window window)
        {
            if (window == null) throw new ArgumentNullException("window");
            // The library posts the system close command to the window's message queue. Here Close
            // runs at once, before the call returns.
            window.Close();
        }

        public static void MaximizeWindow(Window window)
        {
            if (window == null) throw new ArgumentNullException("window");
            window.WindowState = WindowState.Maximized;
        }

        public static void MinimizeWindow(Window window)
        {
            if (window == null) throw new ArgumentNullException("window");
            window.WindowState = WindowState.Minimized;
        }

        public static void RestoreWindow(Window window)
        {
            if (window == null) throw new ArgumentNullException("window");
            window.WindowState = WindowState.Normal;
        }

        /// <summary>Toggles whether the window stays above the others.</summary>
        public static void TopmostWindow(Window window)
        {
            if (window == null) throw new ArgumentNullException("window");
            window.Topmost = !window.Topmost;
        }
    }
}
