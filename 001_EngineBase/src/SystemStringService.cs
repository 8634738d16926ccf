using ICSharpCode.Core;

namespace EngineBase
{
    /// <summary>
    /// The program's display strings, in the current language, from the string resources the
    /// parts register with the resource service.
    /// </summary>
    public static class SystemStringService
    {
        public static string GetResourceString(string key)
        {
            return ResourceService.GetString(key);
        }
    }
}
