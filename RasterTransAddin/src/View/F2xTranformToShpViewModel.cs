/*
 * Scans a chosen survey folder and converts what it finds into output under the application's
 * 数据目录\已转换数据 tree. RecyclePlotData fills four lists from the folder: .f2x layers, picture and
 * media files, track shapefiles, and .line track logs. SubMitToCentralMethod then works through
 * them in a fixed order. It copies the pictures first, because their copy paths build the
 * filemapDir map that the later attribute transfers receive. Next it converts each checked .f2x
 * layer to a shapefile and moves its .db rows into a shared .mdb. Last, it copies the track
 * shapefiles and writes the .line logs into polyline shapefiles.
 */
using EngineBase;
using EngineBase.Services;
using EngineBase.Util;
using ICSharpCode.Widgets;
using RasterTransAddin.View.Shp;
using SourceDataStruct;
using SourceDataStruct.XMLdbToDbfRuleViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RasterTransAddin.View
{
    /// <summary>
    /// View model for the conversion window; every property setter raises RaisePropertyChanged with
    /// its own name, so bound controls refresh after RecyclePlotData or the commands change state.
    /// </summary>
    public class F2xTranformToShpViewModel : NotificationObject
    {
        public bool IsFinish = false;

        public F2xToShp View = null;

        /// <summary>
        /// Public and writable, so code outside CreateInstance can also replace or clear the shared
        /// object.
        /// </summary>
        public static F2xTranformToShpViewModel Instance;

        /// <summary>
        /// Lazily creates the shared view model on first call and returns that same object on every
        /// later call while Instance stays non-null.
        /// </summary>
        public static F2xTranformToShpViewModel CreateInstance()
        {
            if (Instance == null)
            {
                Instance = new F2xTranformToShpViewModel();
            }
            return Instance;
        }
        /// <summary>
        /// Starts as prompt text rather than a path, and AddtionIsEnable keeps its default false
        /// until the setter below runs for the first time.
        /// </summary>
        private string _ImportDataPath = "选择需要转换数据文件夹";

        public string ImportDataPath
        {
            get { return _ImportDataPath; }
            // Only the exact empty string disables AddtionIsEnable; any other value, including
            // null, enables it.
            set
            {
                _ImportDataPath = value;
                if (_ImportDataPath == "")
                {
                    AddtionIsEnable = false;
                }
                else
                {
                    AddtionIsEnable = true;
                }
                this.RaisePropertyChanged("ImportDataPath");
            }
        }
        private string _OutputDataPath = "选择要生成的Shp数据的路径";
        public string OutputDataPath
        {
            get { return _OutputDataPath; }
            set
            {
                _OutputDataPath = value;
                this.RaisePropertyChanged("OutputDataPath");
            }
        }
        RelayCommand _recyclePlotDataCmd = null;
        /// <summary>
        /// Created on first read and cached, so every binding gets the same command instance, which
        /// runs the folder scan.
        /// </summary>
        public System.Windows.Input.ICommand SelectedCommand
        {
            get
            {
                if (_recyclePlotDataCmd == null)
                {
                    _recyclePlotDataCmd = new RelayCommand(() => RecyclePlotData());
                }
                return _recyclePlotDataCmd;
            }
        }
        /// <summary>
        /// Does nothing on Cancel. On OK, it rebuilds all four lists from the top-level entries of
        /// the chosen folder, one branch per kind of entry. Any exception ends the scan silently,
        /// leaving the lists as filled up to that point.
        /// </summary>
        public void RecyclePlotData()
        {
            try
            {
                FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                folderDialog.Description = "请选择文件路径";
                folderDialog.SelectedPath = AppDomain.CurrentDomain.BaseDirectory + @"数据目录\新建数据\";
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    // Clearing before reading the new path makes a second selection replace the
                    // earlier lists instead of merging with them.
                    TrackDataCollect.Clear();
                    TrackLinesCollect.Clear();
                    PictureDataCollect.Clear();
                    ImportDataCollect.Clear();
                    // Goes through the property, so the bound path text updates and
                    // AddtionIsEnable turns on.
                    ImportDataPath = folderDialog.SelectedPath;
                    // dir1.Name, the last segment of the chosen path, becomes the project folder
                    // name in every destination; for example, D:\Survey\ProjA gives ProjA.
                    DirectoryInfo dir1 = new DirectoryInfo(ImportDataPath);
                    if (ImportDataPath != "")
                    {
                        FileSystemInfo fsDir = new DirectoryInfo(ImportDataPath);
                        DirectoryInfo dire = fsDir as DirectoryInfo;
                        // Returns only direct children, both files and folders; deeper levels are
                        // reached only inside the named-folder branches below.
                        FileSystemInfo[] fsinfoArr = dire.GetFileSystemInfos();
                        for (int i = 0; i < fsinfoArr.Length; i++)
                        {
                            string fName = fsinfoArr[i].FullName;
                            FileInfo fInfo = fsinfoArr[i] as FileInfo;

                            // The extension test is case-sensitive, so a top-level file named
                            // X.F2X is not picked up.
                            if (fInfo != null && fInfo.Extension == ".f2x")
                            {

                                ImportData _ImportData = new ImportData();
                                _ImportData.DisplayItemName = fInfo.FullName;
                                // Layers start unchecked; only checked layers are converted, so
                                // the user or SelectedAllCommand must tick them.
                                _ImportData.IsChecked = false;
                                // Cuts the name at its first dot. For example, roads.f2x gives
                                // ...\已转换数据\ProjA\roads.shp, and a.b.f2x gives ...\ProjA\a.shp.
                                _ImportData.DbFullPath = AppDomain.CurrentDomain.BaseDirectory + @"数据目录\已转换数据\" + dir1.Name + @"\" + fInfo.Name.Substring(0, fInfo.Name.IndexOf('.')) + ".shp";
                                // Skips an entry whose source full path is already listed.
                                int c = ImportDataCollect.Where(a => a.DisplayItemName == _ImportData.DisplayItemName).Count();
                                if (c == 0)
                                {
                                    ImportDataCollect.Add(_ImportData);
                                }

                            }
                            else if (fInfo == null && (fsinfoArr[i].Name == "观测点" || fsinfoArr[i].Name == "手绘图" || fsinfoArr[i].Name == "调查点" || fsinfoArr[i].Name == "专门工程地质点"))         //不是文件类型，则为文件夹类型
                            {
                                // For the four picture folders, every file at any depth and with
                                // any extension goes into PictureDataCollect, with its destination
                                // worked out by GetPictureOutFullPath.
                                DirectoryInfo Folder1 = new DirectoryInfo(fName);
                                FileInfo[] files1 = Folder1.GetFiles("*.*", SearchOption.AllDirectories);
                                string DBFullPath = AppDomain.CurrentDomain.BaseDirectory + @"数据目录\已转换数据\" + dir1.Name + @"\" + fsinfoArr[i].Name + @"\";
                                for (int j = 0; j < files1.Length; j++)
                                {
                                    FileInfo fileNow = files1[j];
                                    if (fileNow != null)
                                    {
                                        ImportData _ImportData = new ImportData();
                                        _ImportData.DisplayItemName = fileNow.FullName;
                                        // The copy pass in SubMitToCentralMethod takes every
                                        // picture entry whatever its IsChecked value; here the
                                        // flag only counts toward enabling the submit command.
                                        _ImportData.IsChecked = true;
                                        _ImportData.DbFullPath = GetPictureOutFullPath(fileNow.FullName, @"数据目录\已转换数据\", dir1.Name, fsinfoArr[i].Name);
                                        int c = PictureDataCollect.Where(a => a.DisplayItemName == _ImportData.DisplayItemName).Count();
                                        if (c == 0)
                                        {
                                            PictureDataCollect.Add(_ImportData);
                                        }
                                    }
                                }
                            }
                            else if (fInfo == null && fsinfoArr[i].Name == "其他图层")         //不是文件类型，则为文件夹类型
                            {
                                // In 其他图层, .f2x files are searched at any depth but listed
                                // unchecked, like the top-level layers.
                                DirectoryInfo Folder1 = new DirectoryInfo(fName);
                                FileInfo[] files1 = Folder1.GetFiles("*.f2x", SearchOption.AllDirectories);
                                for (int j = 0; j < files1.Length; j++)
                                {
                                    ImportData _ImportData = new ImportData();
                                    _ImportData.DisplayItemName = files1[j].FullName;
                                    _ImportData.IsChecked = false;
                                    // Every nested level is flattened into
                                    // ...\ProjA\其他图层\name.shp, so two files with the same name in
                                    // different subfolders share one destination.
                                    _ImportData.DbFullPath = AppDomain.CurrentDomain.BaseDirectory + @"数据目录\已转换数据\" + dir1.Name + @"\其他图层\" + files1[j].Name.Substring(0, files1[j].Name.IndexOf('.')) + ".shp";
                                    int c = ImportDataCollect.Where(a => a.DisplayItemName == _ImportData.DisplayItemName).Count();
                                    if (c == 0)
                                    {
                                        ImportDataCollect.Add(_ImportData);
                                    }
                                }
                            }
                            else if (fInfo == null && fsinfoArr[i].Name == "轨迹")         //不是文件类型，则为文件夹类型
                            {
                                // In 轨迹, only the direct subfolders 轨迹矢量图 and line文件 are read, and
                                // only their own files, not any deeper ones.
                                DirectoryInfo Folder1 = new DirectoryInfo(fName);
                                // The exact-name pattern can match at most one subfolder, so index
                                // 0 is the only candidate.
                                DirectoryInfo[] GJShps = Folder1.GetDirectories("轨迹矢量图", SearchOption.TopDirectoryOnly);
                                if (GJShps.Count() > 0)//查找指定名称l
                                {
                                    FileInfo[] files1 = GJShps[0].GetFiles();
                                    for (int j = 0; j < files1.Length; j++)
                                    {
                                        if (files1[j].Extension == ".shp")
                                        {
                                            ImportData _ImportData = new ImportData();
                                            _ImportData.DisplayItemName = files1[j].FullName;
                                            _ImportData.IsChecked = true;
                                            // The destination sits directly under the project
                                            // folder as ...\ProjA\轨迹矢量图\name.shp, not under a 轨迹
                                            // folder.
                                            _ImportData.DbFullPath = AppDomain.CurrentDomain.BaseDirectory + @"数据目录\已转换数据\" + dir1.Name + @"\轨迹矢量图\" + files1[j].Name;
                                            int c = PictureDataCollect.Where(a => a.DisplayItemName == _ImportData.DisplayItemName).Count();
                                            if (c == 0)
                                            {
                                                TrackDataCollect.Add(_ImportData);
                                            }

                                        }
                                    }

                                }
                                Folder1 = new DirectoryInfo(fName);
                                GJShps = Folder1.GetDirectories("line文件", SearchOption.TopDirectoryOnly);
                                if (GJShps.Count() > 0)//查找指定名称l
                                {
                                    FileInfo[] files1 = GJShps[0].GetFiles();
                                    for (int j = 0; j < files1.Length; j++)
                                    {
                                        if (files1[j].Extension == ".line")
                                        {
                                            ImportData _ImportData = new ImportData();
                                            _ImportData.DisplayItemName = files1[j].FullName;
                                            _ImportData.IsChecked = true;
                                            // For .line logs DbFullPath is a folder ending in a
                                            // backslash, not a file; the line conversion adds the
                                            // group key and extensions to it.
                                            _ImportData.DbFullPath = AppDomain.CurrentDomain.BaseDirectory + @"数据目录\已转换数据\" + dir1.Name + @"\line文件\";
                                            int c = PictureDataCollect.Where(a => a.DisplayItemName == _ImportData.DisplayItemName).Count();
                                            if (c == 0)
                                            {
                                                TrackLinesCollect.Add(_ImportData);
                                            }

                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the copy destination for a picture-folder file under &lt;base&gt;\path1\prjName\.
        /// Files from 调查点 and 手绘图 are placed into fixed 调查点 subfolders. Files from any other folder
        /// keep the folder chain found below the prjName segment of their source path.
        /// </summary>
        private string GetPictureOutFullPath(string sourceFullPath, string path1 = @"数据目录\已转换数据\", string prjName = "NewProject", string flagStr = "调查点")
        {
            string savePath = AppDomain.CurrentDomain.BaseDirectory + path1 + prjName + @"\";
            string Path_txt = Path.GetDirectoryName(sourceFullPath);
            string fileName_txt = Path.GetFileNameWithoutExtension(sourceFullPath);
            string extName = Path.GetExtension(sourceFullPath);
            if (flagStr == "调查点")
            {
                // Any subfolder depth in the source is dropped, so every 调查点 file lands directly
                // in 调查点\多媒体.
                savePath = savePath + "调查点\\多媒体\\" + fileName_txt + extName;
            }
            else if (flagStr == "手绘图")
            {
                string path2 = "调查点\\平面图\\" + fileName_txt + extName;
                // Splits the name on '-' and drops empty parts, so D12--c-01 gives [D12, c, 01].
                // Its second part, c, matches C without regard to case, and the file goes to 剖面图.
                List<string> namePart = fileName_txt.Split('-').ToList();
                for (int p = namePart.Count - 1; p > -1; p--)
                {
                    if (string.IsNullOrEmpty(namePart[p]))
                    {
                        namePart.RemoveAt(p);
                    }
                }
                // Names with fewer than two parts, or a second part other than L or C, keep the
                // 平面图 default.
                if (namePart.Count > 1)
                {
                    if (namePart[1].ToUpper() == "L")
                    {
                        path2 = "调查点\\平面图\\" + fileName_txt + extName;
                    }
                    else if (namePart[1].ToUpper() == "C")
                    {
                        path2 = "调查点\\剖面图\\" + fileName_txt + extName;
                    }
                }
                savePath = savePath + path2;
            }
            else
            {
                // Collects parts in reverse: the extension, the name, then each folder from the
                // innermost upward, stopping at the nearest segment equal to prjName.
                List<string> pathPart = new List<string>();
                pathPart.Add(extName);
                pathPart.Add(fileName_txt);
                List<string> paths = Path_txt.Split(new char[] { '\\', '/' }).ToList();
                for (int p = paths.Count - 1; p > -1; p--)
                {
                    if (paths[p] == prjName)
                    {
                        break;
                    }
                    else
                    {
                        pathPart.Add(paths[p]);
                    }
                }
                // For example, D:\Survey\ProjA\观测点\照片\p1.jpg with prjName ProjA gives pathPart
                // [.jpg, p1, 照片, 观测点] and flag 1. The first loop adds 观测点\ and 照片\; the second
                // adds p1 and .jpg without a separator.
                int flag = 1;

                if (string.IsNullOrEmpty(extName.Trim()))
                {
                    flag = 0;
                }
                for (int p = pathPart.Count - 1; p > flag; p--)
                {
                    savePath = savePath + pathPart[p] + "\\";
                }

                for (int p = flag; p > -1; p--)
                {
                    savePath = savePath + pathPart[p];
                }
            }
            return savePath;
        }

        RelayCommand _SaveShpDataCmd = null;
        /// <summary>
        /// Created on first read and cached; it runs SaceShpData.
        /// </summary>
        public System.Windows.Input.ICommand SaveShpCmd
        {
            get
            {
                if (_SaveShpDataCmd == null)
                {
                    _SaveShpDataCmd = new RelayCommand(() => SaceShpData());
                }
                return _SaveShpDataCmd;
            }
        }

        /// <summary>
        /// Only records the chosen .shp path in OutputDataPath; Cancel leaves the previous value in
        /// place.
        /// </summary>
        public void SaceShpData()
        {
            Microsoft.Win32.SaveFileDialog saveFileDlg = new Microsoft.Win32.SaveFileDialog();
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.Filter = "Shp数据文件(*.shp)|*.shp";
            bool blank;
            // The WPF dialog returns a nullable bool, so comparing with true treats both Cancel
            // and null as no choice.
            blank = saveFileDlg.ShowDialog() == true;
            if (blank)
            {
                OutputDataPath = saveFileDlg.FileName;
            }
        }

        private bool _AddtionIsEnable;
        public bool AddtionIsEnable
        {
            get { return _AddtionIsEnable; }
            set { _AddtionIsEnable = value; this.RaisePropertyChanged("AddtionIsEnable"); }
        }
        /// <summary>
        /// These four lists hold, in order, .f2x layers, .line logs, track shapefiles and picture
        /// files. RecyclePlotData empties them in place rather than assigning new lists, so their
        /// setters do not run during a scan.
        /// </summary>
        private ImportDataCollection _ImportDataCollect = new ImportDataCollection();
        public ImportDataCollection ImportDataCollect
        {
            get { return _ImportDataCollect; }
            set { _ImportDataCollect = value; this.RaisePropertyChanged("ImportDataCollect"); }
        }
        private ImportDataCollection _TrackLinesCollect = new ImportDataCollection();
        public ImportDataCollection TrackLinesCollect
        {
            get { return _TrackLinesCollect; }
            set { _TrackLinesCollect = value; this.RaisePropertyChanged("TrackLinesCollect"); }
        }
        /// <summary>
        /// True groups .line logs into one shapefile per day key; false puts all of them into a
        /// single 轨迹线 shapefile.
        /// </summary>
        private bool _exportByDay = true;
        public bool ExportLineFileByDay
        {
            get { return _exportByDay; }
            set { _exportByDay = value; this.RaisePropertyChanged("ExportLineFileByDay"); }
        }
        private ImportDataCollection _TrackDataCollect = new ImportDataCollection();
        public ImportDataCollection TrackDataCollect
        {
            get { return _TrackDataCollect; }
            set { _TrackDataCollect = value; this.RaisePropertyChanged("TrackDataCollect"); }
        }
        private ImportDataCollection _PictureDataCollect = new ImportDataCollection();
        public ImportDataCollection PictureDataCollect
        {
            get { return _PictureDataCollect; }
            set { _PictureDataCollect = value; this.RaisePropertyChanged("PictureDataCollect"); }
        }
        RelayCommand _AddtionalCommand = null;
        public System.Windows.Input.ICommand AddtionalCommand
        {
            get
            {
                if (_AddtionalCommand == null)
                {
                    _AddtionalCommand = new RelayCommand(() => AddtionalInfoToImportDataMethod(), () => true);
                }
                return _AddtionalCommand;
            }
        }
        public void AddtionalInfoToImportDataMethod()
        {
        }
        RelayCommand _SelectedAllCommand = null;
        public System.Windows.Input.ICommand SelectedAllCommand
        {
            get
            {
                if (_SelectedAllCommand == null)
                {
                    _SelectedAllCommand = new RelayCommand(() => SelectedAllCommandMethod(), () => true);
                }
                return _SelectedAllCommand;
            }
        }
        /// <summary>
        /// Only sets entries to checked and never clears them; it covers all four lists, although
        /// only the layer list reads IsChecked when converting.
        /// </summary>
        public void SelectedAllCommandMethod()
        {
            foreach (ImportData A in ImportDataCollect)
            {
                A.IsChecked = true;
            }
            foreach (ImportData A in TrackDataCollect)
            {
                A.IsChecked = true;
            }
            foreach (ImportData A in TrackLinesCollect)
            {
                A.IsChecked = true;
            }
            foreach (ImportData A in PictureDataCollect)
            {
                A.IsChecked = true;
            }

        }
        RelayCommand _SubMitToCentralCommand = null;
        public System.Windows.Input.ICommand SubMitToCentralCommand
        {
            get
            {
                if (_SubMitToCentralCommand == null)
                {
                    // Enabled while any entry in any list is checked. Because picture entries
                    // start checked, a scan that finds picture files enables the submit command
                    // even when no layer is ticked.
                    _SubMitToCentralCommand = new RelayCommand(() => SubMitToCentralMethod(), () => {
                        return ImportDataCollect.Where(a => a.IsChecked).Count() > 0 || TrackDataCollect.Where(a => a.IsChecked).Count() > 0 || TrackLinesCollect.Where(a => a.IsChecked).Count() > 0 || PictureDataCollect.Where(a => a.IsChecked).Count() > 0;
                    });
                }
                return _SubMitToCentralCommand;
            }
        }
        /// <summary>
        /// Runs five stages in order: copying pictures, converting layers, the single-table pass,
        /// copying tracks, and writing line shapefiles. The wait circle is stopped on each exit
        /// path. An exception from any stage jumps to the outer catch and ends the run with an
        /// error box, and files written by earlier stages stay on disk.
        /// </summary>
        public void SubMitToCentralMethod()
        {
            try
            {
                AsynProgressUIDisplay.ShowWaitCircle();
                // This subfolder list, filemapDir and doneFile are passed into each
                // Db2DbPlotsTrans call; doneFile goes by ref, so every transfer in this run shares
                // one list.
                List<string> picFolder = new string[] { "平面图", "剖面图", "多媒体", "示意图", "照片" }.ToList();
                Dictionary<string, string> filemapDir = new Dictionary<string, string>();
                List<string> doneFile = new List<string>();

                #region  复制文件到/已转换数据/
                // Set once, from the first picture copied, and used afterwards to create the
                // standard subfolder tree.
                string commFullpath = "";
                foreach (ImportData kk in PictureDataCollect)
                {
                    ImportData _ImportData = kk;
                    List<string> dir = new List<string>();
                    //获取并创建文件夹
                    string fullDir = Path.GetDirectoryName(_ImportData.DbFullPath);
                    // Walks up from the destination folder to the drive root, so dir[0] is the
                    // innermost folder and the last entry is the root.
                    while (!string.IsNullOrEmpty(fullDir))//把应该创建的文件夹路径加入到List里面
                    {
                        dir.Add(fullDir);
                        fullDir = Path.GetDirectoryName(fullDir);
                    }
                    foreach (string d in dir)
                    {
                        if (!Directory.Exists(d))
                        {
                            Directory.CreateDirectory(d);
                        }
                    }
                    // Looks for the 已转换数据 folder in the chain and takes the entry one level below
                    // it, which is the project folder. For ...\ProjA\调查点\多媒体\a.jpg, dir[3] matches
                    // and dir[2], ...\ProjA, is taken.
                    if (string.IsNullOrEmpty(commFullpath))
                    {
                        commFullpath = AppDomain.CurrentDomain.BaseDirectory + @"数据目录\已转换数据";
                        for (int i = 0; i < dir.Count; i++)
                        {
                            if (dir[i].Equals(commFullpath))
                            {
                                // When the match is at index 0 or 1, nothing is taken, and
                                // commFullpath stays at the 已转换数据 folder itself.
                                if (i > 1)
                                {
                                    commFullpath = dir[i - 1];
                                    break;
                                }
                            }
                        }
                    }

                    // Overwrites any existing copy; the source is the scanned path held in
                    // DisplayItemName.
                    File.Copy(_ImportData.DisplayItemName, _ImportData.DbFullPath, true);
                    string[] folderArr = _ImportData.DbFullPath.Split('\\');
                    // Maps each picture's base name to the folder two levels above its copy, e.g.
                    // ...\Proj\调查点\多媒体\a.jpg gives 调查点. A repeated base name, even one from
                    // another folder or with another extension, keeps the later picture's folder,
                    // as the copy above keeps the later of two files with one destination.
                    filemapDir[Path.GetFileNameWithoutExtension(_ImportData.DisplayItemName)] = folderArr[folderArr.Length - 3];
                }
                // commFullpath is always set once a picture is processed, so the tree is created
                // whenever PictureDataCollect is non-empty.
                if (!string.IsNullOrEmpty(commFullpath))  //创建子文件夹
                {
                    CheckOutDirectoryTree(commFullpath);
                }
                #endregion

                #region 图层要素转换代码

                #region 初始化
                // A relative path is resolved against the process's current directory, not the
                // application base directory used elsewhere.
                string ruleXmlPath = @"Template\XMLRule.xml";
                DbfToExcelConfigation dbfToExcelConfigation = EngineBase.Services.XmlHelper.XmlDeserializeFromFile<DbfToExcelConfigation>(ruleXmlPath, Encoding.UTF8);

                // The selected folder's own name, for example ProjA, which names the shared
                // ProjA.mdb that all layers write into.
                string strName1 = Path.GetFileName(_ImportDataPath);

                // A layer gets an attribute transfer only when its output base name exactly equals
                // one of these sheet names.
                List<string> dbRight = dbfToExcelConfigation.Tables.Select(a => a.SheetName).ToList();
                // Only checked layers are converted; this list is also the one the single-table
                // pass reads.
                List<ImportData> ImportedData = ImportDataCollect.Where(A => A.IsChecked).ToList();
                #endregion
                #endregion

                #region 矢量化图像
                foreach (ImportData xx in ImportedData)
                {
                    ImportData _ImportData = xx;
                    string dir = System.IO.Path.GetDirectoryName(_ImportData.DbFullPath);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    bool trans = false;
                    try
                    {
                        // An exception from the converter counts as a failure, the same as a false
                        // return.
                        trans = DataTransClass.TransRYGToShp(_ImportData.DisplayItemName, _ImportData.DbFullPath, DataTransClass.FunctionProcess);
                    }
                    catch { }
                    if (!trans)
                    {
                        DialogResult resultGo = System.Windows.Forms.MessageBox.Show("数据" + _ImportData.DisplayItemName + "转换失败，是否要继续转换其他数据！", "提示",
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                        // OK skips this layer's database step and moves on. Cancel returns at
                        // once, so the single-table, track and line stages never run and no
                        // completion tip appears.
                        if (resultGo == System.Windows.Forms.DialogResult.OK)
                        {
                            continue;
                        }
                        else
                        {
                            EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                            return;
                        }
                    }

                    ///根据命名判断要素的类型，然后写入mdb数据库
                    #region 写入mdb数据库
                    string prjPath = EngineBase.Services.DbPath.Config.DBRootPath + "\\VectorData.prj";
                    // The per-layer .mdb and .prj sit beside the converted shapefile and share its
                    // base name.
                    string mdbprojName = System.IO.Path.GetFileNameWithoutExtension(_ImportData.DbFullPath);
                    string newMdbFolder = System.IO.Path.GetDirectoryName(_ImportData.DbFullPath);
                    string newMdbFullPath = newMdbFolder + @"\" + mdbprojName + ".mdb";
                    // Removes an old <layer>.mdb beside the output, except when a top-level layer
                    // has the same name as the selected folder: that file is the shared database
                    // written below, holding the rows of earlier layers.
                    if (System.IO.File.Exists(newMdbFullPath) && (!mdbprojName.Equals(strName1, StringComparison.OrdinalIgnoreCase) || newMdbFolder.Contains(@"其他图层")))
                        System.IO.File.Delete(newMdbFullPath);
                    string newPrjFullPath = newMdbFolder + @"\" + mdbprojName + ".prj";
                    // Overwrites the layer's .prj with the template every time, then rewrites its
                    // central meridian.
                    System.IO.File.Copy(prjPath, newPrjFullPath, true);

                    int centLongValue = 0;
                    // MapConfig.rmp is looked for in the source file's folder, or for 其他图层 layers
                    // in that folder's parent. When it is absent, the template qq.rmp under
                    // DBRootPath is used.
                    string plotMapConfigpath = System.IO.Path.GetDirectoryName(_ImportData.DisplayItemName) + "\\MapConfig.rmp";
                    if (newMdbFolder.Contains(@"其他图层"))
                    {
                        plotMapConfigpath = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(_ImportData.DisplayItemName)) + "\\MapConfig.rmp";
                    }
                    if (System.IO.File.Exists(plotMapConfigpath))
                    {
                        centLongValue = XmlHelp.GetCenterLongAttributrInfo(plotMapConfigpath);
                    }
                    else
                        centLongValue = XmlHelp.GetCenterLongAttributrInfo(EngineBase.Services.DbPath.Config.DBRootPath + "\\Template\\qq.rmp");
                    XmlHelp.WriteCentralMeridianToPrj(newPrjFullPath, centLongValue.ToString());

                    string dbprojName = System.IO.Path.GetFileNameWithoutExtension(_ImportData.DbFullPath);

                    string saveUrl = System.IO.Path.GetDirectoryName(_ImportData.DisplayItemName);
                    // Attribute rows are read from <layer>.db beside the source .f2x, for example
                    // D:\Survey\ProjA\roads.db.
                    string sdeFullPath = saveUrl + @"\" + dbprojName + ".db";

                    // Stepping out of 其他图层 makes those layers write into the same project-level
                    // .mdb as the top-level layers.
                    if (newMdbFolder.Contains(@"其他图层"))
                    {
                        newMdbFolder = System.IO.Path.GetDirectoryName(newMdbFolder);
                    }
                    string mdbFullpath = newMdbFolder + @"\" + strName1 + ".mdb";
                    if (dbRight.Contains(dbprojName))
                    {
                        Dictionary<string, string> FieldInfo = new Dictionary<string, string>();
                        Dictionary<string, object> FieldDataTypeInfo = new Dictionary<string, object>();
                        // Also matches sheets whose name contains the layer name, so layer A picks
                        // up both sheet A and sheet AB.
                        IEnumerable<TableConfig> tables = dbfToExcelConfigation.Tables.Where(a => a.SheetName == dbprojName || a.SheetName.Contains(dbprojName));
                        foreach (TableConfig table in tables)
                        {
                            List<FieldItem> FieldList = table.FieldItem;
                            // Merges the fields of all matched sheets into two maps keyed by
                            // DBname; the first sheet listing a DBname decides its MDBName and
                            // DataType.
                            FieldList.ForEach(a =>
                            {
                                if (!FieldInfo.ContainsKey(a.DBname))
                                {
                                    FieldInfo.Add(a.DBname, a.MDBName);
                                }
                                if (!FieldDataTypeInfo.ContainsKey(a.DBname))
                                {
                                    FieldDataTypeInfo.Add(a.DBname, a.DataType);
                                }
                            });
                        }
                        // The template database is copied only when the shared file is missing, so
                        // later layers add to the same file.
                        if (!System.IO.File.Exists(mdbFullpath))
                        {
                            string targetMdbTemplete = System.AppDomain.CurrentDomain.BaseDirectory + @"DBFile\mdbTemplete\" + "abcd.mdb";//默认模板数据库文件所在的路径
                            System.IO.File.Copy(targetMdbTemplete, mdbFullpath, true);
                        }
                        // Opens the shared .mdb through the Jet 4.0 OLE DB provider.
                        string mdbc = "Data Source=" + mdbFullpath;
                        mdbc = @"Provider=Microsoft.Jet.OleDb.4.0;" + mdbc;
                        IDbConnection dbCon = new System.Data.OleDb.OleDbConnection(mdbc);
                        IDbConnection dbConOrc = EngineBase.Services.SamplePlotsHandle.GetDatabaseConnection(sdeFullPath);
                        Db2DbPlotsTrans trans2 = new Db2DbPlotsTrans(dbConOrc, dbCon, 1);
                        int res = 0;
                        Exception resError = null;
                        try
                        {
                            // One matched sheet uses Trans2; two matched sheets are handled
                            // together by Trans3.
                            if (tables.Count() == 1)
                                trans2.Trans2(FieldInfo, FieldDataTypeInfo, tables.FirstOrDefault(), picFolder, filemapDir, ref doneFile, true);
                            else if (tables.Count() == 2)
                                trans2.Trans3(FieldInfo, FieldDataTypeInfo, tables.ToList(), picFolder, filemapDir, ref doneFile);
                            // Reached only when the transfer returns normally; the check after
                            // closing uses it to decide whether to rethrow resError.
                            res = 1;
                        }
                        catch (Exception ex)
                        {
                            resError = ex;
                        }
                        // Connections are closed even when the transfer threw; that exception is
                        // held above and thrown after, to the outer catch.
                        try
                        {
                            dbConOrc.Close();
                            dbCon.Close();
                        }
                        catch { }
                        if (res == 0)
                            throw resError;
                    }

                    #endregion


                }
                // Sheets flagged by the exact string "true" are transferred once per run rather
                // than once per layer.
                List<string> singDbName = dbfToExcelConfigation.Tables.Where(a => a.IsSingleTable == "true").Select(a => a.SheetName).ToList();
                foreach (string model1 in singDbName)
                {
                    // Runs only when at least one layer was checked, and takes its folders from
                    // the first checked layer.
                    if (ImportedData != null && ImportedData.Count() > 0)
                    {
                        Dictionary<string, string> FieldInfo = new Dictionary<string, string>();
                        Dictionary<string, object> FieldDataTypeInfo = new Dictionary<string, object>();
                        TableConfig table = dbfToExcelConfigation.Tables.Where(a => a.SheetName == model1).FirstOrDefault();
                        List<FieldItem> FieldList = table.FieldItem;
                        FieldList.ForEach(a =>
                        {
                            if (!FieldInfo.ContainsKey(a.DBname))
                            {
                                FieldInfo.Add(a.DBname, a.MDBName);
                            }
                            if (!FieldDataTypeInfo.ContainsKey(a.DBname))
                            {
                                FieldDataTypeInfo.Add(a.DBname, a.DataType);
                            }
                        });
                        ImportData _ImportData = ImportedData[0];
                        string newMdbFolder = System.IO.Path.GetDirectoryName(_ImportData.DbFullPath);
                        string dbprojName = System.IO.Path.GetFileNameWithoutExtension(_ImportData.DbFullPath);
                        string saveUrl = System.IO.Path.GetDirectoryName(_ImportData.DisplayItemName);
                        // The source database is named by the sheet's DbName and sought beside the
                        // first layer's source; when that file is absent the sheet is skipped
                        // without error.
                        string sdeFullPath = saveUrl + @"\" + table.DbName + ".db";
                        if (System.IO.File.Exists(sdeFullPath))
                        {
                            // Writes into strName1.mdb in the first layer's output folder,
                            // creating it from the template if needed.
                            string mdbFullpath = newMdbFolder + @"\" + strName1 + ".mdb";
                            if (!System.IO.File.Exists(mdbFullpath))
                            {
                                string targetMdbTemplete = System.AppDomain.CurrentDomain.BaseDirectory + @"DBFile\mdbTemplete\" + "abcd.mdb";//默认模板数据库文件所在的路径
                                System.IO.File.Copy(targetMdbTemplete, mdbFullpath, true);
                            }
                            string mdbc = mdbFullpath;
                            mdbc = "Data Source=" + mdbc;
                            mdbc = @"Provider=Microsoft.Jet.OleDb.4.0;" + mdbc;
                            IDbConnection dbCon = new System.Data.OleDb.OleDbConnection(mdbc);
                            IDbConnection dbConOrc = EngineBase.Services.SamplePlotsHandle.GetDatabaseConnection(sdeFullPath);
                            Db2DbPlotsTrans trans2 = new Db2DbPlotsTrans(dbConOrc, dbCon, 1);
                            Exception transError = null;
                            try
                            {
                                // Uses the same picFolder, filemapDir and doneFile as the
                                // per-layer transfers.
                                trans2.Trans2(FieldInfo, FieldDataTypeInfo, table,
                               picFolder, filemapDir, ref doneFile, true);
                            }
                            catch (Exception ex) { transError = ex; }
                            try
                            {
                                dbConOrc.Close();
                                dbCon.Close();
                            }
                            catch { }
                            // Connections are closed first, then the held exception reaches the
                            // outer catch.
                            if (transError != null)
                                throw transError;
                        }
                    }
                }
                #endregion

                #region  轨迹文件转换

                // Copies every track shapefile whatever its IsChecked value. It also copies the
                // .prj, .dbf and .shx files of the same base name; if any of them is missing,
                // File.Copy throws and the run ends in the outer catch.
                foreach (ImportData Item in TrackDataCollect)
                {
                    ImportData _ImportData = Item;
                    string dir = System.IO.Path.GetDirectoryName(_ImportData.DbFullPath);
                    // Both base paths are cut at the last dot, so only the final extension is
                    // replaced.
                    string to = _ImportData.DbFullPath.Substring(0, _ImportData.DbFullPath.LastIndexOf('.'));
                    string from = _ImportData.DisplayItemName.Substring(0, _ImportData.DisplayItemName.LastIndexOf('.'));
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.Copy(_ImportData.DisplayItemName, _ImportData.DbFullPath, true);
                    File.Copy(from + ".prj", to + ".prj", true);
                    File.Copy(from + ".dbf", to + ".dbf", true);
                    File.Copy(from + ".shx", to + ".shx", true);
                }

                #endregion

                #region  转换Line文件

                // Maps a group key to its logs; each key becomes the base name of one output
                // shapefile set.
                Dictionary<string, ImportDataCollection> lineSections = new Dictionary<string, ImportDataCollection>();
                if (ExportLineFileByDay)
                {
                    foreach (ImportData Item in TrackLinesCollect)
                    {
                        ImportData _ImportData = Item;
                        //需要按照日期每天导出文件
                        string fileName = System.IO.Path.GetFileNameWithoutExtension(_ImportData.DisplayItemName);

                        // A 14-character name keeps its first 8 characters as the day key. Any
                        // other name falls under the current local day.
                        fileName = GetDayStrFromDateTimStr(fileName);
                        // Creates the group on its first use before adding the log to it.
                        if (lineSections.ContainsKey(fileName))
                        {
                            if (lineSections[fileName] == null)
                            {
                                lineSections[fileName] = new ImportDataCollection();
                            }
                        }
                        else
                        {
                            lineSections.Add(fileName, new ImportDataCollection());
                        }
                        lineSections[fileName].Add(_ImportData);
                    }
                }
                else
                {
                    // Every log, checked or not, goes into the single 轨迹线 group.
                    lineSections.Add("轨迹线", new ImportDataCollection());
                    foreach (ImportData Item in TrackLinesCollect)
                    {
                        ImportData _ImportData = Item;
                        lineSections["轨迹线"].Add(_ImportData);
                    }
                }

                foreach (string key in lineSections.Keys)
                {
                    ImportDataCollection importDataItems = lineSections[key];
                    // Skips a group with no entries, which only the fixed 轨迹线 group can be.
                    if (importDataItems.Count() == 0)
                        continue;
                    // All .line entries share the same line文件 output folder, so the first entry's
                    // folder serves for the whole group.
                    if (!System.IO.Directory.Exists(importDataItems[0].DbFullPath))
                        System.IO.Directory.CreateDirectory(importDataItems[0].DbFullPath);
                    // Because DbFullPath ends in a backslash, this gives
                    // ...\ProjA\line文件\<key>.shp, and likewise for the .dbf and .prj.
                    string shpFullPath = string.Format("{0}{1}.shp", importDataItems[0].DbFullPath, key);
                    string dbfFullPath = string.Format("{0}{1}.dbf", importDataItems[0].DbFullPath, key);
                    string prjFullPath = string.Format("{0}{1}.prj", importDataItems[0].DbFullPath, key);
                    // The .prj is written only once. An existing one is kept, and its meridian is
                    // then read from MapConfig.rmp at the selected folder's root or from the
                    // template.
                    if (!System.IO.File.Exists(prjFullPath))
                    {
                        string prjPath = EngineBase.Services.DbPath.Config.DBRootPath + "\\VectorData.prj";
                        System.IO.File.Copy(prjPath, prjFullPath);

                        int centLongValue = 0;
                        string plotMapConfigpath = System.IO.Path.Combine(ImportDataPath, "MapConfig.rmp");
                        if (System.IO.File.Exists(plotMapConfigpath))
                        {
                            centLongValue = XmlHelp.GetCenterLongAttributrInfo(plotMapConfigpath);
                        }
                        else
                            centLongValue = XmlHelp.GetCenterLongAttributrInfo(EngineBase.Services.DbPath.Config.DBRootPath + "\\Template\\qq.rmp");
                        XmlHelp.WriteCentralMeridianToPrj(prjFullPath, centLongValue.ToString());
                    }

                    List<string> pointX = new List<string>();
                    // One polyline shapefile per group, with a single 14-wide string field 采集时间
                    // that receives each log's base name.
                    IntPtr hShape = ShpHelper.SHPCreate(shpFullPath, ShpHelper.ShapeType.PolyLine);
                    IntPtr hDbfAtrib = ShpHelper.DBFCreate(dbfFullPath);
                    ShpHelper.DBFAddField(hDbfAtrib, "采集时间", ShpHelper.DBFFieldType.FTString, 14, 0);
                    int counter = 0;

                    foreach (ImportData Item in importDataItems)
                    {
                        ImportData _ImportData = Item;
                        if (System.IO.File.Exists(_ImportData.DisplayItemName))
                        {
                            // FileShare.ReadWrite allows opening a log that another process still
                            // has open for writing.
                            using (var fs = new FileStream(_ImportData.DisplayItemName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                var ds = new BinaryReader(fs);
                                List<double> lat = new List<double>();
                                List<double> lon = new List<double>();
                                try
                                {
                                    // Each record is two doubles followed by a 4-byte Int32, 20
                                    // bytes in all. Reading stops at a first double of zero or
                                    // less, or when the stream ends, since the catch below keeps
                                    // the points read so far.
                                    double lat_pt = ds.ReadDouble();

                                    while (lat_pt > 0)
                                    {
                                        double lon_pt = ds.ReadDouble();
                                        // The Int32 is read only to move past the record's last 4
                                        // bytes; its value is not used.
                                        long ticks_1970 = ds.ReadInt32();
                                        // The list named lat receives each record's second double
                                        // and is passed as the X array; lon receives the first
                                        // double and is passed as Y.
                                        lat.Add(lon_pt);
                                        lon.Add(lat_pt);
                                        lat_pt = ds.ReadDouble();
                                    }
                                }
                                catch { }

                                // A line needs at least two vertices. Shorter logs are skipped.
                                // Each longer one is appended to the .shp as a new shape (-1),
                                // so counter, its .dbf record, is the index it gets there.
                                if (lat.Count > 1)
                                {
                                    IntPtr hPoint = ShpHelper.SHPCreateSimpleObject(ShpHelper.ShapeType.PolyLine, lat.Count, lat.ToArray(), lon.ToArray(), null);
                                    ShpHelper.SHPWriteObject(hShape, -1, hPoint);
                                    try
                                    {
                                        // The attribute row takes the same index as the shape just
                                        // written; a failure writing it is ignored and the shape
                                        // is kept.
                                        ShpHelper.DBFWriteStringAttribute(hDbfAtrib, counter, 0, Path.GetFileNameWithoutExtension(_ImportData.DisplayItemName));
                                    }
                                    catch { }
                                    counter++;
                                }
                            }
                        }
                    }

                    // Both handles are closed after each group, so every day's files are finished
                    // before the next group starts.
                    ShpHelper.SHPClose(hShape);
                    ShpHelper.DBFClose(hDbfAtrib);
                }
                #endregion
                EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                EngineBase.Services.NotifyMessageTipService.Tip("转换完成", "源数据转换成功！", "", null);
            }
            catch (Exception ex)
            {
                // Any stage's exception ends the run here; output already written is kept, and
                // only the message text is shown.
                EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
                EngineBase.WpfMessageService.SafeThreadShowError(ex.Message, "错误");
            }
        }
        private bool CheckSameDayFromDateTimeStr(string dt1, string dt2)
        {
            if (string.IsNullOrEmpty(dt1) || string.IsNullOrEmpty(dt2))
                return false;
            else if (dt1.Length == 14 && dt2.Length == 14)
            {
                return dt1.Substring(0, 8) == dt2.Substring(0, 8);
            }
            else
                return false;
        }
        /// <summary>
        /// Returns the first 8 characters of a 14-character string. For null, empty or any other
        /// length, it returns today's local date as four-digit year, two-digit month and two-digit
        /// day.
        /// </summary>
        private string GetDayStrFromDateTimStr(string dt)
        {
            if (!string.IsNullOrEmpty(dt) && dt.Length == 14)
            {
                return dt.Substring(0, 8);
            }
            else
            {
                DateTime dtNow = DateTime.Now;
                return string.Format("{0:D4}{1:D2}{2:D2}", dtNow.Year, dtNow.Month, dtNow.Day);
            }
        }

        /// <summary>
        /// Creates the fixed subfolder set under the project folder, leaving existing folders as
        /// they are. Any IO error is swallowed, so a folder that cannot be created surfaces later
        /// as a failed copy or transfer.
        /// </summary>
        private void CheckOutDirectoryTree(string direc)
        {
            try
            {
                if (!Directory.Exists(direc))
                {
                    Directory.CreateDirectory(direc);
                }
                string direcPath = string.Format("{0}\\{1}", direc, "观测点");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "观测点\\示意图");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "观测点\\照片");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "调查点");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "调查点\\多媒体");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "调查点\\平面图");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "调查点\\剖面图");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "专门工程地质点");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "专门工程地质点\\示意图");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "专门工程地质点\\素描图");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
                direcPath = string.Format("{0}\\{1}", direc, "专门工程地质点\\照片");
                if (!Directory.Exists(direcPath))
                {
                    Directory.CreateDirectory(direcPath);
                }
            }
            catch { }
        }
    }
}
