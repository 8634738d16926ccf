using EngineBase.GUI;

namespace EngineBase.Services.StatusBar
{
    /// <summary>
    /// The items of the Fluent main window's status bar. The window gives them the names that
    /// WpfBaseStatusBar looks for, except StatusPanel (the mode), which it has not.
    /// </summary>
    public class FluentBaseStatusBar : WpfBaseStatusBar
    {
        public FluentBaseStatusBar(Fluent.StatusBar bar)
            : base(bar)
        {
        }
    }

    /// <summary>
    /// The status bar service of the Fluent main window: WpfStatusBarService's, except that the
    /// online mode is shown in the JobName item, as the Fluent bar has no mode item.
    /// </summary>
    public class FluentStatusBarService : WpfStatusBarService, IStatusBarService
    {
        readonly FluentBaseStatusBar statusBar;

        public FluentStatusBarService(FluentBaseStatusBar _statusBar)
            : base(_statusBar)
        {
            this.statusBar = _statusBar;
        }

        public new void SetOnlineMode(bool onlineMode)
        {
            statusBar.JobNameOtherPosition.Content = onlineMode ? SystemStringService.GetResourceString("StatusBarService.Modes.Online")
                : SystemStringService.GetResourceString("StatusBarService.Modes.Offline");
        }
    }
}
