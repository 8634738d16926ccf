/*
 * Shows the EditNewProjectDocView and keeps its mobile terminal directories in step with removable
 * drives. OnOwnerChanged wires the shared MonitorRemovableVolume's disconnect and connect events
 * to that view. It then starts a five-second timer whose ticks refresh the view through the
 * workbench. Disconnect prunes entries whose folders no longer exist and clears every entry on
 * removal; connect replaces the list when it differs.
 */
using System;
using System.Linq;
using ICSharpCode.Core;
using EngineBase.GUI;
using RasterTransAddin.View;
using RasterTransAddin.View.EditNewProject;
using RasterTransAddin.Model;
using EngineEntity.Model;
using EngineEntity;
using EngineBase.Util;
using System.Threading;
using System.Windows;
using System.IO;
using EngineBase.Logging;
using System.Timers;

namespace RasterTransAddin
{
    public class RasterOPTab_TranForm_ZTSJ : AbstractCommand
    {
        #region 定义变量
        /// <summary>
        /// Shared removable-volume monitor, fetched in OnOwnerChanged.
        /// </summary>
        MonitorRemovableVolume m_monitor;//监视类
        #endregion
        public override void Run()
        {
            // Run takes FluentWorkbench.Instance rather than casting Owner.
            FluentWorkbench workbench = FluentWorkbench.Instance;
            EditNewProjectDocView dovView = EditNewProjectDocView.GetInstance;
            workbench.ShowView(dovView, System.Windows.Controls.Orientation.Horizontal);
        }
        protected override void OnOwnerChanged(EventArgs e)
        {
            // A null Owner skips the event wiring, but the base call and the timer still run.
            FluentWorkbench workbench = (FluentWorkbench)Owner;
            m_monitor = MonitorRemovableVolume.GetInstance;
            if (workbench != null)
            {
                m_monitor.InitialWpfWindows(workbench);
                // The view is captured once, and both handlers use this reference.
                EditNewProjectDocView mobileTerDtView = EditNewProjectDocView.GetInstance;
                m_monitor.disConnectHandle += new DisConnectMobileDrive((sd, isRemv) =>
                {
                    try
                    {
                        // The directory list itself is also checked for null before it is walked.
                        if (mobileTerDtView != null && mobileTerDtView.MobileTerminalDirectory != null)
                        {
                            // The loop walks backwards so RemoveAt never skips the entry that
                            // follows each removed one.
                            for (int i = mobileTerDtView.MobileTerminalDirectory.Count - 1; i > -1; i--)
                            {
                                if (!Directory.Exists(mobileTerDtView.MobileTerminalDirectory[i].FullPath))
                                {
                                    mobileTerDtView.MobileTerminalDirectory.RemoveAt(i);
                                }
                            }
                            // When isRemv is true, every entry is cleared and the view's items are
                            // refreshed.
                            if (isRemv)
                            {
                                mobileTerDtView.MobileTerminalDirectory.Clear();
                                mobileTerDtView.RefreshItems();
                            }
                            else
                            {
                                if (mobileTerDtView.MobileTerminalDirectory.Count < 0)
                                {
                                    mobileTerDtView.MobileTerminalDirectory.Clear();
                                    mobileTerDtView.RefreshItems();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                });
                // Unlike the disconnect handler, this handler catches no exceptions.
                m_monitor.connectedDirectHandle += new ConnectMobileDataDirectoryHandle((sder, paS) =>
                {
                    // The list is replaced and refreshed only when paS is not the list already
                    // held.
                    if (!(mobileTerDtView.MobileTerminalDirectory == paS))
                    {
                        mobileTerDtView.MobileTerminalDirectory = paS;
                        mobileTerDtView.RefreshItems();
                    }
                });
            }
            // The base handler runs before the timer starts.
            base.OnOwnerChanged(e);
            // 5 * 1000 milliseconds gives one tick every five seconds, raised on a thread-pool
            // thread.
            var _timer = new System.Timers.Timer(5 * 1000);
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            _timer.Start();
        }
        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The refresh goes through SafeThreadCall, and any exception is swallowed, so later
            // ticks carry on.
            WorkbenchSingleton.SafeThreadCall(() =>
            {
                try
                {
                    EditNewProjectDocView mobileTerDtView = EditNewProjectDocView.GetInstance;
                    if (mobileTerDtView != null)
                    {
                        mobileTerDtView.RefreshItems();
                    }
                }
                catch
                {
                }
            });
        }
    }
}
