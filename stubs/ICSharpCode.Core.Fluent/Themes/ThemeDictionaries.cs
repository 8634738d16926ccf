// Stand-in for ICSharpCode.Core.Fluent.Themes: the callers import the namespace; here it names the
// style dictionary this assembly ships.
using System;

namespace ICSharpCode.Core.Fluent.Themes
{
    public static class ThemeDictionaries
    {
        /// <summary>The dictionary with the CustomizeMenuItem style.</summary>
        public static readonly Uri CustomizeGeneric = new Uri("pack://application:,,,/ICSharpCode.Core.Fluent;component/themes/CustomizeGeneric.xaml", UriKind.Absolute);
    }
}
