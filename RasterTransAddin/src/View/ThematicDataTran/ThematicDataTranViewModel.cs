/*
 * A WPF view model that gathers thematic raster (.tif), vector (.shp) and DEM sources into three
 * collections and converts the checked rasters and vectors into an 其他数据 folder under
 * OutputDataPath. Picking files only fills the collections. SubMitToCentralMethod does the work in
 * a fixed order: it ensures the project .rmp exists, converts the rasters, then updates the map
 * file with the merged extent, the center longitude and the raster layers. Only after that does it
 * convert the vectors and register them as vector layers. A user answering No or Cancel, or a
 * failed map update, stops the run and skips every later stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using EngineEntity.Model;
using EngineBase.Util;
using ICSharpCode.Widgets;
using EngineBase.Services;
using DbPath = EngineBase.Services.DbPath;
namespace RasterTransAddin.View.ThematicDataTran
{
    /// <summary>
    /// Commands are created lazily in their getters and cached in private fields, so each getter
    /// returns the same RelayCommand every time.
    /// </summary>
    public class ThematicDataTranViewModel : NotificationObject
    {
        /// <summary>
        /// Shared instance filled only by CreateInstance; constructing with new leaves it
        /// untouched.
        /// </summary>
        public static ThematicDataTranViewModel Instance;
        public ThematicDataTran View;

        /// <summary>
        /// Lazily creates the shared instance on the first call and returns that same object on
        /// every later call.
        /// </summary>
        public static ThematicDataTranViewModel CreateInstance()
        {
            if (Instance == null)
                Instance = new ThematicDataTranViewModel();
            return Instance;
        }

        /// <summary>
        /// Stays null until baseInfoModel raises a MapSheetName change, because the constructor
        /// subscribes but does not copy the current name. A null sheet name concatenates as an
        /// empty string, so early output paths end in a bare separator.
        /// </summary>
        private string _sheetName;
        /// <summary>
        /// 图幅号
        /// </summary>
        public string SheetName
        {
            get { return _sheetName; }
            set
            {
               _sheetName = value;
                // Every sheet change rebuilds the output path from ProjectPath, replacing any
                // folder chosen through SaceShpData. The pick commands instead rebuild it from
                // BaseProjectPath plus 新建数据.
                OutputDataPath = DbPath.Config.ProjectPath + "\\" + _sheetName;
                RaisePropertyChanged("SheetName");
            }
        }
        //源数据数据源
        private string _ImportDataPath = "选择专题数据数据源";
        //拼接/镶嵌数据输出结果路径
        private string _OutputDataPath = DbPath.Config.ProjectPath + "\\"+ RasterTransAddin.Model.ProjectCatalog.baseInfoModel.MapSheetName;
       
        //栅格源数据集合
        private ImportDataCollection _ImportRasterDataCollect
            = new ImportDataCollection();
        //矢量源数据集合
        private ImportDataCollection _ImportVectorDataCollect
            = new ImportDataCollection();
        //基础源数据集合
        private ImportDataCollection _ImporttBasicDataCollect
            = new ImportDataCollection();
        /// <summary>
        /// The output path field is initialised once from ProjectPath and the current MapSheetName.
        /// After that, it changes only through SheetName, the pick commands or SaceShpData.
        /// </summary>
        public ThematicDataTranViewModel()  
        {
            var basInfo = RasterTransAddin.Model.ProjectCatalog.baseInfoModel;
            // The lambda is never detached here, so baseInfoModel keeps this instance referenced
            // for as long as it lives.
            basInfo.PropertyChanged += (sed, argE) =>
            {
                if (argE.PropertyName == "MapSheetName")
                    this.SheetName = basInfo.MapSheetName;
            };

            this.PropertyChanged += ThematicDataTranViewModel_PropertyChanged;
        }

        void ThematicDataTranViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName=="OutputDataPath")
            {
            }
        }


        #region 绑定属性
        /// <summary>
        /// 源数据数据源文件夹
        /// </summary>
        public string ImportDataPath
        {
            get { return _ImportDataPath; }
            set
            {
                _ImportDataPath = value;
                RaisePropertyChanged("ImportDataPath");
            }
        }
        /// <summary>
        /// 数据输出路径
        /// </summary>
        public string OutputDataPath
        {
            get { return _OutputDataPath; }
            set
            {
                _OutputDataPath = value;
                RaisePropertyChanged("OutputDataPath");
            }
        }
        /// <summary>
        /// 栅格源数据集合
        /// </summary>
        public ImportDataCollection ImporttRasterDataCollect
        {
            get { return _ImportRasterDataCollect; }
            set
            {
                _ImportRasterDataCollect = value;
                RaisePropertyChanged("ImporttRasterDataCollect");
            }
        }
        /// <summary>
        /// 矢量源数据集合
        /// </summary>
        public ImportDataCollection ImporttVectorDataCollect
        {
            get { return _ImportVectorDataCollect; }
            set
            {
                _ImportVectorDataCollect = value;
                RaisePropertyChanged("ImporttVectorDataCollect");
            }
        }
        /// <summary>
        /// 基础数据集合
        /// </summary>
        public ImportDataCollection ImporttBasicDataCollect
        {
            get { return _ImporttBasicDataCollect; }
            set
            {
                _ImporttBasicDataCollect = value;
                RaisePropertyChanged("ImporttBasicDataCollect");
            }
        }


        RelayCommand _recyclePlotDataCmd = null;
        public ICommand SelectedOrignDataCommand
        {
            get
            {
                if (_recyclePlotDataCmd == null)
                    _recyclePlotDataCmd = new RelayCommand(() =>
                       RecyclePlotData());
                return _recyclePlotDataCmd;
            }
        }
        /// <summary>
        /// Sorts each picked file by extension, comparing case-insensitively: .tif files go to the
        /// raster collection with a .jxt target, and any other extension goes to the vector
        /// collection with a .f2x target. Every new item starts checked.
        /// </summary>
        public void RecyclePlotData()
        {
            // Each pick resets the output path to BaseProjectPath\新建数据\sheet. DbFullPath is set
            // from that value at pick time and set again from the current OutputDataPath at submit.
            OutputDataPath = DbPath.Config.BaseProjectPath + "\\新建数据\\" + SheetName;
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // Multiselect lets one dialog add several rasters and vectors at once; the filter
            // offers only .tif and .shp.
            openFileDialog.Multiselect = true;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "专题源数据|*.tif;*.shp";
            if (openFileDialog.ShowDialog() == true)
            {
                string[] fileNamesArry = openFileDialog.FileNames;
                foreach (var item in fileNamesArry)
                {
                    string fileEx = Path.GetExtension(item);
                    string fileFullName = Path.GetFileNameWithoutExtension(item);
                    if (fileEx.ToUpper() == ".TIF")
                    {
                        var _ImportData = new ImportData()
                        {
                            DisplayItemName = item,
                            IsChecked = true,
                            DbFullPath = OutputDataPath + "\\其他数据\\Q_" + fileFullName + ".jxt"
                        };
                        // Duplicates are detected by full source path, so re-picking a file adds
                        // nothing and the existing entry keeps its earlier DbFullPath. The same
                        // file name picked from two different folders is kept twice.
                        int count = ImporttRasterDataCollect.Where(a => a.DisplayItemName == _ImportData.DisplayItemName
                          ).Count();
                        if (count == 0)
                        {

                            ImporttRasterDataCollect.Add(_ImportData);
                        }
                    }
                    else
                    {
                        var _ImportData = new ImportData()
                        {
                            DisplayItemName = item,
                            IsChecked = true,
                            DbFullPath = OutputDataPath + "\\其他数据\\Q_" + fileFullName + ".f2x"
                        };
                        // Same full-path duplicate rule as for rasters, applied to the vector
                        // collection only.
                        int count = ImporttVectorDataCollect.Where(a => a.DisplayItemName == _ImportData.DisplayItemName
                           ).Count();
                        if (count == 0)
                        {

                            ImporttVectorDataCollect.Add(_ImportData);
                        }
                    }
                }
            }
        }

        RelayCommand _SelectedDEMOrignDataCommand = null;
        /// <summary>
        /// 添加额外的DEM数据
        /// </summary>
        public ICommand SelectedDEMOrignDataCommand
        {
            get
            {
                if (_SelectedDEMOrignDataCommand == null)
                    _SelectedDEMOrignDataCommand = new RelayCommand(() =>
                       AddDEMRecyclePlotData(),()=>true);
                return _SelectedDEMOrignDataCommand;
            }
        }
        /// <summary>
        /// Adds one DEM entry to the basic collection, tagged BelongToType DEM and IsNewAddition.
        /// Its name and source depend on whether the picked file sits in a folder-style DEM set or
        /// stands alone. A name clash asks before replacing the old entry.
        /// </summary>
        public void AddDEMRecyclePlotData()
        {
            // Like RecyclePlotData, each DEM pick resets OutputDataPath, so the .tiff target below
            // always lies under BaseProjectPath\新建数据\sheet.
            OutputDataPath = DbPath.Config.BaseProjectPath + "\\新建数据\\" + SheetName;
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = "请选择额外的DEM数据";
            openFileDialog.Filter = @"dem文件格式(*.mat;*.tif;*.tiff)|*.mat;*.tif;*.tiff";
            if (openFileDialog.ShowDialog() == true)
            {
                var datafPath = openFileDialog.FileName;
                var folderPath = Path.GetDirectoryName(datafPath);
                FileSystemInfo directoryInfo = new DirectoryInfo(folderPath);
                DirectoryInfo folder = (DirectoryInfo)directoryInfo;
                var fileName = folder.Name;
                // The pattern is matched in the picked file's own folder only; subfolders are not
                // searched.
                FileInfo[] pathFileArry = folder.GetFiles("*.mat", SearchOption.TopDirectoryOnly);
                // Folder mode needs both a file named exactly dem.aux and at least one .mat file.
                // For example, picking D:\x\area1\dem.mat with dem.aux beside it gives the name
                // D_area1, target OutputDataPath\D_area1.tiff and source D:\x\area1\dem. The
                // source is then the folder path plus dem, not the picked file.
                if (folder.GetFiles("dem.aux").Length > 0 && pathFileArry.Length > 0)
                {
                    var _ImportData = new ImportData()
                   {
                       DisplayItemName = "D_"+fileName,
                       IsChecked = true
                        , BelongToType = "DEM"
                        , IsNewAddition = true
                       ,
                       DbFullPath = OutputDataPath + "\\D_" + fileName + ".tiff"
                       ,
                       SourcePath = folder.FullName + "" + @"\dem"
                   };
                    int count = ImporttBasicDataCollect.Where(
                        a => a.DisplayItemName == _ImportData.DisplayItemName
                        ).Count();
                    // Unlike raster and vector picks, a clash here is by display name, so DEMs
                    // from two folders both named area1 collide.
                    if (count == 0)
                    {
                        ImporttBasicDataCollect.Add(_ImportData);
                    }
                    else
                    {
                        // Button2 makes No the default, so pressing Enter keeps the existing
                        // entry.
                        DialogResult dr = System.Windows.Forms.MessageBox.Show("已包含名为"
                            + _ImportData.DisplayItemName + "的数据，若要覆盖数据点击【是】,请选择！", "提示",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Warning,
                                                     MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.Yes)
                        {
                            var OldImportData = ImporttBasicDataCollect.Where(
                                a => a.DisplayItemName == _ImportData.DisplayItemName
                                ).FirstOrDefault();
                            // The old entry is found by the same name test, so it cannot be null
                            // here. The replacement is appended at the end, so its position in the
                            // list changes.
                            ImporttBasicDataCollect.Remove(OldImportData);
                            ImporttBasicDataCollect.Add(_ImportData);
                        }
                    }
                }
                else
                {
                    // Single-file mode names the entry after the picked file itself. For example,
                    // D:\x\hill.tif gives D_hill, target OutputDataPath\D_hill.tiff and source
                    // D:\x\hill.tif.
                    string strFileFullNme = Path.GetFileNameWithoutExtension(datafPath);
                    var _ImportData = new ImportData()
                    {
                        DisplayItemName = "D_" + strFileFullNme,
                        IsChecked = true
                        , BelongToType = "DEM"
                        , IsNewAddition = true
                        ,
                        DbFullPath = OutputDataPath + "\\D_" + strFileFullNme + ".tiff"
                        ,
                        SourcePath = datafPath
                    };
                    int count = ImporttBasicDataCollect.Where(
                        a => a.DisplayItemName == _ImportData.DisplayItemName
                        ).Count();
                    if (count == 0)
                    {
                        ImporttBasicDataCollect.Add(_ImportData);
                    }
                    else
                    {
                        DialogResult dr = System.Windows.Forms.MessageBox.Show("已包含名为"
                            + _ImportData.DisplayItemName + "的数据，若要覆盖数据点击【是】,请选择！", "提示",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Warning,
                                                     MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.Yes)
                        {
                            var OldImportData = ImporttBasicDataCollect.Where(
                                a => a.DisplayItemName == _ImportData.DisplayItemName
                                ).FirstOrDefault();
                            ImporttBasicDataCollect.Remove(OldImportData);
                            ImporttBasicDataCollect.Add(_ImportData);
                        }
                    }
                }

            }
        }

        RelayCommand _SaveShpDataCmd = null;
        public ICommand SelectedProjectCmd
        {
            get
            {
                if (_SaveShpDataCmd == null)
                    _SaveShpDataCmd = new RelayCommand(() =>
                        SaceShpData());
                return _SaveShpDataCmd;
            }
        }

        /// <summary>
        /// Lets the user point OutputDataPath at an existing project folder. A wrong choice leaves
        /// the current path unchanged.
        /// </summary>
        public void SaceShpData()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = "请选择项目文件夹路径";
            // The dialog starts at the application folder's 数据目录\新建数据, not at the current
            // OutputDataPath.
            folderBrowserDialog.SelectedPath = AppDomain.CurrentDomain.BaseDirectory + "数据目录\\新建数据\\";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                FileSystemInfo directoryInfo = new DirectoryInfo(folderBrowserDialog.SelectedPath);
                DirectoryInfo folder = (DirectoryInfo)directoryInfo;
                // A folder counts as a project only if BaseInfo.db and MapConfig.rmp both sit
                // directly in it.
                if ((folder.GetFiles("BaseInfo.db").Length > 0) && (folder.GetFiles("MapConfig.rmp").Length > 0))
                {
                    OutputDataPath = folderBrowserDialog.SelectedPath;
                }
                else
                {
                    System.Windows.MessageBox.Show("请正确选择项目文件夹！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }


        RelayCommand _SelectedAllCommand = null;
        public ICommand SelectedAllCommand
        {
            get {
                if (_SelectedAllCommand == null)
                    _SelectedAllCommand = new RelayCommand(() =>
                        SelectedAllCommandMethod(), () => true);
                return _SelectedAllCommand;
            }
        }

        /// <summary>
        /// Checks every item in all three collections. Submit reads only the raster and vector
        /// ones.
        /// </summary>
        public void SelectedAllCommandMethod()
        {
            foreach (var item in ImporttRasterDataCollect)
            {
                var a = item;
                a.IsChecked = true;
            }
            foreach (var item in ImporttVectorDataCollect)
            {
                var a = item;
                a.IsChecked = true;
            }
            foreach (var item in ImporttBasicDataCollect)
            {
                item.IsChecked = true;
            }
        }


        RelayCommand _SubMitToCentralCommand = null;
        public ICommand SubMitToCentralCommand
        {
            get {
                if (_SubMitToCentralCommand == null)
                    _SubMitToCentralCommand = new RelayCommand(() =>
                        SubMitToCentralMethod(), () => (ImporttRasterDataCollect.Where(A=>A.IsChecked).Count()>0 ||ImporttVectorDataCollect.Where(A => A.IsChecked).Count() > 0));
                return _SubMitToCentralCommand;
            }
        }

        public void SubMitToCentralMethod()
        {
            // The map file path comes from DbPath config, not from OutputDataPath. The template is
            // copied only when that file is missing, so an existing project map is never reset.
            // File.Copy throws if the template is absent.
            var fromFile = DbPath.Config.DBRootPath + @"\Template\qq.rmp";
            string projectPath = DbPath.Config.ProjectPath + DbPath.Config.ProjectName + ".rmp";
            if (!File.Exists(projectPath))
            {
                File.Copy(fromFile, projectPath);
            }
            List<RasterCordBaseInfo> rasterCordBaseInfolist = new List<RasterCordBaseInfo>();

            Dictionary<string, string> _LayerNameAndTypeList = new Dictionary<string, string>();

            // Maps each successfully converted raster's full source path to its center longitude.
            // It drives the layer list, the map update and the choice of a single longitude later
            // on.
            Dictionary<string, int> _ImpoorLayerNameAndCenterLongNameList = new Dictionary<string, int>();



            string strPathOtherData = OutputDataPath + "\\" + "其他数据\\";
            // Created up front because both the raster converter and the later vector outputs
            // write into this folder.
            if (!Directory.Exists(strPathOtherData))
                Directory.CreateDirectory(strPathOtherData);
            string centerMap = projectPath;
            List<string> listVactorLayerName = new List<string>();
            foreach (ImportData item in ImporttRasterDataCollect)
            {
                var _importData = item;
                if (_importData.IsChecked)
                {
                    // The duplicate test uses the Q_ name, while the converter is only given the
                    // folder. So the check finds outputs left by earlier runs after their renaming
                    // step.
                    _importData.DbFullPath = strPathOtherData + "Q_" + Path.GetFileNameWithoutExtension(_importData.DisplayItemName) + ".jxt";
                    if (File.Exists(_importData.DbFullPath))
                    {
                        string strFileNameFullFile0 = Path.GetFileNameWithoutExtension(_importData.DbFullPath);
                        DialogResult dr0 = System.Windows.Forms.MessageBox.Show("在专题数据中已有数据"
                           + strFileNameFullFile0 + ",点击【是】往下继续转换其他数据，点击【否】则放弃本次操作。", "提示",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Warning,
                                                    MessageBoxDefaultButton.Button1);
                        // Button1 makes Yes the default. Yes skips only this raster, which stays
                        // out of the dictionary and so gets no layer or rename. No ends the whole
                        // submit before the map update and before any vector is touched.
                        if (dr0 == DialogResult.Yes)
                        {
                            continue;
                        }
                        else
                        {
                            return;
                        }
                    }
                    CoorSystemsEX1 srCrys0;
                    srCrys0 = TransHelper.GetRasterCoor(_importData.DisplayItemName);
                    CoorSystemsEX dstCrys = new CoorSystemsEX();
                    dstCrys.Datum = srCrys0.Datum;
                    dstCrys.nCoorSys = srCrys0.nCoorSys;
                    // The cast drops any fractional part of the longitude. For example, 117.9
                    // becomes 117, and that whole value is later compared with the project's
                    // longitude and written to the map.
                    dstCrys.nCenterLongitude = (int)srCrys0.fCenterLongitude;
                    dstCrys.fYOffSet = (float)srCrys0.fYOffSet;
                    Boolean b11 = TransHelper.CurRaster(
                        _importData.DisplayItemName, srCrys0,
                        dstCrys, 220, 220, strPathOtherData);
                    // Add throws on a repeated key. RecyclePlotData keeps raster display names
                    // unique. A raster that failed to convert is not recorded.
                    if (b11)
                        _ImpoorLayerNameAndCenterLongNameList.Add(_importData.DisplayItemName, (int)srCrys0.fCenterLongitude);
                }
            }
            // The project's extent and center longitude are read before any map update. Later
            // steps use these values, including for vectors, even after WriteCentralMeridian runs.
            int centerLongold = XmlHelp.GetCenterLongAttributrInfo(centerMap);
            double m_Latitude_lu = 0, m_Latitude_rt = 0,
                m_Longitude_lu = 0, m_Longitude_rt = 0;
            XmlHelp.GetCoord(centerMap,
              out m_Latitude_lu, out m_Latitude_rt, out m_Longitude_lu, out m_Longitude_rt);
            RasterCordBaseInfo cordInfo = new RasterCordBaseInfo();
            cordInfo.LeftLatitude = m_Latitude_lu;
            cordInfo.RightLatitude = m_Latitude_rt;
            cordInfo.LeftLongtitude = m_Longitude_lu;
            cordInfo.RightLongtitude = m_Longitude_rt;
            rasterCordBaseInfolist.Add(cordInfo);
            // Each converted raster whose longitude differs from the value read before this loop
            // triggers a central meridian write. The comparison always uses that earlier value,
            // not the one just written.
            foreach (KeyValuePair<string, int> item in _ImpoorLayerNameAndCenterLongNameList)
            {
                var strTemp = item;
                string fileExt = Path.GetFileNameWithoutExtension(strTemp.Key);
                if (strTemp.Value != centerLongold)
                {
                    XmlHelp.WriteCentralMeridian(centerMap, strTemp.Value.ToString());
                }

                fileExt = Path.GetFileName(strTemp.Key);
                // Keys are bare file names with their extension, such as a.tif. The rename and
                // extent passes match against these keys, so Add requires distinct names across
                // folders.
                _LayerNameAndTypeList.Add(fileExt, "RasterLayer");

            }

            FileSystemInfo directoryInfo = new DirectoryInfo(strPathOtherData);
            DirectoryInfo folder = (DirectoryInfo)directoryInfo; ;
            // The folder listing is taken once, before any rename, so both passes below see the
            // converter's original file names.
            var files = folder.GetFileSystemInfos();
            // The extension test is case-sensitive and exact, so only files ending in lowercase
            // .trm are read for extents.
            var trmFileNameList = files.Where(bb=>bb.Extension == ".trm").Select(
                aa => aa.Name).ToList();
            foreach (var item in trmFileNameList)
            {
                // Cuts at the last dot and appends .TIF. For example, a.trm becomes A.TIF, which
                // matches the key a.tif case-insensitively, and its rectangle joins the extent
                // list.
                string fileExt = item.Substring(0, item.LastIndexOf("."));
                int countNum = _LayerNameAndTypeList.Where(aa => aa.Key.ToUpper() == (fileExt.ToUpper() + ".TIF")).Count();
                if (countNum > 0)
                {
                    RasterCordBaseInfo cordInfo1 = new RasterCordBaseInfo();
                    double m_Latitude_lu1 = 0, m_Latitude_rt1 = 0,
                            m_Longitude_lu1 = 0, m_Longitude_rt1 = 0;
                    var filePath = strPathOtherData + item;
                    TransHelper.GetJxtFileRect2(filePath, out m_Latitude_lu1,
                      out m_Latitude_rt1, out m_Longitude_lu1, out m_Longitude_rt1);
                    cordInfo1.LeftLatitude = m_Latitude_lu1;
                    cordInfo1.RightLatitude = m_Latitude_rt1;
                    cordInfo1.LeftLongtitude = m_Longitude_lu1;
                    cordInfo1.RightLongtitude = m_Longitude_rt1;
                    rasterCordBaseInfolist.Add(cordInfo1);
                }

            }
            Microsoft.VisualBasic.Devices.Computer myComputer = new Microsoft.VisualBasic.Devices.Computer();


            foreach (FileSystemInfo item in files)
            {
                // Names without a dot are skipped because IndexOf would return -1 and Substring
                // would throw.
                if (item.Name.IndexOf(".") < 0)
                    continue;
                // Unlike the .trm pass, this cuts at the first dot. For example, a.trm and a.jxt
                // both reduce to a and get renamed Q_a.trm and Q_a.jxt, while output of a raster
                // named a.b.tif reduces to a and is not matched.
                string fileExt1 = item.Name.Substring(0, item.Name.IndexOf("."));
                int countNum = _LayerNameAndTypeList.Where(aa => aa.Key.ToUpper() == (fileExt1.ToUpper() + ".TIF")).Count();
                if (countNum > 0)
                {
                    myComputer.FileSystem.RenameFile(item.FullName, "Q_" + item.Name);
                    string fileExt = "Q_" + item.Name.Substring(0, item.Name.IndexOf("."));
                    // Each base name yields a single layer entry, 其他数据/Q_a, however many of its
                    // files were renamed.
                    if (!listVactorLayerName.Contains("其他数据/" + fileExt))
                        listVactorLayerName.Add("其他数据/" + fileExt);
                }

            }
            // The map is updated only when at least one file was renamed. If nothing matched, the
            // extent and raster layers are not written.
            if (listVactorLayerName.Count > 0)
            {
                double[] dfValueWorld = new double[4];
                // The Latitude fields hold the rectangle's left and right and the Longtitude fields
                // its top and bottom (GetJxtFileRect2), so the lowest left, highest right, highest
                // top and lowest bottom give an extent that covers the project and every raster.
                dfValueWorld[0] = rasterCordBaseInfolist.Select(aa => aa.LeftLatitude).Min();
                dfValueWorld[1] = rasterCordBaseInfolist.Select(aa => aa.RightLatitude).Max();
                dfValueWorld[2] = rasterCordBaseInfolist.Select(aa => aa.LeftLongtitude).Max();
                dfValueWorld[3] = rasterCordBaseInfolist.Select(aa => aa.RightLongtitude).Min();
                float centerLongValue = 0.0f;
                // Takes the longitude of the first dictionary entry only. A renamed file implies a
                // match in the layer list, which comes from this dictionary, so the dictionary is
                // non-empty here and the 0 default is not used.
                foreach (KeyValuePair<string, int> item in _ImpoorLayerNameAndCenterLongNameList)
                {

                    var strTemp = item;
                    centerLongValue = strTemp.Value;
                    break;
                }

                var re = XmlHelp.Update(projectPath, dfValueWorld, listVactorLayerName, centerLongValue);
                // A failed update ends the submit here, so no vector is converted in that run.
                if (!re)

                { System.Windows.Forms.MessageBox.Show("影像数据转换出错，请检查数据是否问题。"); return; }
            }
            List<string> listVactorLayerName1 = new List<string>();
            // Vectors are handled only after the raster stage finishes. Their DbFullPath is
            // rebuilt from the current OutputDataPath just as for rasters.
            foreach (ImportData item in ImporttVectorDataCollect)
            {
                var _importData = item;
                if (_importData.IsChecked)
                {
                    _importData.DbFullPath = strPathOtherData + "Q_" + Path.GetFileNameWithoutExtension(_importData.DisplayItemName) + ".f2x";
                    string fileEx1 = Path.GetFileNameWithoutExtension(_importData.DbFullPath);
                    if (File.Exists(_importData.DbFullPath))
                    {
                        string strFileNameFullFile0 = Path.GetFileNameWithoutExtension(_importData.DbFullPath);
                        DialogResult dr0 = System.Windows.Forms.MessageBox.Show("在专题数据中已有数据"
                           + strFileNameFullFile0 + ",点击【是】往下继续转换其他数据，点击【否】则放弃本次操作。", "提示",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Warning,
                                                    MessageBoxDefaultButton.Button1);
                        // As with rasters, Yes skips this vector and No ends the submit. Ending
                        // here also skips AddVectorLayer, so vectors converted earlier in this
                        // loop are not registered.
                        if (dr0 == DialogResult.Yes)
                        {
                            continue;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // Vector output goes to the same 其他数据 folder as the rasters.
                    string fileExt = Path.GetDirectoryName(_importData.DbFullPath);
                    if (!Directory.Exists(fileExt))
                    {
                        Directory.CreateDirectory(fileExt);
                    }
                    char[] nameByte = _importData.DisplayItemName.ToCharArray();

                    CoorSystemsEX SSE;
                    SSE = new CoorSystemsEX();

                    SSE.Datum = new GeoDatum() { a = 6378137.0, f = 298.257222101, Ellipse = EllipseType.USERDEFEllip };
                    // Every vector is projected with the project's longitude read before the
                    // raster stage. A central meridian written for the rasters does not affect the
                    // vectors.
                    SSE.nCenterLongitude = centerLongold;
                    SSE.fYOffSet = 500000.0f;
                    SSE.nCoorSys = 65536 + 256;
                    // The converter receives the full Q_ target path, so unlike rasters no
                    // renaming pass is needed for vectors.
                    bool flg = DataTransClass.TransShpToRYG(_importData.DisplayItemName,
                        _importData.DbFullPath, SSE, new DataTransClass.FunctionProcessDelegate(DataTransClass.FunctionProcess));
                    if (!flg)
                    {

                        DialogResult dr1 = System.Windows.Forms.MessageBox.Show("数据"
                            + _importData.DisplayItemName + "转换失败，是否要继续转换其他数据！", "提示",
                                                     MessageBoxButtons.OKCancel,
                                                     MessageBoxIcon.Warning,
                                                     MessageBoxDefaultButton.Button1);
                        // OK skips only the failed vector. Cancel ends the submit before
                        // AddVectorLayer, so vectors already converted in this run stay
                        // unregistered in the map.
                        if (dr1 == DialogResult.OK)
                        {
                            continue;
                        }
                        else
                        {
                            return;
                        }
                    }
                  string  fileFullNme =  Path.GetFileNameWithoutExtension(_importData.DbFullPath);
                      // Layer names mirror the raster form, 其他数据/Q_name, added once per name.
                      if (!listVactorLayerName1.Contains("其他数据/" + fileFullNme))
                          listVactorLayerName1.Add("其他数据/" + fileFullNme);
                }
            }
            // Runs even when no vector was converted, handing over an empty list. A false result
            // only shows a message, because nothing else follows.
            if (!XmlHelp.AddVectorLayer(centerMap, listVactorLayerName1))
            { System.Windows.Forms.MessageBox.Show("矢量数据转换出错，请检查数据是否问题。"); return; }

        }

        RelayCommand _DelectSelectedDataCommand = null;
        public ICommand DelectSelectedDataCommand
        {
            get {
                if (_DelectSelectedDataCommand == null)
                    _DelectSelectedDataCommand = new RelayCommand(() =>
                        DelectSelectedDataMethod(), () => ((ImporttRasterDataCollect.Where(A => A.IsSelected).Count() > 0 ||
                         ImporttVectorDataCollect.Where(A => A.IsSelected).Count()>0) ?true:
                           (ImporttBasicDataCollect.Where(A => A.IsSelected).Count() > 0)));
                return _DelectSelectedDataCommand;
            }
        }

        /// <summary>
        /// Removes at most one item per collection, the first selected one in each. With two
        /// selected rasters, one call removes only the first, and the second stays until the next
        /// call.
        /// </summary>
        public  void DelectSelectedDataMethod()
        {
            var data = ImporttRasterDataCollect.Where(a => a.IsSelected).FirstOrDefault();
            if (data != null)
                ImporttRasterDataCollect.Remove(data);
            var data2 = ImporttVectorDataCollect.Where(a => a.IsSelected == true).FirstOrDefault();
            if (data2 != null)
                ImporttVectorDataCollect.Remove(data2);
            var data3 = ImporttBasicDataCollect.Where(a => a.IsSelected).FirstOrDefault();
            if (data3 != null)
                ImporttBasicDataCollect.Remove(data3);
        }
        #endregion
    }
}
