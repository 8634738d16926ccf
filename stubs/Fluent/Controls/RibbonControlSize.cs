// Stand-in for Fluent.RibbonControlSize: the sizes a ribbon control (or tile) is shown in.
namespace Fluent
{
    public enum RibbonControlSize
    {
        Large,
        Middle,
        Small,
        Mini
    }
}
