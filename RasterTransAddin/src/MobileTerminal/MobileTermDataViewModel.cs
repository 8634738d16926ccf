/*
 * Keeps a view model of project lists for moving survey projects between this PC and a mobile
 * terminal. The terminal may be reached as a local folder or through the Android helper. Each
 * project in a list is a folder with a BaseInfo.db whose DefTabTELSAVEL table supplies the project
 * and map sheet names. The device list comes from getOldProjectDataCollection. The imported, new
 * and merged lists each mirror the subfolders of a configured directory through their Update
 * methods. Relay commands act on the checked items: recycle copies device projects into the import
 * directory, merge combines imported ones, and ExportProjectToPDA sends checked projects to the
 * selected export target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.Widgets;
using System.Windows.Input;
using System.IO;
using System.Windows.Forms;
using AndroidAssistant;
using AndroidAssistant.View;
using EngineEntity.Model;
using EngineEntity;
using EngineBase;
using EngineBase.Services;
using System.Windows;
using RasterTransAddin.Model;
using RasterTransAddin.ViewModel;
using RasterTransAddin.View.ExistingProjManage;
using DbPath = EngineBase.Services.DbPath;

namespace RasterTransAddin.MobileTerminal
{
   /// <summary>
   /// 加载仿真数据
   /// </summary>
    public class MobileTermDataViewModel : EngineBase.Util.NotificationObject
    {
        #region 字段和属性...
        /// <summary>
        /// Stays null until getOldProjectDataCollection first runs, so PlotMobileCollect can return
        /// null; HasSelectPlot and SelectAllRecord check for that before looping.
        /// </summary>
        private ProjectInformationCollection _sampPlotColl = null;//项目集合列表
        /// <summary>
        /// Filled only by UpdateImportedCollect, from the subfolders of DbPath.Config.ImportPath.
        /// </summary>
        private ProjectInformationCollection _sampPlotImportedColl = new ProjectInformationCollection();//项目集合列表
        /// <summary>
        /// Filled only by UpdateNewCollect, from the subfolders of DbPath.Config.NewProPath.
        /// </summary>
        private ProjectInformationCollection _sampPlotNewColl = new ProjectInformationCollection();//项目集合列表
        /// <summary>
        /// Filled only by UpdateMergedCollect, from the subfolders of DbPath.Config.MergePath.
        /// </summary>
        private ProjectInformationCollection _sampPlotMergedColl = new ProjectInformationCollection();//项目集合列表
        /// <summary>
        /// 判断样板地块列表是否被模式窗口勾选项改变
        /// </summary>
        private bool _callbackSelectedProj = true;

        /// <summary>
        /// Starts empty. UpdateExportDirectoryList fills it from the removable-volume monitor, and
        /// AddExportDirectory adds folders the user picks with Flag 0.
        /// </summary>
        private PathItems _exportDirectoryList = new PathItems();//下发目标目录列表
        /// <summary>
        /// 导出区域目的文件夹
        /// </summary>
        private PathItems _mobDataDir = MonitorRemovableVolume.GetInstance.MobileDataDir;
        #endregion 字段属性...
        #region 实例创建...
        /// <summary>
        /// Builds nothing: the device list stays null and the other lists stay empty until their
        /// refresh or Update methods are called.
        /// </summary>
        public MobileTermDataViewModel()
        {

        }
        #endregion 实例构造...
        #region 公开属性...

        /// <summary>
        /// 样板地块列表
        /// </summary>
        public ProjectInformationCollection PlotMobileCollect
        {
            get
            {
                return _sampPlotColl;
            }
            private set
            {
                // The setter is private and nothing in this class calls it; the list is usually
                // changed in place and announced by RefreshItemCollection.
                _sampPlotColl = value;
                RaisePropertyChanged("PlotMobileCollect");
            }
        }
       
       
        /// <summary>
        /// 判断样板地块列表是否被模式窗口勾选项改变
        /// </summary>
        public bool callbackSelectedProj
        {
            get
            {
                return _callbackSelectedProj;
            }
            set
            {
                _callbackSelectedProj = value;
                RaisePropertyChanged("callbackSelectedProj");
            }
        }
        #endregion 公开属性...
        #region 采集器样板数据、项目管理数据...
        /// <summary>
        /// 移动终端盘符
        /// </summary>
        public PathItems MobileDataDirectory
        {
            get { return this._mobDataDir; }
            set
            {
                // Assigning a new directory set rescans the device projects before the change is
                // announced, so listeners see the refreshed list.
                this._mobDataDir = value;
                RefreshItemCollection(this._mobDataDir);
                RaisePropertyChanged("MobileDataDirectory");
            }
        }

        /// <summary>
        /// 刷新项目列表
        /// </summary>
        public void RefreshItem()
        {
            // Rescans using the current directory set, without replacing it.
            RefreshItemCollection(MobileDataDirectory);
        }
        /// <summary>
        /// 刷新项目列表
        /// </summary>
        /// <param name="mobileDataDir">需要刷新的盘符</param>
        public void RefreshItemCollection(PathItems mobileDataDir)
        {
            // Changes the existing collection in place, then raises PlotMobileCollect so bindings
            // re-read the same instance.
            getOldProjectDataCollection(mobileDataDir);
            RaisePropertyChanged("PlotMobileCollect");
        }
        /// <summary>
        /// 获取样板地块列表集合
        /// </summary>
        public void getOldProjectDataCollection(PathItems paths)
        {
            // Creating the list here, and not in the field initializer, is what moves
            // PlotMobileCollect from null to an empty collection on the first scan.
            if (_sampPlotColl == null) _sampPlotColl = new ProjectInformationCollection();

            //清除不存在的项目
            for (int i = _sampPlotColl.Count - 1; i > -1; i--)
            {
                // This first pass drops entries whose folder is gone before new ones are added.
                // With no Android connection, or with an asset-tools connection, only the local
                // folder counts. With another Android connection, an entry stays while either the
                // device path or a local folder still exists.
                if (!AndroidAssistant.PcAdrdCommHelper.IsConnectedAndroid || PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAssettools)
                {
                    if (!System.IO.Directory.Exists(_sampPlotColl[i].ProjectPath))
                        _sampPlotColl.RemoveAt(i);
                }
                else if (AndroidAssistant.PcAdrdCommHelper.IsConnectedAndroid)
                {
                    if (AndroidAssistant.PcAdrdCommHelper.IsExistAdrdFile(_sampPlotColl[i].ProjectPath) == 0 &&
                        !System.IO.Directory.Exists(_sampPlotColl[i].ProjectPath))
                        _sampPlotColl.RemoveAt(i);
                }
            }

            // A null or empty directory set stops the scan after pruning. Apart from this gate,
            // the paths argument is not read.
            if (paths == null || paths.Count < 1) return;
            List<string> addPrjPaths = new List<string>();//符合条件的工程项目地址

            #region 连接未安装客户端的安卓手机
            // New entries come only from the Android browser, so with no Android connection the
            // list can only shrink.
            if (PcAdrdCommHelper.IsConnectedAndroid)
            {
                List<string> androidrmpDirs = AndroidFilesBrowserWin.Instance.GetAndroidRmpDirectorys();
                #region 工程信息列表中添加新工程
                foreach (string androidrmpDir in androidrmpDirs)
                {
                    bool breakFlag = false;
                    // Skips device directories already listed, by exact string match on
                    // ProjectPath. A path written with different slashes counts as a new project.
                    foreach (ProjectInformationModel item in this._sampPlotColl)
                    {
                        if (item.ProjectPath.Equals(androidrmpDir))
                        {
                            breakFlag = true; break;
                        }
                    }

                    if (!breakFlag)
                    {
                        addPrjPaths.Add(androidrmpDir);
                        try
                        {
                            ProjectInformationModel tempmodel = new ProjectInformationModel();
                            tempmodel.ProjectPath = androidrmpDir;
                            // The project name is read from BaseInfo.db inside the device folder.
                            // The path is joined with a forward slash because it is an Android
                            // path.
                            string temppath = androidrmpDir + "/BaseInfo.db";
                            string tempsavepath = "";
                            // On this connection type the database cannot be opened in place. It
                            // is copied into the temp directory under a name built from the
                            // current time, with no zero padding, and then opened there.
                            if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAnotherAdrd)
                            {
                                DateTime tempdatetime = DateTime.Now;
                                string tempname = string.Format("{0}{1}{2}{3}{4}{5}.db", tempdatetime.Year, tempdatetime.Month, tempdatetime.Day, tempdatetime.Hour, tempdatetime.Minute, tempdatetime.Second);

                                tempsavepath = Path.Combine(ConfigService.TempDirectory, tempname);
                                AndroidAssistant.PcAdrdCommHelper.CopyAdrdToPc(temppath, tempsavepath, IntPtr.Zero, IntPtr.Zero, true);
                            }
                            else if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAssettools)
                            {
                                // On an asset-tools connection the device folder is reachable as a
                                // file path, so the database is read where it lies.
                                tempsavepath = temppath;
                            }
                            // With any other connection type tempsavepath stays empty, File.Exists
                            // is false, and the directory is not listed.
                            if (File.Exists(tempsavepath))
                            {
                                EngineEntity.Database tempDB = SamplePlotsHandle.CreateDbIfGetNull(tempsavepath);
                                // FirstOrDefault gives null for an empty DefTabTELSAVEL table. The next
                                // line then throws, and the empty catch drops that project.
                                BaseInfoModel infoNodel = tempDB.Query<BaseInfoModel>(EngineEntity.Sql.Builder.Select("*").From("DefTabTELSAVEL")).FirstOrDefault();
                                tempmodel.ProjectName = infoNodel.ProjectName;
                                tempmodel.MapSheetName = infoNodel.MapSheetName;
                                tempDB.Dispose();
                                // New entries start unchecked, so a rescan never adds anything to
                                // a recycle selection.
                                tempmodel.IsChecked = false;
                                this._sampPlotColl.Add(tempmodel);
                            }
                        }
                        catch { }
                    }
                }

                #endregion
            }
            #endregion

            //清除不存在的项目
            for (int i = _sampPlotColl.Count - 1; i > -1; i--)
            {
                // Repeats the first pruning pass after the Android entries are added, using the
                // same rules.
                if (!AndroidAssistant.PcAdrdCommHelper.IsConnectedAndroid || PcAdrdCommHelper.ConnectedType == AndroidAssistant.AndroidConnectedType.ConnAssettools)
                {
                    if (!System.IO.Directory.Exists(_sampPlotColl[i].ProjectPath))
                        _sampPlotColl.RemoveAt(i);
                }
                else if (AndroidAssistant.PcAdrdCommHelper.IsConnectedAndroid)
                {
                    if (AndroidAssistant.PcAdrdCommHelper.IsExistAdrdFile(_sampPlotColl[i].ProjectPath) == 0 &&
                        !System.IO.Directory.Exists(_sampPlotColl[i].ProjectPath))
                        _sampPlotColl.RemoveAt(i);
                }
            }
        }
     
        #endregion
        #region //已导入项目管理

        /// <summary>
        /// Fed by UpdateImportedCollect. Its checked items drive both MergeProjects and
        /// ExportProjectToPDA.
        /// </summary>
        public ProjectInformationCollection PlotImportedCollect
        {
            get
            {
                return _sampPlotImportedColl;
            }
            private set
            {
                _sampPlotImportedColl = value;
                RaisePropertyChanged("PlotImportedCollect");
            }
        }
        /// <summary>
        /// Syncs the list with the subfolders of the import directory. Folders not yet listed are
        /// added when they contain BaseInfo.db, and listed entries whose folder is gone are
        /// removed. If the import directory does not exist, the method returns at once and leaves
        /// the list as it is.
        /// </summary>
        public void UpdateImportedCollect()
        {
            string importedpath = DbPath.Config.ImportPath;
            if (!Directory.Exists(importedpath)) return;
            string[] dirs = Directory.GetDirectories(importedpath);
            foreach (string dir in dirs)
            {
                bool isInclude = false;
                // Matching uses the exact full path that Directory.GetDirectories returns, which
                // is the same form stored into ProjectPath below.
                foreach (ProjectInformationModel model in this._sampPlotImportedColl)
                {
                    if (model.ProjectPath == dir)
                    {
                        isInclude = true; break;
                    }
                }
                // An exception while opening or querying a folder's database skips that folder
                // only. The loop goes on with the next one.
                try
                {
                    if (!isInclude)
                    {
                        ProjectInformationModel tempmodel = new ProjectInformationModel();
                        tempmodel.ProjectPath = dir;
                        DirectoryInfo di = new DirectoryInfo(dir);
                        // Only a BaseInfo.db directly inside the folder counts. A folder without
                        // one is never listed.
                        FileInfo[] baseinfofis = di.GetFiles("BaseInfo.db");
                        if (baseinfofis.Length > 0)
                        {
                            EngineEntity.Database tempDB = SamplePlotsHandle.CreateDbIfGetNull(baseinfofis[0].FullName);
                            BaseInfoModel infoNodel = tempDB.Query<BaseInfoModel>(EngineEntity.Sql.Builder.Select("*").From("DefTabTELSAVEL")).FirstOrDefault();
                            tempmodel.ProjectName = infoNodel.ProjectName;
                            tempmodel.MapSheetName = infoNodel.MapSheetName;
                            tempDB.Dispose();
                            tempmodel.IsChecked = false;
                            this.PlotImportedCollect.Add(tempmodel);
                        }
                    }
                }
                catch { }
            }
            // Runs backwards so that RemoveAt does not shift indexes that are still to be visited.
            // For example, with entries A, B, C where only B is gone, it checks C, then removes B
            // at index 1, then checks A.
            for (int i = this._sampPlotImportedColl.Count - 1; i > -1; i--)
            {
                if (!dirs.Contains(this._sampPlotImportedColl[i].ProjectPath))
                {
                    this.PlotImportedCollect.RemoveAt(i);
                }
            }
            RaisePropertyChanged("PlotImportedCollect");
        }


        public ProjectInformationCollection PlotNewCollect
        {
            get
            {
                return _sampPlotNewColl;
            }
            private set
            {
                _sampPlotNewColl = value;
                RaisePropertyChanged("PlotNewCollect");
            }
        }
        /// <summary>
        /// Follows the same add-then-prune sync as UpdateImportedCollect, but over
        /// DbPath.Config.NewProPath and the new-project list.
        /// </summary>
        public void UpdateNewCollect()
        {
            string importedpath = DbPath.Config.NewProPath;
            if (!Directory.Exists(importedpath)) return;
            string[] dirs = Directory.GetDirectories(importedpath);
            foreach (string dir in dirs)
            {
                bool isInclude = false;
                foreach (ProjectInformationModel model in this._sampPlotNewColl)
                {
                    if (model.ProjectPath == dir)
                    {
                        isInclude = true; break;
                    }
                }
                try
                {
                    if (!isInclude)
                    {
                        ProjectInformationModel tempmodel = new ProjectInformationModel();
                        tempmodel.ProjectPath = dir;
                        DirectoryInfo di = new DirectoryInfo(dir);
                        FileInfo[] baseinfofis = di.GetFiles("BaseInfo.db");
                        if (baseinfofis.Length > 0)
                        {
                            EngineEntity.Database tempDB = SamplePlotsHandle.CreateDbIfGetNull(baseinfofis[0].FullName);
                            BaseInfoModel infoNodel = tempDB.Query<BaseInfoModel>(EngineEntity.Sql.Builder.Select("*").From("DefTabTELSAVEL")).FirstOrDefault();
                            tempmodel.ProjectName = infoNodel.ProjectName;
                            tempmodel.MapSheetName = infoNodel.MapSheetName;
                            tempDB.Dispose();
                            tempmodel.IsChecked = false;
                            this.PlotNewCollect.Add(tempmodel);
                        }
                    }
                }
                catch { }
            }
            // Reverse loop for the same reason as in UpdateImportedCollect. Entries are kept only
            // if their path is still among the scanned subfolders.
            for (int i = this._sampPlotNewColl.Count - 1; i > -1; i--)
            {
                if (!dirs.Contains(this.PlotNewCollect[i].ProjectPath))
                {
                    this.PlotNewCollect.RemoveAt(i);
                }
            }
        }

        public ProjectInformationCollection PlotMergedCollect
        {
            get
            {
                return _sampPlotMergedColl;
            }
            private set
            {
                _sampPlotMergedColl = value;
                RaisePropertyChanged("PlotMergedCollect");
            }
        }

        /// <summary>
        /// Follows the same add-then-prune sync as UpdateImportedCollect, but over
        /// DbPath.Config.MergePath and the merged list.
        /// </summary>
        public void UpdateMergedCollect()
        {
            string importedpath = DbPath.Config.MergePath;
            if (!Directory.Exists(importedpath)) return;
            string[] dirs = Directory.GetDirectories(importedpath);
            foreach (string dir in dirs)
            {
                bool isInclude = false;
                foreach (ProjectInformationModel model in this._sampPlotMergedColl)
                {
                    if (model.ProjectPath == dir)
                    {
                        isInclude = true; break;
                    }
                }
                try
                {
                    if (!isInclude)
                    {
                        ProjectInformationModel tempmodel = new ProjectInformationModel();
                        tempmodel.ProjectPath = dir;
                        DirectoryInfo di = new DirectoryInfo(dir);
                        FileInfo[] baseinfofis = di.GetFiles("BaseInfo.db");
                        if (baseinfofis.Length > 0)
                        {
                            EngineEntity.Database tempDB = SamplePlotsHandle.CreateDbIfGetNull(baseinfofis[0].FullName);
                            BaseInfoModel infoNodel = tempDB.Query<BaseInfoModel>(EngineEntity.Sql.Builder.Select("*").From("DefTabTELSAVEL")).FirstOrDefault();
                            tempmodel.ProjectName = infoNodel.ProjectName;
                            tempmodel.MapSheetName = infoNodel.MapSheetName;
                            tempDB.Dispose();
                            tempmodel.IsChecked = false;
                            this.PlotMergedCollect.Add(tempmodel);
                        }
                    }
                }
                catch { }
            }
            // Drops merged entries whose folder is no longer listed under the merge path.
            for (int i = this._sampPlotMergedColl.Count - 1; i > -1; i--)
            {
                if (!dirs.Contains(this.PlotMergedCollect[i].ProjectPath))
                {
                    this.PlotMergedCollect.RemoveAt(i);
                }
            }
        }

        #region 项目归并...
        /// <summary>
        /// 项目归并
        /// </summary>
        private RelayCommand _MergeProjectsCmd = null;
        public ICommand MergeProjectsCmd
        {
            get
            {
                // Created once on first read. The can-execute check lets the command run only with
                // at least two checked imported projects.
                if (_MergeProjectsCmd == null) _MergeProjectsCmd = new RelayCommand(() => MergeProjects(), () => HasSelectedPrjToMerge());
                return _MergeProjectsCmd;
            }
        }

        /// <summary>
        /// 进行项目归并
        /// </summary>
        public void MergeProjects()
        {
            // Only checked items of the imported list become merge sources. Checks in the new or
            // merged lists are ignored here.
            MergeProViewModel viewmodel = new MergeProViewModel();
            foreach (Model.ProjectInformationModel model in this.PlotImportedCollect)
            {
                if (model.IsChecked)
                {
                    // Each source is built with the collection it is about to be added to, then
                    // added, so the collection is passed in before it holds the item.
                    MergeProSourceM item = new MergeProSourceM(viewmodel.MergeProSrcColl, model.ProjectPath);
                    viewmodel.MergeProSrcColl.Add(item);
                }
            }

            // Runs the merge with the sources gathered above. With fewer than two sources, the
            // command's can-execute check keeps it from being reached through the command.
            viewmodel.DoMergeProcess();
        }

        /// <summary>
        /// 是否选中了待归、已归项目
        /// </summary>
        /// <returns></returns>
        public bool HasSelectedPrjToMerge()
        {
            int count = 0;
            foreach (ProjectInformationModel model in this.PlotImportedCollect)
            {
                if (model.IsChecked) count++;
            }

            // For example, two checked imported projects give count 2 and enable merging, while
            // one gives false.
            return count >= 2;
        }



        #endregion
        #endregion
        #region 接收、存储数据、导出
        /// <summary>
        /// 下发路径列表
        /// </summary>
        public PathItems ExportDirectoryList
        {
            get { return this._exportDirectoryList; }
        }

        /// <summary>
        /// 导出区域目标目录被改变的索引
        /// </summary>
        private int _ExportDirectorySelectedIndex = 0;
        /// <summary>
        /// 导出区域目标目录被改变的索引
        /// </summary>
        public int ExportDirectorySelectedIndex
        {
            get
            {
                return this._ExportDirectorySelectedIndex;
            }
            set
            {
                this._ExportDirectorySelectedIndex = value;
                RaisePropertyChanged("ExportDirectorySelectedIndex");
            }
        }
        /// <summary>
        ///  添加文件到接收数据导出区域文件目的文件夹命令
        /// </summary>
        private RelayCommand _AddExportDirectory = null;
        /// <summary>
        ///  添加文件到接收数据导出区域文件目的文件夹命令
        /// </summary>
        public ICommand AddExportDirectoryCmd
        {
            get
            {
                // Has no can-execute check, so the folder picker is always available.
                if (_AddExportDirectory == null) _AddExportDirectory = new RelayCommand(() => AddExportDirectory());
                return _AddExportDirectory;
            }
        }
        /// <summary>
        /// 添加导出目标目录
        /// </summary>
        public void AddExportDirectory()
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "请目标工程文件夹";
            fbd.ShowNewFolderButton = true;
            // Shares m_defaultPath with AddProjectSource. Only AddProjectSource updates it, so the
            // dialog opens at the last project folder added.
            if (m_defaultPath != "")
            {
                fbd.SelectedPath = m_defaultPath;
            }

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                string selectedPath = fbd.SelectedPath;
                int dirExistsIndex = -1;
                // A folder already in the list is only selected again. Comparison is exact on
                // FullPath, so the same folder with a different spelling is added a second time.
                for (int i = 0; i < this.ExportDirectoryList.Count; i++)
                {
                    if (selectedPath == this.ExportDirectoryList[i].FullPath)
                    {
                        this.ExportDirectorySelectedIndex = i;
                        dirExistsIndex = i;
                        break;
                    }
                }

                if (dirExistsIndex == -1)
                {
                    // User-picked folders get Flag 0, which ExportProjectToPDA handles as a plain
                    // path with no project subfolder.
                    this.ExportDirectoryList.Add(new PathItem() { FullPath = selectedPath, Flag = 0 });
                    this.ExportDirectorySelectedIndex = this.ExportDirectoryList.Count - 1;
                }
                else
                {

                }
            }
        }
        /// <summary>
        /// 更新下发路径列表
        /// </summary>
        /// <param name="flag">接收数据路径类型：0（非盘符路径）1（盘符路径）-1其他（flag与ExportDirectoryList路径集合的FLag对应）</param>
        public void UpdateExportDirectoryList(int flag = 0)
        {
            //Update the excute drivers
            MonitorRemovableVolume MRV = MonitorRemovableVolume.GetInstance;
            // Reads the monitor singleton's current set of mobile data paths, the same source that
            // _mobDataDir was first taken from.
            PathItems execLst = MRV.MobileDataDir;
            bool findNonDrivers = false;
            // If no path with Flag 0 exists, the requested flag is replaced by -1. That adds paths
            // of any flag and turns off the pruning pass below.
            foreach (PathItem item in execLst) { if (item.Flag == 0) { findNonDrivers = true; break; } }
            if (!findNonDrivers)
            {
                flag = -1;
            }
            foreach (PathItem item in execLst)
            {
                // Paths are only added while an Android device is connected. Otherwise the list
                // can only shrink in the pruning pass.
                if (AndroidAssistant.PcAdrdCommHelper.IsConnectedAndroid)
                {
                    if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidAssistant.AndroidConnectedType.ConnAnotherAdrd)
                    {
                        // On this connection type the path is added without a local existence
                        // check, since it may name a location on the device.
                        if ((flag == -1 || item.Flag == flag) && !this.ExportDirectoryList.ContaionsItem(item))
                        {
                            this.ExportDirectoryList.Add(item.Clone());
                        }
                    }
                    else if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidAssistant.AndroidConnectedType.ConnAssettools)
                    {
                        // On an asset-tools connection a path is added only if it exists as a
                        // local directory.
                        if (flag == -1 || item.Flag == flag)
                        {
                            if (System.IO.Directory.Exists(item.FullPath))
                            {
                                if (!this.ExportDirectoryList.ContaionsItem(item))
                                {
                                    this.ExportDirectoryList.Add(item.Clone());
                                }
                            }
                        }
                    }
                }
            }
            // Removes entries whose flag differs from the requested one, including folders added
            // by hand with Flag 0 when flag is 1. For example, flag 1 with entries of flags 0, 1,
            // 0 keeps only the middle one.
            for (int i = this.ExportDirectoryList.Count - 1; i > -1; i--)
            {
                if (flag != -1)
                {
                    if (this.ExportDirectoryList[i].Flag != flag)
                    {
                        this.ExportDirectoryList.RemoveAt(i);
                    }
                }
            }
            RaisePropertyChanged("ExportDirectoryList");
            // Selects the last entry, which is the newest one added when this call added any.
            if (this.ExportDirectoryList.Count > 0) this.ExportDirectorySelectedIndex = this.ExportDirectoryList.Count - 1;
        }

        /// <summary>
        /// 目标文件路径
        /// </summary>
        public PathItem ExportDirectiry
        {
            get
            {
                // If the selected index is past the end of the list, an empty PathItem is
                // returned. ExportProjectToPDA treats its empty FullPath as no target set.
                if (this.ExportDirectoryList.Count > this.ExportDirectorySelectedIndex)
                    return this.ExportDirectoryList[this.ExportDirectorySelectedIndex];
                else return new PathItem();
            }
        }
        /// <summary>
        /// 导出工程至PDA
        /// </summary>
        /// <param name="model">导出指定工程</param>
        public void ExportProjectToPDA(ProjectInformationModel model=null)
        {
            // The outer catch turns any failure, including one rethrown from the copy loop, into
            // an error box after stopping the wait circle.
            try
            {
                // Stops before gathering any projects when no usable target is selected.
                if (this.ExportDirectiry == null || string.IsNullOrEmpty(this.ExportDirectiry.FullPath))
                {
                    WpfMessageService.SafeThreadShowWarning("请选择或设置导出目标目录后，再进行此操作...", "下发失败");
                    return;
                }

                ProjectInformationCollection plotcoll = new ProjectInformationCollection();
                // An explicitly passed project is sent first, then checked items from the new,
                // merged and imported lists in that order. An item reached both ways is sent
                // twice.
                if (model != null) plotcoll.Add(model);
                foreach (Model.ProjectInformationModel item in this.PlotNewCollect)
                {
                    if (item.IsChecked) plotcoll.Add(item);
                }
                foreach (Model.ProjectInformationModel item in this.PlotMergedCollect)
                {
                    if (item.IsChecked) plotcoll.Add(item);
                }
                foreach (Model.ProjectInformationModel item in this.PlotImportedCollect)
                {
                    if (item.IsChecked) plotcoll.Add(item);
                }
                if (plotcoll.Count < 1)
                {
                    WpfMessageService.SafeThreadShowWarning("下发失败，没有要下发的项目...", "下发失败");
                }
                else if (plotcoll.Count > 0)
                {
                    try
                    {
                        // The wait circle is shown once before the loop. Each branch that ends an
                        // item stops it and shows a tip, so these happen once per project.
                        AsynProgressUIDisplay.ShowWaitCircle();
                        foreach (Model.ProjectInformationModel item in plotcoll)
                        {
                            // Flag 1 marks a drive-type target, where each project goes into its
                            // own subfolder named after the project folder. Flag 0 sends each
                            // project straight to the target path. Any other flag skips the item.
                            if (this.ExportDirectiry.Flag == 1)//如果是盘符
                            {
                                string temppath = Path.GetFileName(item.ProjectPath);
                                string dirPath = string.Format(@"{0}\{1}", this.ExportDirectiry, temppath);
                                if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAnotherAdrd)
                                {
                                    // IsConnecting is read as 0 for disconnected and 1 for
                                    // connected. A reconnect is tried once, and if the state is
                                    // still not 1 the item is reported as failed.
                                    if (AndroidAssistant.PcAdrdCommHelper.IsConnecting() == 0)
                                    {
                                        AndroidAssistant.PcAdrdCommHelper.ConnAdrd();
                                    }
                                    if (AndroidAssistant.PcAdrdCommHelper.IsConnecting() == 1)
                                    {
                                        // Builds the device folder path with forward slashes and a
                                        // trailing slash. For example, target "/sdcard/X" or
                                        // "/sdcard/X/" with project "D:\P\Proj1" both give
                                        // "/sdcard/X/Proj1/".
                                        string tempexportpath = string.Format(this.ExportDirectiry.FullPath.EndsWith("/") ? "{0}{1}/" : "{0}/{1}/", this.ExportDirectiry.FullPath, Path.GetFileName(item.ProjectPath));
                                        bool issend = true;
                                        // A missing project folder on the device is created first.
                                        // Otherwise the user is asked before overwriting, and
                                        // answering no skips only the copy for this item.
                                        if (AndroidAssistant.PcAdrdCommHelper.IsExistAdrdFile(tempexportpath) == 0)
                                        {
                                            AndroidAssistant.PcAdrdCommHelper.CreateAdrdFile(tempexportpath);
                                        }
                                        else if (AndroidAssistant.PcAdrdCommHelper.IsExistAdrdFile(this.ExportDirectiry.FullPath) == 1)
                                        {
                                            if (!WpfMessageService.SafeThreadShowQuestion("当前要下发项目名为" + temppath + "已在平板中存在,是否要覆盖平板已存在的项目？", "询问").Value)
                                            {
                                                issend = false;
                                            }
                                        }
                                        if (issend)
                                            AndroidAssistant.PcAdrdCommHelper.CopyPcToAdrd(item.ProjectPath, tempexportpath, IntPtr.Zero, IntPtr.Zero, true);
                                        AsynProgressUIDisplay.StopProgressUI();
                                        NotifyMessageTipService.Tip("完成", "数据下发已完成。", "");
                                        // Refreshes the Android file browser so that it shows what
                                        // was just sent.
                                        AndroidAssistant.PcAdrdCommHelper.UpdateAndroidFilesBrowser();
                                    }
                                    else
                                    {
                                        AsynProgressUIDisplay.StopProgressUI();
                                        NotifyMessageTipService.Tip("失败", "数据下发失败。", "");
                                    }
                                }
                                else if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAssettools)
                                {

                                    // On an asset-tools target a new folder is created and copied
                                    // without asking. An existing one is copied over only if the
                                    // user agrees.
                                    if (!Directory.Exists(dirPath))
                                    {
                                        Directory.CreateDirectory(dirPath);
                                        SamplePlotsHandle.CopyDir(item.ProjectPath, dirPath);
                                    }
                                    else
                                    {
                                        if (WpfMessageService.SafeThreadShowQuestion("当前要下发项目名为" + temppath + "已在平板中存在,是否要覆盖平板已存在的项目？", "询问").Value)
                                        {
                                            SamplePlotsHandle.CopyDir(item.ProjectPath, dirPath);
                                        }
                                    }
                                    AsynProgressUIDisplay.StopProgressUI();
                                    NotifyMessageTipService.Tip("完成", "数据下发已完成。","");
                                    AndroidAssistant.PcAdrdCommHelper.UpdateAndroidFilesBrowser();
                                }
                            }
                            else if (this.ExportDirectiry.Flag == 0)
                            {
                                string temppath = Path.GetFileName(item.ProjectPath);
                                // With Flag 0 the whole project folder is copied into the target
                                // path itself, not into a subfolder named after the project.
                                string dirPath = this.ExportDirectiry.FullPath;

                                if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAnotherAdrd)
                                {
                                    if (AndroidAssistant.PcAdrdCommHelper.IsConnecting() == 0)
                                    {
                                        AndroidAssistant.PcAdrdCommHelper.ConnAdrd();
                                    }
                                    if (AndroidAssistant.PcAdrdCommHelper.IsConnecting() == 1)
                                    {
                                        bool issend = true;
                                        // The overwrite question is asked whenever the target path
                                        // exists on the device, even when this project is not yet
                                        // in it.
                                        if (AndroidAssistant.PcAdrdCommHelper.IsExistAdrdFile(this.ExportDirectiry.FullPath) == 1)
                                        {
                                            if (!WpfMessageService.SafeThreadShowQuestion("当前要下发项目名为" + temppath + "已在平板中存在,是否要覆盖平板已存在的项目？", "询问").Value)
                                            {
                                                issend = false;
                                            }
                                        }
                                        if (issend)
                                            AndroidAssistant.PcAdrdCommHelper.CopyPcToAdrd(item.ProjectPath, this.ExportDirectiry.FullPath, IntPtr.Zero, IntPtr.Zero, true);
                                        AsynProgressUIDisplay.StopProgressUI();
                                        NotifyMessageTipService.Tip("完成", "数据下发已完成。","");
                                        AndroidAssistant.PcAdrdCommHelper.UpdateAndroidFilesBrowser();
                                    }
                                    else
                                    {
                                        AsynProgressUIDisplay.StopProgressUI();
                                        NotifyMessageTipService.Tip("失败", "数据下发失败。", "");
                                    }
                                }
                                else if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAssettools)
                                {

                                    // Creates the target folder if needed and copies at once. If
                                    // it already exists, the copy runs only after the user
                                    // confirms.
                                    if (!Directory.Exists(dirPath))
                                    {
                                        Directory.CreateDirectory(dirPath);
                                        SamplePlotsHandle.CopyDir(item.ProjectPath, dirPath);
                                    }
                                    else
                                    {
                                        if (WpfMessageService.SafeThreadShowQuestion("当前要下发项目名为" + temppath + "已在平板中存在,是否要覆盖平板已存在的项目？", "询问").Value)
                                        {
                                            SamplePlotsHandle.CopyDir(item.ProjectPath, dirPath);
                                        }
                                    }
                                    AsynProgressUIDisplay.StopProgressUI();
                                    NotifyMessageTipService.Tip("完成", "数据下发已完成。","");
                                    AndroidAssistant.PcAdrdCommHelper.UpdateAndroidFilesBrowser();
                                }
                            }

                        }
                    }
                    catch
                    {
                        // Makes sure the wait circle is stopped before the outer handler shows the
                        // error.
                        AsynProgressUIDisplay.StopProgressUI();
                        throw;
                    }

                }
            }
            catch (Exception ex)
            {
                AsynProgressUIDisplay.StopProgressUI();
                WpfMessageService.SafeThreadShowError(ex.Message, "数据下发失败");
            }
        }
        #endregion

        #region 添加工程 命令
        /// <summary>
        /// 添加工程 命令
        /// </summary>
        private RelayCommand _AddProjectCmd = null;
        /// <summary>
        /// 添加工程 命令
        /// </summary>
        public ICommand AddProjectCmd
        {
            get
            {
                // Has no can-execute check, so adding a project folder is always available.
                if (_AddProjectCmd == null) _AddProjectCmd = new RelayCommand(() => AddProjectSource());
                return _AddProjectCmd;
            }
        }
        /// <summary>
        /// 默认打开工程文件的位置
        /// </summary>
        string m_defaultPath = "";
        /// <summary>
        /// 添加要处理的工程
        /// </summary>
        public void AddProjectSource()
        {
            // The dialog hides the new-folder button because the chosen folder must already hold a
            // project.
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "请选择工程文件夹";
            fbd.ShowNewFolderButton = false;
            if (m_defaultPath != "")
            {
                fbd.SelectedPath = m_defaultPath;
            }
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                string selectedPath = fbd.SelectedPath;
                //添加到项目地块集合中
                try
                {
                    // Adds the chosen folder to the device list only when BaseInfo.db is directly
                    // inside it. There is no duplicate check, so choosing the same folder twice
                    // lists it twice.
                    ProjectInformationModel tempmodel = new ProjectInformationModel();
                    tempmodel.ProjectPath = selectedPath;
                    DirectoryInfo dri = new DirectoryInfo(selectedPath);
                    FileInfo[] findfis = dri.GetFiles("BaseInfo.db");
                    if (findfis.Length > 0)
                    {
                        EngineEntity.Database tempDB = SamplePlotsHandle.CreateDbIfGetNull(findfis[0].FullName);
                        BaseInfoModel infoNodel = tempDB.Query<BaseInfoModel>(EngineEntity.Sql.Builder.Select("*").From("DefTabTELSAVEL")).FirstOrDefault();
                        tempmodel.ProjectName = infoNodel.ProjectName;
                        tempmodel.MapSheetName = infoNodel.MapSheetName;
                        tempDB.Dispose();
                        tempmodel.IsChecked = false;
                        // Writes into the device-list field directly, so this needs
                        // getOldProjectDataCollection to have created the collection first.
                        this._sampPlotColl.Add(tempmodel);
                    }
                }
                catch { }
                // Remembered even when the folder was not added, so the next picker in
                // AddProjectSource or AddExportDirectory opens there.
                m_defaultPath = selectedPath;
            }
        }
        #endregion
        #region 地块管理命令
        private RelayCommand _recyclePlotDataCmd = null;
        public ICommand RecyclePlotDataCmd
        {
            get
            {
                // Enabled only while some device project is checked, which also means
                // PlotMobileCollect is not null when RecyclePlotData loops over it.
                if (_recyclePlotDataCmd == null) _recyclePlotDataCmd = new RelayCommand(() => RecyclePlotData(), () => HasSelectPlot());
                return _recyclePlotDataCmd;
            }
        }
        /// <summary>
        /// 回收地块
        /// </summary>
        public void RecyclePlotData()
        {
            // The import directory is created if missing, so every recycled project has a place to
            // land.
            string ImportPath = DbPath.Config.ImportPath;
            if (!Directory.Exists(ImportPath))
            {
                Directory.CreateDirectory(ImportPath);
            }
            foreach (Model.ProjectInformationModel sampModel in this.PlotMobileCollect)
            {
                if (sampModel.IsChecked)
                {
                    //从平板中回收工程到【已导入工程管理界面】
                    string oldFolder = Path.Combine(sampModel.ProjectPath);
                    // The project's own folder name is combined with the pad code when naming the
                    // import folder.
                    string oldFolderName = Path.GetFileName(oldFolder);
                    // Read once per project from the devcode.txt file three levels above the
                    // project folder. The fixed fallback is used when that file cannot be read.
                    string PadCode = ReadPadCode(oldFolder);//回收的平板编码
                    string newFolder = Path.Combine(ImportPath, sampModel.MapSheetName);
                    string newFolderStr = Path.Combine(ImportPath, sampModel.MapSheetName);
                    // A project that already sits directly in the import directory keeps its map
                    // sheet name as the target. Any other project goes to
                    // "<ImportPath>\<folder>_<padcode>". For example, "E:\Data\P1" with pad code
                    // "07" gives "<ImportPath>\P1_07". The parent check is an exact string match.
                    if (!Path.GetDirectoryName( oldFolder).Equals(ImportPath))
                    {
                        newFolderStr = string.Format("{0}\\{1}_{2}", ImportPath, oldFolderName, PadCode); 
                    }
                    bool shouldImport = false;
                    // An existing target is deleted recursively only when the user says yes.
                    // Saying no skips this project and goes on with the others.
                    if (Directory.Exists(newFolderStr))
                    {
                        if (WpfMessageService.SafeThreadShowQuestion("图幅号为[" + string.Format("{0}_{1}", oldFolderName, PadCode) + "]" + "的项目已存在,点击【是】则覆盖已有项目，点击【否】则放弃本次操作！", "询问").Value)
                        {
                            Directory.Delete(newFolderStr, true);
                            shouldImport = true;
                        }
                    }
                    else
                    {
                        shouldImport = true;
                    }
                    if (shouldImport)
                    {
                        AsynProgressUIDisplay.ShowWaitCircle();

                        #region 回收工程数据
                        //过滤器
                        List<string> androidFilterDirs = new List<string>();
                        // A skip list of directory names and file extensions, passed to both copy
                        // routines. The same lists serve the local copy and the Android copy.
                        androidFilterDirs.Add("OfflineMap");
                        List<string> androidFilterEx = new List<string>();
                        androidFilterEx.Add(".jxt"); androidFilterEx.Add(".io"); androidFilterEx.Add(".trm");//采集外业数据
                        androidFilterEx.Add(".grd"); androidFilterEx.Add(".sxt");//内业数据
                        androidFilterEx.Add(".zip"); androidFilterEx.Add(".tif"); androidFilterEx.Add(".tiff");//外业数据
                        // Starts as 1 (failure). The local branch sets it to 0 once the copy call
                        // returns, and the Android branch takes the helper's return code.
                        int result = 1;//0为成功1为失败
                        if (!Directory.Exists(newFolderStr))
                        {
                            //创建新工程文件夹
                            Directory.CreateDirectory(newFolderStr);
                        }
                        // A project folder that exists on the local file system is copied with the
                        // PC routine. Otherwise the path is treated as an Android path and pulled
                        // with the helper.
                        if (Directory.Exists(oldFolder))//如果包含*/工程数据/工程文件夹（PC的文件）
                        {
                            DbPath.Config.CopyFolderWithChildFileOrFolder(oldFolder, newFolderStr, androidFilterDirs, androidFilterEx, true);
                            result = 0;
                        }
                        else//如果包含*/工程数据/Tinytown/工程文件夹（Android的文件）
                        {
                            result = AndroidAssistant.PcAdrdCommHelper.CopyAdrdToPc(oldFolder, newFolderStr, AndroidAssistant.PcAdrdCommHelper.CreateAndroidFilter(androidFilterDirs), AndroidAssistant.PcAdrdCommHelper.CreateAndroidFilter(androidFilterEx), true);
                        }
                        #endregion
                        // The wait circle is shown and stopped for each recycled project, and each
                        // one gets its own success or failure tip.
                        AsynProgressUIDisplay.StopProgressUI();
                        if (result == 0)
                            NotifyMessageTipService.Tip("回收成功", "项目已回收！", "");
                        else
                            NotifyMessageTipService.Tip("回收失败", "项目回收失败！", "");
                    }
                }
            }
            // After all checked projects are handled, the device view and the existing-project
            // view are both refreshed, so recycled projects show up in the import list.
            var eidoc = MobileTerminalDataView.GetInstance;
            eidoc.RefreshMobilePlotItems();

            var edoc = ExistingFrojManageDocView.GetInstance;
            edoc.RefreshItems();
        }
        /// <summary>
        /// 读取平板所属部件编码
        /// </summary>
        /// <param name="prjInPadPath">工程数据文件夹目录</param>
        /// <returns></returns>
        private string ReadPadCode(string prjInPadPath)
        {
            // An empty path goes straight to the fallback code.
            if (!string.IsNullOrEmpty(prjInPadPath))
            {
                // Climbs three folders up from the project folder and looks for the device code
                // file there. For example, "X:\A\B\C\Proj" becomes "X:\A\B\C", then "X:\A\B", then
                // "X:\A", and finally "X:\A\系统文件\devcode.txt".
                string devCodeFile = Path.GetDirectoryName(prjInPadPath);
                devCodeFile = Path.GetDirectoryName(devCodeFile);
                devCodeFile = Path.GetDirectoryName(devCodeFile);
                devCodeFile += "\\系统文件\\devcode.txt";
                string outFile = "";
                try
                {
                    // On this connection type the file sits on the device. The path is switched to
                    // forward slashes, and the file is copied to a temp devcode.txt and read from
                    // there.
                    if (AndroidAssistant.PcAdrdCommHelper.ConnectedType == AndroidConnectedType.ConnAnotherAdrd)
                    {
                        devCodeFile = devCodeFile.Replace('\\', '/');
                        outFile = Path.Combine(ConfigService.TempDirectory, "devcode.txt");
                        AndroidAssistant.PcAdrdCommHelper.CopyAdrdToPc(devCodeFile, outFile, IntPtr.Zero, IntPtr.Zero, true);
                        devCodeFile = outFile;
                    }
                    if (File.Exists(devCodeFile))
                    {
                        using (StreamReader sr = new StreamReader(devCodeFile))
                        {
                            string str = sr.ReadLine();
                            // Skips leading empty lines. The first non-empty line, trimmed, is the
                            // code, and if none is found the fallback below is used.
                            while (string.IsNullOrEmpty(str) && !sr.EndOfStream)
                            {
                                str = sr.ReadLine();
                            }
                            if (!string.IsNullOrEmpty(str))
                                return str.Trim();

                        }
                    }
                }
                catch
                {
                    // On any read or copy error, the temp copy is deleted when it exists, and the
                    // fallback code is returned.
                    if (File.Exists(outFile))
                    {
                        try { File.Delete(outFile); }
                        catch { }
                    }
                }
            }
            // Fixed fallback returned whenever no non-empty line could be read.
            return "01234";
        }
        /// <summary>
        /// 从导入的项目中，获取平板编码
        /// </summary>
        /// <param name="path">项目路径</param>
        /// <returns></returns>
        private string GetPadCodeFromImportPrjPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // Splits on underscores and drops the empty parts. The code is returned only when
                // exactly two parts remain. For example, "P1__07" gives "P1" and "07", so it
                // returns "07", while "a_b_c" gives three parts and returns "".
                List<string> strs = path.Split('_').ToList();
                for (int i = strs.Count - 1; i > -1; i--)
                {
                    if (string.IsNullOrEmpty(strs[i]))
                        strs.RemoveAt(i);
                }
                if (strs.Count == 2) return strs[1];
            }
            return "";
        }
        /// <summary>
        /// 从导入的项目中，获取平板的项目名
        /// </summary>
        /// <param name="path">项目路径</param>
        /// <returns></returns>
        private string GetPadPrjNameFromImportPrjPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // Uses the same split as GetPadCodeFromImportPrjPath but returns the first
                // non-empty part. For example, "P1_07" gives "P1", and "_07" gives "07".
                List<string> strs = path.Split('_').ToList();
                for (int i = strs.Count - 1; i > -1; i--)
                {
                    if (string.IsNullOrEmpty(strs[i]))
                        strs.RemoveAt(i);
                }
                if (strs.Count > 0) return strs[0];
            }
            return "";
        }

        public bool HasSelectPlot()
        {
            // Returns false while the device list is still null, which keeps the recycle command
            // disabled before the first scan.
            if (PlotMobileCollect != null)
            {
                foreach (Model.ProjectInformationModel item in PlotMobileCollect) if (item.IsChecked) return true;
            }
            return false;
        }

        private RelayCommand _AllRecordSelectCmd = null;
        public ICommand AllRecordSelectCmd
        {
            get
            {
                // Has no can-execute check. It copies the current SelectedAllRecord value onto
                // every device item.
                if (_AllRecordSelectCmd == null) _AllRecordSelectCmd = new RelayCommand(() => SelectAllRecord());
                return _AllRecordSelectCmd;
            }
        }
        private bool _selectedAllRecord = false;

        /// <summary>
        /// 全选
        /// </summary>
        public void SelectAllRecord()
        {
            if (PlotMobileCollect != null)
            {
                foreach (Model.ProjectInformationModel item in PlotMobileCollect)
                {
                    // Copies the flag's current value and does not toggle it. SelectedAllRecord
                    // must therefore hold the wanted state before the command runs.
                    item.IsChecked = SelectedAllRecord;
                }
            }
        }
        public bool SelectedAllRecord
        {
            get
            {
                return _selectedAllRecord;
            }
            set
            {
                _selectedAllRecord = value;
                RaisePropertyChanged("SelectedAllRecord");
            }
        }
        #endregion
        #region 解除
        private RelayCommand _removeDriveCmd = null;
        public ICommand RemoveDriveCmd
        {
            get
            {
                // Enabled only while CancelIssue finds at least one mobile data path that exists
                // locally.
                if (_removeDriveCmd == null) _removeDriveCmd = new RelayCommand(() => RemoveMethod(), () => CancelIssue());
                return _removeDriveCmd;
            }
        }
        /// <summary>
        /// 解除盘符占用
        /// </summary>
        public void RemoveMethod()
        {
            // Only sets the eject request on the monitor singleton. What happens to the volume
            // after that is left to the monitor.
            MonitorRemovableVolume.GetInstance.EjectVolume = 1;
        }
        /// <summary>
        /// 判断是否成功解除盘符的占用
        /// </summary>
        /// <returns></returns>
        public bool CancelIssue()
        {
            bool issend = false;
            // Returns true at the first path in MobileDataDirectory that exists as a local
            // directory. An empty set gives false.
            foreach (PathItem item in MobileDataDirectory)
            {
                if (System.IO.Directory.Exists(item.FullPath))
                {
                    issend = true;
                    break;
                }
            }
            return issend;
        }
        #endregion
    }
}
