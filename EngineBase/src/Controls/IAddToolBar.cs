using System.Windows.Controls;
using ICSharpCode.Core.Fluent;

namespace EngineBase.Controls
{
    /// <summary>
    /// A container the tool bars dock in.
    /// </summary>
    public interface IAddToolBar
    {
        void Add(ContainerDock dock, ToolBar bar, bool loadHistoryDockInfo = false);

        void Remove(ToolBar bar);
    }

    /// <summary>
    /// A control that restyles itself for a theme.
    /// </summary>
    public interface IStyleUpdate
    {
        void UpdateStyle(ThemeType theme);
    }
}
