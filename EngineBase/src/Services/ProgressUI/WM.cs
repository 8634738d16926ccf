namespace EngineBase.Services.ProgressUI
{
    /// <summary>
    /// Window messages the progress windows' message hooks test for.
    /// </summary>
    internal enum WM
    {
        CLOSE = 0x0010
    }
}
