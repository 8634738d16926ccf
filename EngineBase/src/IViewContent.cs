using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.Core;
using EngineBase.Services.StatusBar;

namespace EngineBase
{
    /// <summary>
    /// A view that the main window hosts in a document or anchorable pane. Window is the
    /// LayoutContent the window docks.
    /// </summary>
    public interface IViewContent : IDisposable
    {
        string Title { get; set; }

        object Control { get; }

        object Window { get; }

        object InitiallyFocusedControl { get; }

        ImageSource Icon { get; set; }

        FileName PrimaryFileName { get; }

        void SwitchView(int viewNumber);

        void SelectControl();
    }

    public delegate void ViewContentEventHandler(object sender, ViewContentEventArgs e);

    public class ViewContentEventArgs : EventArgs
    {
        public ViewContentEventArgs(IViewContent content)
        {
            this.Content = content;
        }

        public IViewContent Content { get; private set; }
    }

    /// <summary>
    /// A view shown as a document.
    /// </summary>
    public interface IDocView
    {
        bool ViewClose(bool force = false);
    }

    /// <summary>
    /// The controls of a main window that are refreshed on command, theme and language changes.
    /// </summary>
    public interface IUpdate
    {
        void UpdateControlmStatus();

        void UpdateControlsStyle(string StyleStr);

        void UpdateControlsText();

        void UpdateSystemTheme();
    }

    /// <summary>
    /// What every main window (Fluent, menu-and-tool-bar) offers to the views and commands.
    /// </summary>
    public interface IMainWindow
    {
        Window MainWin { get; }

        System.Windows.Threading.Dispatcher SynchronizingObject { get; }

        IStatusBarService StatusBar { get; }

        double AnchorDockWidth { set; }

        object ActiveContent { get; }

        IViewContent ActiveViewContent { get; }

        ICollection<IViewContent> ViewContentCollection { get; }

        Xceed.Wpf.AvalonDock.DockingManager DockingManager { get; }

        string Text { get; set; }

        object DockToolContainer { get; }

        bool IsRibbonMenuOpen { get; set; }

        void ShowView(IViewContent content, Orientation orientation = Orientation.Horizontal, bool newPanelGroup = false, bool newPanel = false);

        void ShowView(IViewContent content, bool switchToOpenedView, Orientation orientation = Orientation.Horizontal, bool newPanelGroup = false, bool newPanel = false);

        void CloseAllViews(bool force);

        ICollection<IViewContent> GetViews(string viewName);

        void SetStatusItemMouseDownCommand(Action<object> execute);

        event EventHandler ActiveContentChanged;

        event EventHandler ActiveViewContentChanged;

        event ViewContentEventHandler ViewOpened;

        event ViewContentEventHandler ViewClosed;
    }
}
