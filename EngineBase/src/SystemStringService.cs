using ICSharpCode.Core;

namespace EngineBase
{
    /// <summary>
    /// The program's display strings, in the current language, from the string resources the
    /// parts register with the resource service; a key that is not registered comes back as
    /// "${res:key}", as the core's StringParser leaves it.
    /// </summary>
    public static class SystemStringService
    {
        public static string GetResourceString(string key)
        {
            return StringParser.Parse("${res:" + key + "}");
        }
    }
}
