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
    /// The status bar service of the Fluent main window: WpfStatusBarService's.
    /// </summary>
    public class FluentStatusBarService : WpfStatusBarService, IStatusBarService
    {
        public FluentStatusBarService(FluentBaseStatusBar _statusBar)
            : base(_statusBar)
        {
        }
    }
}
