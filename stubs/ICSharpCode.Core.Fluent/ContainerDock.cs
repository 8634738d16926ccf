// Stand-in for ICSharpCode.Core.Fluent.ContainerDock: where a tool bar sits in the tool container.
// Both and Vertical are the names the tool manager's list uses for a floating horizontal and a
// floating vertical bar, and Float is a floating (horizontal) bar, so they share those values.
namespace ICSharpCode.Core.Fluent
{
    public enum ContainerDock
    {
        Top,
        Bottom,
        Left,
        Right,
        FloatHorizontal,
        FloatVertical,
        Float = FloatHorizontal,
        Both = FloatHorizontal,
        Vertical = FloatVertical
    }
}
