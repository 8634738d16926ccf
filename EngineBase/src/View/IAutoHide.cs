namespace EngineBase.View
{
    /// <summary>
    /// An anchorable view that can collapse to its side of the main window.
    /// </summary>
    public interface IAutoHide
    {
        bool IsAutoHide { get; set; }

        void AutoHide();

        bool ViewClose(bool force);
    }
}
