// Stand-in for ICSharpCode.Core.Fluent.FToolBarExtension: a tool bar carried by drag and drop
// between the tool container's trays.
namespace ICSharpCode.Core.Fluent
{
    public class FToolBarExtension : ToolBarEx
    {
    }
}
