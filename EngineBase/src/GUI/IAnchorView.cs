namespace EngineBase.GUI
{
    /// <summary>
    /// Side of the main window an anchorable view docks to.
    /// </summary>
    public enum EnumAnchorLayoutSide
    {
        Left,
        Right,
        Top,
        Bottom,
        Float
    }

    /// <summary>
    /// A view shown in an anchorable pane.
    /// </summary>
    public interface IAnchorView
    {
        EnumAnchorLayoutSide AnchorSide { get; set; }
    }
}
