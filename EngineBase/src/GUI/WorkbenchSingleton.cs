using System;
using System.Windows;
using System.Windows.Threading;
using EngineBase.Services.StatusBar;

namespace EngineBase.GUI
{
    /// <summary>
    /// Holds the application's main window, its workbench and its WPF Application, and runs
    /// calls on the main window's UI thread.
    /// </summary>
    public static class WorkbenchSingleton
    {
        /// <summary>
        /// Dictionaries every window of the application looks its styles up in.
        /// </summary>
        static readonly string[] themeDictionaries =
        {
            "/EngineBase;component/Themes/Generic.xaml",
            "/EngineBase;component/Themes/Colors/Generic.xaml"
        };

        public static Application MainAPP { get; private set; }

        public static Window MainWindow { get; private set; }

        public static IWorkbench Workbench { get; private set; }

        public static AppMainWindowStyles AppMainWindowStyle { get; private set; }

        /// <summary>
        /// The main window's status bar service; null until the window has loaded.
        /// </summary>
        public static IStatusBarService StatusBar
        {
            get { return Workbench == null ? null : Workbench.StatusBar; }
        }

        /// <summary>
        /// Creates the main window for the style and the Application that runs it. The window
        /// creates the Application itself (APP), so that it shuts the same one down on exit.
        /// </summary>
        public static void InitializeWorkbench(AppMainWindowStyles style)
        {
            AppMainWindowStyle = style;
            IWorkbench bench;
            if (style == AppMainWindowStyles.Modern)
                bench = WpfWorkbench.Instance;
            else
                bench = FluentWorkbench.Instance;
            MainAPP = bench.APP;
            foreach (string dictionary in themeDictionaries)
                MainAPP.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(dictionary, UriKind.Relative) });
            Workbench = bench;
            MainWindow = bench.MainWin;
        }

        static Dispatcher UIDispatcher
        {
            get { return MainWindow == null ? null : MainWindow.Dispatcher; }
        }

        /// <summary>
        /// Runs the method on the main window's thread and waits for it; before the window
        /// exists, or on that thread, it runs at once.
        /// </summary>
        public static void SafeThreadCall(Action method)
        {
            Dispatcher dispatcher = UIDispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                method();
            else
                dispatcher.Invoke(method);
        }

        public static void SafeThreadCall<A>(Action<A> method, A arg1)
        {
            SafeThreadCall(() => method(arg1));
        }

        public static void SafeThreadCall<A, B, C>(Action<A, B, C> method, A arg1, B arg2, C arg3)
        {
            SafeThreadCall(() => method(arg1, arg2, arg3));
        }

        /// <summary>
        /// Queues the method on the main window's thread and returns at once.
        /// </summary>
        public static void SafeThreadAsyncCall(Action method)
        {
            Dispatcher dispatcher = UIDispatcher;
            if (dispatcher == null)
                method();
            else
                dispatcher.BeginInvoke(method);
        }
    }
}
