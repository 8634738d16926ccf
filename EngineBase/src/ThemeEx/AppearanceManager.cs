namespace EngineBase.ThemeEx
{
    /// <summary>
    /// The application's appearance (theme) manager. SimpleWindow names it in a using alias only;
    /// no caller uses a member of it.
    /// </summary>
    public class AppearanceManager
    {
    }
}
