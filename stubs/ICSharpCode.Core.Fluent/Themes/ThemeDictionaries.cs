// Stand-in for the namespace ICSharpCode.Core.Fluent.Themes: the callers import it without using a
// type of it, so it holds only this empty class (the styles are in themes/CustomizeGeneric.xaml).
namespace ICSharpCode.Core.Fluent.Themes
{
    internal static class ThemeDictionaries
    {
    }
}
