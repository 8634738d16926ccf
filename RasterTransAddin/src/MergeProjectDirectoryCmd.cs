/*
 * Docks the mobile terminal data view on the workbench, and refreshes that view every five seconds
 * once the command has an owner. Run sets the dock width to 360 before it shows the view
 * horizontally. The timer started in OnOwnerChanged passes each refresh through SafeThreadCall on
 * the workbench.
 */
using System;
using ICSharpCode.Core;
using EngineBase.Util;
using RasterTransAddin.MobileTerminal;
using EngineBase.GUI;
using System.Windows;
using RasterTransAddin.Model;
using AndroidAssistant.Model;
using System.Threading;
using RasterTransAddin.View;
using System.Timers;

namespace RasterTransAddin
{
    public class MergeProjectDirectoryCmd : AbstractCommand
    {
        public override void Run()
        {
            FluentWorkbench workbench = FluentWorkbench.Instance;

            if (workbench != null)
            {
                MobileTerminalDataView mobileTerDtView = MobileTerminalDataView.GetInstance;
                workbench.AnchorDockWidth = 360;
                workbench.ShowView(mobileTerDtView, System.Windows.Controls.Orientation.Horizontal);
            }
        }
        protected override void OnOwnerChanged(EventArgs e)
        {
            // 5 * 1000 milliseconds gives one Elapsed event every five seconds, raised on a
            // thread-pool thread.
            var _timer = new System.Timers.Timer(5 * 1000);
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            _timer.Start();
        }
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            WorkbenchSingleton.SafeThreadCall(() =>
            {
                MobileTerminalDataView mobileTerDtView = MobileTerminalDataView.GetInstance;
                if (mobileTerDtView != null)
                {
                    // Any exception from either refresh is swallowed, so a failing refresh is
                    // simply tried again on the next tick.
                    try
                    {
                        mobileTerDtView.RefreshImportedPlotItems();
                        mobileTerDtView.RefreshMobilePlotItems();
                    }
                    catch
                    {
                    }
                }
            });
        }
    }
}
