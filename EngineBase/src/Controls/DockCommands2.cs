using System.Windows.Controls;
using ICSharpCode.Core.Fluent;

namespace EngineBase.Controls
{
    /// <summary>
    /// The dock helpers of DockCommands for a ToolContainer2: each puts the bar on one side of
    /// the container through IAddToolBar.Add.
    /// </summary>
    public static class DockCommands2
    {
        public static void DockTop(ToolContainer2 conainer, ToolBar bar)
        {
            ((IAddToolBar)conainer).Add(ContainerDock.Top, bar, false);
        }

        public static void DockLeft(ToolContainer2 conainer, ToolBar bar)
        {
            ((IAddToolBar)conainer).Add(ContainerDock.Left, bar, false);
        }

        public static void DockRight(ToolContainer2 conainer, ToolBar bar)
        {
            ((IAddToolBar)conainer).Add(ContainerDock.Right, bar, false);
        }

        public static void DockBottom(ToolContainer2 conainer, ToolBar bar)
        {
            ((IAddToolBar)conainer).Add(ContainerDock.Bottom, bar, false);
        }

        public static void DockFloat(ToolContainer2 conainer, ToolBar bar)
        {
            ((IAddToolBar)conainer).Add(ContainerDock.Float, bar, false);
        }
    }
}
