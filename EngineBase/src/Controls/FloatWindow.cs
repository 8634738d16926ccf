namespace EngineBase.Controls
{
    /// <summary>
    /// A free-standing tool window of the program, styled as a WindowEx; UpdateStyle is
    /// overridden by the windows that restyle for a theme.
    /// </summary>
    public class FloatWindow : WindowEx, IStyleUpdate
    {
    }
}
