using System.Collections.Generic;
using System.Windows;

namespace EngineBase.GUI
{
    /// <summary>
    /// The main window as the add-ins see it (FluentWorkbench, WpfWorkbench).
    /// </summary>
    public interface IWorkbench : IMainWindow
    {
        Application APP { get; }

        bool CloseContent();

        ICollection<IViewContent> GetViews(string viewName, string dllFilePath);

        void APPExitAndSaveLayout(bool force = false, bool exitApp = true);

        void SetStatusDefaultInfo(string info);
    }

    /// <summary>
    /// The main window kinds WorkbenchSingleton can start. FluentMainWindow is the Fluent
    /// window under the name the start-up passes.
    /// </summary>
    public enum AppMainWindowStyles
    {
        Fluent,
        Modern,
        FluentMainWindow = Fluent
    }

    /// <summary>
    /// The anchorable pane group kept for each side of the main window, so that later views
    /// docked to that side join it.
    /// </summary>
    public static class LayoutAnchorablePanelGroupTELSAVEL
    {
        public static Xceed.Wpf.AvalonDock.Layout.LayoutAnchorablePaneGroup LeftAnchorablePanelGroup { get; set; }

        public static Xceed.Wpf.AvalonDock.Layout.LayoutAnchorablePaneGroup RightAnchorablePanelGroup { get; set; }

        public static Xceed.Wpf.AvalonDock.Layout.LayoutAnchorablePaneGroup TopAnchorablePanelGroup { get; set; }

        public static Xceed.Wpf.AvalonDock.Layout.LayoutAnchorablePaneGroup BottomAnchorablePanelGroup { get; set; }
    }
}
