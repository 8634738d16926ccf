/*
 * Resets the configuration's Mark to 0 and shows SelectRasterImageDovView docked vertically. With
 * Mark at 0, RasterDataToCurrentDbCommand does nothing until Mark is 1 again.
 */
using ICSharpCode.Core;
using EngineBase.GUI;
using RasterTransAddin.View;

namespace RasterTransAddin
{
    public class ReSelectFileCatalogCommand : AbstractCommand
    {
        public override void Run()
        {
            IWorkbench workbench = FluentWorkbench.Instance as IWorkbench;
            RasterTransAddin.View.SelectRasterImageDovView dovView = RasterTransAddin.View.SelectRasterImageDovView.GetInstance;
            EngineBase.Services.DbPath.Config.Mark = 0;
            workbench.ShowView(dovView, System.Windows.Controls.Orientation.Vertical);
        }

    }
}
