// Stand-in for the namespace ICSharpCode.Core.Fluent.ViewModels: WpfWorkbench imports it without
// using a type of it, so it holds only this empty class (a namespace of a referenced assembly
// exists only through a type in it).
namespace ICSharpCode.Core.Fluent.ViewModels
{
    internal static class NamespaceDoc
    {
    }
}
