// Stand-in for ICSharpCode.ShapeFileTools (shape file tools): the program only imports the
// namespace and calls nothing in it, so it holds only what lets that using directive compile.
namespace ICSharpCode.ShapeFileTools
{
    /// <summary>
    /// Gives the namespace a type, so that "using ICSharpCode.ShapeFileTools;" compiles.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
