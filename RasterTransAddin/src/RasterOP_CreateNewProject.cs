/*
 * Each time the command runs, it shows the shared NewProjectView docked vertically on
 * FluentWorkbench.Instance.
 */
using ICSharpCode.Core;
using EngineBase.GUI;
using RasterTransAddin.View;

namespace RasterTransAddin
{
    public class RasterOP_CreateNewProject : AbstractCommand
    {
        public override void Run()
        {
            IWorkbench workbench = FluentWorkbench.Instance;
            NewProjectView dovView = NewProjectView.GetInstance;
            workbench.ShowView(dovView, System.Windows.Controls.Orientation.Vertical);
           

        }

    }
}
