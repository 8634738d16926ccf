/*
 * Shows the shared BuildNewProjectDovView, docked horizontally, on the workbench that owns this
 * command; Owner is cast to FluentWorkbench.
 */
using ICSharpCode.Core;
using EngineBase.GUI;
using RasterTransAddin.View;

namespace RasterTransAddin
{
    public class RasterOPTab_OneClickCreateNewProject : AbstractCommand
    {
        public override void Run()
        {
            FluentWorkbench workbench = (FluentWorkbench)Owner;
            BuildNewProjectDovView dovView = BuildNewProjectDovView.GetInstance;
            workbench.ShowView(dovView, System.Windows.Controls.Orientation.Horizontal);

        }
    }
}
