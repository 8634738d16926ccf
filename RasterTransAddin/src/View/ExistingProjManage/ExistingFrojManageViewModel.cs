/*
 * Supplies the existing-project view with project folders read from disk and the commands that act
 * on them. getOldProjectDataCollection fills OldProjectData from each subfolder's BaseInfo.db.
 * Check marks, set by the list or by AllRecordSelect, drive HasSelectPlot, which gates
 * SelectedProjToAndroid. That method copies each checked project's map-sheet folder to the first
 * mobile data directory known to MonitorRemovableVolume, then refreshes the mobile view and the
 * project view. Every property setter raises a change notification so bindings follow.
 */
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using ICSharpCode.Widgets;

namespace RasterTransAddin.View.ExistingProjManage
{
    public class ExistingFrojManageViewModel : EngineBase.Util.NotificationObject
    {
        #region 属性
        private string _ButtonName = "设置Android根目录";
        public string ButtonName
        {
            set
            {
                _ButtonName = value;
                RaisePropertyChanged("ButtonName");
            }

            get
            {
                return _ButtonName;
            }
        }

        private Visibility _AndrVisibleity = System.Windows.Visibility.Visible;
        public Visibility AndrVisibleity
        {
            set
            {
                _AndrVisibleity = value;
                RaisePropertyChanged("AndrVisibleity");
            }

            get
            {
                return _AndrVisibleity;
            }
        }

        private Visibility _isConnctionAndrDisplay = System.Windows.Visibility.Visible;
        public Visibility isConnctionAndrDisplay
        {
            set
            {
                _isConnctionAndrDisplay = value;
                RaisePropertyChanged("isConnctionAndrDisplay");
            }
            get
            {
                return _isConnctionAndrDisplay;
            }
        }

        private Visibility _isConnctionAndrStatus = System.Windows.Visibility.Visible;
        public Visibility isConnctionAndrStatus
        {
            set
            {
                _isConnctionAndrStatus = value;
                RaisePropertyChanged("isConnctionAndrStatus");
            }
            get
            {
                return _isConnctionAndrStatus;
            }
        }

        private bool _IsConectonAndroid = false;
        /// <summary>
        /// 连接转换器是否连接
        /// </summary>
        public bool IsConectonAndroid
        {
            get { return _IsConectonAndroid; }
            set
            {
                _IsConectonAndroid = value;
                RaisePropertyChanged("IsConectonAndroid");
            }
        }

        /// <summary>
        /// Three-state: the select-all box sets true or false, and the project list sets it to null
        /// on each selection change to show a mixed state.
        /// </summary>
        private bool? _SelectedAllRecord = false;
        /// <summary>
        /// 选中所有记录
        /// </summary>
        public bool? SelectedAllRecord
        {
            get { return _SelectedAllRecord; }
            set
            {
                _SelectedAllRecord = value;
                RaisePropertyChanged("SelectedAllRecord");
            }
        }

        private string _ProjectType = "已回收项目";
        /// <summary>
        /// 项目类型
        /// </summary>
        public string ProjectType
        {
            get { return _ProjectType; }
            set
            {
                _ProjectType = value;
                RaisePropertyChanged("ProjectType");
            }
        }

        /// <summary>
        /// getOldProjectDataCollection clears and refills this same instance rather than assigning
        /// a new collection.
        /// </summary>
        private Model.ProjectInformationCollection _OldProjectData = new Model.ProjectInformationCollection();
        /// <summary>
        /// 旧项目数据
        /// </summary>
        public Model.ProjectInformationCollection OldProjectData
        {
            get { return _OldProjectData; }
            set
            {
                _OldProjectData = value;
                RaisePropertyChanged("OldProjectData");
            }
        }
        #endregion

        #region 命令

        private RelayCommand _allRecordSelectCmd = null;
        /// <summary>
        /// 全选记录命令
        /// </summary>
        public ICommand AllRecordSelectCmd
        {
            get
            {
                // Created once on first access and reused, so bindings always receive the same
                // command object.
                if (_allRecordSelectCmd == null)
                    _allRecordSelectCmd = new RelayCommand(() => AllRecordSelect());
                return _allRecordSelectCmd;
            }
        }
        /// <summary>
        /// Applies the select-all state to every project. Reading SelectedAllRecord.Value throws
        /// InvalidOperationException when it is null, so this expects true or false.
        /// </summary>
        public void AllRecordSelect()
        {
            if (SelectedAllRecord.Value)
            {
                foreach (var item in OldProjectData)
                {
                    Model.ProjectInformationModel model = item as Model.ProjectInformationModel;
                    model.IsChecked = true;
                }
            }
            else
                if (!SelectedAllRecord.Value)
                {
                    foreach (var item in OldProjectData)
                    {
                        Model.ProjectInformationModel model = item as Model.ProjectInformationModel;
                        model.IsChecked = false;
                    }
                }
        }

        private RelayCommand _setAndroidRootPath = null;
        /// <summary>
        /// 设置Android根目录
        /// </summary>
        public ICommand SetAndroidRootPathCmd
        {
            get
            {
                if (_setAndroidRootPath == null)
                    _setAndroidRootPath = new RelayCommand(() => SetAndroidRootPath());
                return _setAndroidRootPath;
            }
        }
        /// <summary>
        /// Shows SetAndroidRoot in a screen-centred, fixed-size 420 by 160 window and blocks until
        /// the user closes it.
        /// </summary>
        public void SetAndroidRootPath()
        {
            var setAndroidRootWnd = new EngineBase.Controls.FloatWindow();
            setAndroidRootWnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            setAndroidRootWnd.Title = "设置安卓根目录";
            setAndroidRootWnd.Width = 420;
            setAndroidRootWnd.Height = 160;
            setAndroidRootWnd.ResizeMode = ResizeMode.NoResize;
            var setAndroidRootUI = new SetAndroidRoot();
            setAndroidRootWnd.Content = setAndroidRootUI;
            setAndroidRootWnd.ShowDialog();
        }

        private RelayCommand _SelectedProjToAndroidCmd = null;
        /// <summary>
        /// 选中项目文件拷贝至Android设备
        /// </summary>
        public ICommand SelectedProjToAndroidCmd
        {
            get
            {
                if (_SelectedProjToAndroidCmd == null)
                    _SelectedProjToAndroidCmd = new RelayCommand(() => SelectedProjToAndroid(), () => HasSelectPlot());
                return _SelectedProjToAndroidCmd;
            }
        }
        /// <summary>
        /// Copies the map-sheet folder of each checked project to the device. For example, a
        /// project folder D:\data\P1 with map sheet M gives the source D:\data\M, because
        /// GetDirectoryName drops the project folder itself.
        /// </summary>
        public void SelectedProjToAndroid()
        {
            //Android设备数据目录
            var mobileRootPath = MonitorRemovableVolume.GetInstance.MobileDataDir.Count > 0 ?
                MonitorRemovableVolume.GetInstance.MobileDataDir[0].FullPath : "";
            foreach (Model.ProjectInformationModel item in OldProjectData)
                if (item.IsChecked)
                {
                    string s_sourcePath = System.IO.Path.GetDirectoryName(item.ProjectPath) + "\\" + item.MapSheetName;
                    string s_desPath = System.IO.Path.Combine(mobileRootPath, item.MapSheetName);
                    // An existing destination folder on the device is replaced only when the user
                    // confirms.
                    if (System.IO.Directory.Exists(s_desPath))
                    {
                        var overwrite = System.Windows.Forms.MessageBox.Show("图幅号为" + item.MapSheetName + "的项目已存在"
                            + ",点击【确定】则覆盖已有项目，点击【取消】则放弃本次操作！", "提示",
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        if (overwrite == DialogResult.OK)
                        {
                            EngineBase.Services.SamplePlotsHandle.CopyDir(s_sourcePath, s_desPath);
                        }
                    }
                    else
                    {
                        EngineBase.Services.SamplePlotsHandle.CopyDir(s_sourcePath, s_desPath);
                    }
                }
            // Runs after the loop whether or not any folder was copied, so both refreshes and the
            // success tip happen even when every overwrite was declined.
            var mobilePlots = RasterTransAddin.MobileTerminal.MobileTerminalDataView.GetInstance;
            mobilePlots.RefreshMobilePlotItems();
            // GetInstance builds a new document view if the earlier one has been closed.
            var welcomeItem = ExistingFrojManageDocView.GetInstance;
            welcomeItem.RefreshItems();
            EngineBase.Services.NotifyMessageTipService.Tip("成功至Android设备", "所项目已成功拷贝至Android设备！", "", null);
        }

        /// <summary>
        /// 选中图斑是否数据合法
        /// </summary>
        /// <returns></returns>
        public bool HasSelectPlot()
        {
            bool result = false;
            // Stops at the first checked project; an empty list leaves result false.
            foreach (Model.ProjectInformationModel item in OldProjectData)
                if (item.IsChecked)
                {
                    result = true;
                    break;
                }
            // This method only ever sets IsConectonAndroid to true, so the result reflects earlier
            // detections as well as the current one.
            if (MonitorRemovableVolume.GetInstance.MobileDataDir.Count > 0)
                IsConectonAndroid = true;
            return result && IsConectonAndroid;
        }

        #endregion
        #region 方法
        /// <summary>
        /// Rebuilds the list from the immediate subfolders of path. Each subfolder holding a
        /// BaseInfo.db file becomes an unchecked entry named from that database, and other
        /// subfolders are skipped. Clearing comes first, so a missing path leaves the list empty.
        /// </summary>
        public void getOldProjectDataCollection(string path)
        {
            _OldProjectData.Clear();
            if (!System.IO.Directory.Exists(path))
                return;
            var directoryList = System.IO.Directory.GetDirectories(path);
            foreach (var items in directoryList)
            {
                Model.ProjectInformationModel ProjectInformationModel = new Model.ProjectInformationModel();
                ProjectInformationModel.ProjectPath = items;
                //项目名称
                System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(items);
                //获取文件夹内 文件的下的指定文件FileInfo对象
                var folderMsg = folder.GetFiles("BaseInfo.db");
                // GetFiles matches that exact file name in this folder only, not in nested
                // folders.
                if (folderMsg.Length > 0)
                {
                    var ms = EngineBase.Services.SamplePlotsHandle.CreateDbIfGetNull(folderMsg[0].FullName);
                    // Only the first DefTabTELSAVEL row supplies the project and map sheet names.
                    var model = ms.Query<EngineEntity.Model.BaseInfoModel>(
                                       EngineEntity.Sql.Builder.Select("*").From("DefTabTELSAVEL")).FirstOrDefault();
                    ProjectInformationModel.ProjectName = model.ProjectName;
                    ProjectInformationModel.MapSheetName = model.MapSheetName;
                    // The database handle is disposed once the two names have been copied out.
                    ms.Dispose();
                    ProjectInformationModel.IsChecked = false;
                    _OldProjectData.Add(ProjectInformationModel);
                }
            }
        }
        #endregion
    }
}
