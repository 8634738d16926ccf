/*
 * Opens a dialog for choosing projects to export to a mobile terminal, and keeps the mobile
 * terminal view in step with removable drives. Run fills a MobileTermDataViewModel's three project
 * collections, subscribes to every item's PropertyChanged, and hosts an ExportToMobileTerminalCtrl
 * bound to that model. Each IsChecked change recounts the checked items and switches the export
 * directory list. The OK action exports, removes those handlers and closes the dialog.
 * OnOwnerChanged wires the shared MonitorRemovableVolume's connect and disconnect events to the
 * MobileTerminalDataView singleton.
 */
using System;
using System.Linq;
using ICSharpCode.Core;
using EngineBase.Util;
using RasterTransAddin.MobileTerminal;
using EngineBase.GUI;
using System.Windows;
using RasterTransAddin.Model;
using AndroidAssistant.Model;
using System.Timers;


namespace RasterTransAddin
{
    public class ProjectOutputToPadCmd : AbstractCommand
    {
        #region 定义变量
        /// <summary>
        /// View model of the latest dialog; each Run replaces it, and onOKClick and
        /// item_PropertyChanged read it.
        /// </summary>
        MobileTermDataViewModel m_mergProVM = null;
        /// <summary>
        /// Control hosted in the latest dialog; item_PropertyChanged asks it to reload its export
        /// directories.
        /// </summary>
        ExportToMobileTerminalCtrl mergCtrl = null;
        /// <summary>
        /// Shared removable-volume monitor, fetched in OnOwnerChanged.
        /// </summary>
        MonitorRemovableVolume m_monitor;//监视类
        #endregion
        /// <summary>
        /// OK action of the dialog. It does nothing at all until Run has built a view model.
        /// </summary>
        private void onOKClick(object sender)
        {
            if (m_mergProVM != null)
            {
                // The export is called first, so the handlers below are removed only after the
                // export call returns.
                m_mergProVM.ExportProjectToPDA(null);
                // Removing the handler from all three collections undoes Run's subscriptions, so
                // later IsChecked changes on these items no longer reach item_PropertyChanged.
                foreach (var item in m_mergProVM.PlotNewCollect)
                {
                    var model = item;
                    model.PropertyChanged -= item_PropertyChanged;
                }

                foreach (var item in m_mergProVM.PlotImportedCollect)
                {
                    var model = item;
                    model.PropertyChanged -= item_PropertyChanged;
                }

                foreach (var item in m_mergProVM.PlotMergedCollect)
                {
                    var model = item;
                    model.PropertyChanged -= item_PropertyChanged;
                }
                // The dialog is closed only if the object passed in is a DialogWpf; any exception
                // from Close is swallowed.
                if (sender != null && sender is DialogWpf)
                {
                    try
                    {
                        ((DialogWpf)sender).Close();
                    }
                    catch
                    {
                    }
                }
            }
        }
        public override void Run()
        {
            DialogWpf diag = new DialogWpf();
            diag.Title = "选择要下发的项目，覆盖更新到PAD";
            mergCtrl = new ExportToMobileTerminalCtrl();
            // A fresh view model is built for every run and overwrites the field, so only the
            // latest dialog's items feed item_PropertyChanged.
            m_mergProVM = new MobileTermDataViewModel();

            m_mergProVM.UpdateNewCollect();//更新 未下发 的
            m_mergProVM.UpdateImportedCollect();//更新 已下发 的
            m_mergProVM.UpdateMergedCollect();//更新 已覆盖 的
            // -1 sets the initial directory list; item_PropertyChanged later passes 0 or 1
            // instead.
            m_mergProVM.UpdateExportDirectoryList(-1);

            // Subscribing after the collections are filled covers only the items present now;
            // items added later get no handler.
            foreach (var item in m_mergProVM.PlotNewCollect)
            {
                var model = item;
                model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item_PropertyChanged);
            }

            foreach (var item in m_mergProVM.PlotImportedCollect)
            {
                var model = item;
                model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item_PropertyChanged);
            }

            foreach (var item in m_mergProVM.PlotMergedCollect)
            {
                var model = item;
                model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item_PropertyChanged);
            }
            // The control binds to this view model, so the same collections drive both the dialog
            // and the checked count.
            mergCtrl.DataContext = m_mergProVM;

            diag.Width = 500;
            diag.Height = 600;
            diag.AddElementToHost(mergCtrl, true);
            // onOKClick closes the dialog only when the object passed to it is a DialogWpf.
            diag.SetOkCommand(new Action<object>(onOKClick));
            diag.ShowDialog();
        }
        void item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsChecked changes are handled; other property changes are ignored.
            if (e.PropertyName == "IsChecked")
            {
                // Checked items are counted across all three collections; one new and two imported
                // items checked gives 3.
                Int32 checkedCount = 0;
                foreach (var item in m_mergProVM.PlotNewCollect)
                {
                    ProjectInformationModel projInfo = item;
                    if (projInfo.IsChecked)
                        checkedCount++;
                }
                foreach (var item in m_mergProVM.PlotImportedCollect)
                {
                    ProjectInformationModel projInfo = item;
                    if (projInfo.IsChecked)
                        checkedCount++;
                }
                foreach (var item in m_mergProVM.PlotMergedCollect)
                {
                    ProjectInformationModel projInfo = item;
                    if (projInfo.IsChecked)
                        checkedCount++;
                }
                // Zero or one checked item selects mode 0, and two or more select mode 1; a count
                // of 3 selects 1.
                if (checkedCount <= 1)
                {
                    m_mergProVM.UpdateExportDirectoryList(0);
                }
                else if (checkedCount > 1)
                {
                    m_mergProVM.UpdateExportDirectoryList(1);
                }
                // The control reloads its directory list after the view model has rebuilt it.
                mergCtrl.UpdateExportDirecs();
            }
        }
        protected override void OnOwnerChanged(EventArgs e)
        {
            // A null owner skips all the wiring, but the base call at the end still runs.
            FluentWorkbench workbench = (FluentWorkbench)Owner;
            m_monitor = MonitorRemovableVolume.GetInstance;
            if (workbench != null)
            {
                m_monitor.InitialWpfWindows(workbench);
                // The view instance is captured once here, and both handlers below use this
                // captured reference.
                MobileTerminalDataView mobileTerDtView = MobileTerminalDataView.GetInstance;
                // On disconnect, entries whose folder no longer exists are removed. The loop walks
                // backwards so RemoveAt never shifts an entry that has not been checked yet: with
                // entries 0 to 2 and entry 1 missing, removing 1 leaves 0 in place to be checked
                // next.
                m_monitor.disConnectHandle += new DisConnectMobileDrive((sd, isRemv) =>
                {
                    try
                    {
                        if (mobileTerDtView != null)
                        {
                            for (int i = mobileTerDtView.MobileTerminalDirectory.Count - 1; i > -1; i--)
                            {
                                if (!System.IO.Directory.Exists(mobileTerDtView.MobileTerminalDirectory[i].FullPath))
                                {
                                    mobileTerDtView.MobileTerminalDirectory.RemoveAt(i);
                                }
                            }
                            // When isRemv is true, the whole list is emptied and the mobile plot
                            // items are refreshed.
                            if (isRemv)
                            {
                                mobileTerDtView.MobileTerminalDirectory.Clear();
                                mobileTerDtView.RefreshMobilePlotItems();
                            }
                            else
                            {
                                if (mobileTerDtView.MobileTerminalDirectory.Count < 0)
                                {
                                    mobileTerDtView.MobileTerminalDirectory.Clear();
                                    mobileTerDtView.RefreshMobilePlotItems();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                });
                // On connect, the list is replaced and the view shown only when paS is not the
                // list already held; any exception is swallowed.
                m_monitor.connectedDirectHandle += new ConnectMobileDataDirectoryHandle((sder, paS) =>
                {
                    try
                    {
                        if (!(mobileTerDtView.MobileTerminalDirectory == paS))
                        {
                            mobileTerDtView.MobileTerminalDirectory = paS;
                            workbench.ShowView(mobileTerDtView, System.Windows.Controls.Orientation.Horizontal);
                        }
                    }
                    catch
                    {
                        
                    }
                });
            }
            // The base handler runs after the wiring, and also when there is no workbench.
            base.OnOwnerChanged(e);
        }
    }
}
