/*
 * Shows the shared F2xTranformToShpDovView, docked horizontally, on the owning FluentWorkbench;
 * RasterOPTab_TranForm_DCLX opens the same view.
 */
using ICSharpCode.Core;
using EngineBase.GUI;
using RasterTransAddin.View;

namespace RasterTransAddin
{
    public class RasterOPTab_SurveyLine : AbstractCommand
    {
        public override void Run()
        {
            FluentWorkbench workbench = (FluentWorkbench)Owner;
            F2xTranformToShpDovView dovView = F2xTranformToShpDovView.GetInstance;
            workbench.ShowView(dovView, System.Windows.Controls.Orientation.Horizontal);
        }

    }
}
