// Stand-in for the Fluent assembly attributes: the default styles of its controls are in
// Themes/Generic.xaml of this assembly.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
