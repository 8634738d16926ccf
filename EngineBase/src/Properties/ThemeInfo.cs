using System.Windows;

// The default styles of EngineBase's templated controls are in Themes/Generic.xaml of this
// assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
