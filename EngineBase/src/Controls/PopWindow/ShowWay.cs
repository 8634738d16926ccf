namespace EngineBase.Controls.PopWindow
{
    /// <summary>
    /// How a notice window comes in: fading in, sliding up, or both at once.
    /// </summary>
    public enum ShowWay
    {
        UpDown,
        Fade,
        TwoWay
    }

    /// <summary>
    /// Run when the link of a notice window is clicked.
    /// </summary>
    public delegate void ClickOnTip();
}
