/*
 * Drives the survey-line conversion. The user picks a project folder that must contain BaseInfo.db
 * and MapConfig.rmp, adds shapefiles to the vector list, checks items and submits. Submission
 * first converts checked rasters into the 调查路线 subfolder and keeps those whose central meridian
 * equals the map's. It renames their outputs with a Q_ prefix and writes them and the merged
 * extent into the project's .rmp file. It then converts checked shapefiles to L_*.f2x files on the
 * map's meridian and registers them as vector layers. One shared instance from CreateInstance
 * holds both item lists and the project folder path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.Widgets;
using EngineBase.Util;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using SourceDataStruct;



namespace RasterTransAddin.View.SurveyLine
{
    /// <summary>
    /// 调查路线外的数据转换
    /// </summary>
    public class SurveyLineViewModel : NotificationObject
    {

        #region 静态字段
        /// <summary>
        /// 调查路线外的数据转换视模型
        /// </summary>
        public static SurveyLineViewModel Instance;
        public SurveyLine View;
        #endregion

        #region 静态方法
        /// <summary>
        /// 初始化调查路线外的数据转换
        /// </summary>
        /// <returns>调查路线外的数据转换</returns>
        public static SurveyLineViewModel CreateInstance()
        {
            // Every call after the first returns the same object, so the doc view and any other
            // caller share the same lists and folder path.
            if (Instance == null) 
                Instance = new SurveyLineViewModel();
            return Instance;
        }
        #endregion

        #region 构造函数
        public SurveyLineViewModel()
        {

        }
        #endregion

        #region 字段资源
        #region 信息
        private string _ImportDataPath = "选择专题数据数据源";
        /// <summary>
        /// Read from configuration when the model is constructed. The getter may later overwrite it
        /// with prompt text.
        /// </summary>
        private string _OutputDataPath = EngineBase.Services.DbPath.Config.ProjectPath;
        /// <summary>
        /// Raster items drive the first half of SubMitToCentralMethod and vector items the second.
        /// Both are ImportDataCollection, so additions show up in bound lists.
        /// </summary>
        private ImportDataCollection _ImportRasterDataCollect = new ImportDataCollection();
        private ImportDataCollection _ImportVectorDataCollect = new ImportDataCollection();



        #endregion
        #region 命令
        /// <summary>
        /// 选择专题数据数据源
        /// </summary>
        private RelayCommand _recyclePlotDataCmd = null;
        /// <summary>
        /// 选择输出目录
        /// </summary>
        private RelayCommand _SaveShpDataCmd = null;
        /// <summary>
        /// 全选
        /// </summary>
        private RelayCommand _SelectedAllCommand = null;
        /// <summary>
        /// 导入按钮
        /// </summary>
        private RelayCommand _SubMitToCentralCommand = null;

        #endregion
        #endregion
        #region 字段属性
        /// <summary>
        /// 数据导入路径
        /// </summary>
        public string ImportDataPath
        {
            get
            {
                return _ImportDataPath;
            }
            set
            {
                _ImportDataPath = value;
                this.RaisePropertyChanged("ImportDataPath");
            }
        }

        /// <summary>
        /// 输出信息路径
        /// </summary>
        public string OutputDataPath
        {
            get
            {
                // Validates on every read: the folder must exist and hold both BaseInfo.db and
                // MapConfig.rmp. Otherwise the field is overwritten with the prompt text 选择项目文件夹
                // without raising PropertyChanged. Later reads then return the prompt until a
                // valid folder is assigned through the setter.
                var fi = new DirectoryInfo(_OutputDataPath);
                var di = fi as DirectoryInfo;
                if (di.Exists && di.GetFiles("BaseInfo.db").Length > 0 && di.GetFiles("MapConfig.rmp").Length > 0)
                { }
                else
                {
                    _OutputDataPath = "选择项目文件夹";
                }
                return _OutputDataPath;
            }
            set
            {
                // The setter stores any value. Checks happen only in the getter and in
                // SaceShpData.
                _OutputDataPath = value;
                this.RaisePropertyChanged("OutputDataPath");
            }
        }

        /// <summary>
        /// 栅格数据导入的包含的信息
        /// </summary>
        public ImportDataCollection ImporttRasterDataCollect
        {
            get
            {
                return this._ImportRasterDataCollect;
            }
            set
            {
                this._ImportRasterDataCollect = value;
                this.RaisePropertyChanged("ImporttRasterDataCollect");
            }
        }

        /// <summary>
        /// 矢量数据导入的包含的信息
        /// </summary>
        public ImportDataCollection ImporttVectorDataCollect
        {
            get
            {
                return this._ImportVectorDataCollect;
            }
            set
            {
                this._ImportVectorDataCollect = value;
                this.RaisePropertyChanged("ImporttVectorDataCollect");
            }
        }
        #endregion
        #region 属性命令
        /// <summary>
        /// 单击选择调查数据源
        /// </summary>
        public ICommand SelectedOrignDataCommand
        {
            get
            {
                // The command is created on first read and cached, so every binding gets the same
                // instance.
                if (_recyclePlotDataCmd == null)
                    _recyclePlotDataCmd = new RelayCommand(
                       () => RecyclePlotData());
                return _recyclePlotDataCmd;
            }
        }

        /// <summary>
        /// 复原图框数据
        /// </summary>
        public void RecyclePlotData()
        {
            // OutputDataPath is read through its validating getter, so an invalid folder has
            // already become the prompt text and fails this check. The warning then returns before
            // any file dialog opens.
            var fi = new DirectoryInfo(OutputDataPath);
            var di = fi as DirectoryInfo;
            if (di.Exists && di.GetFiles("BaseInfo.db").Length > 0 && di.GetFiles("MapConfig.rmp").Length > 0)
            { }
            else
            {
                System.Windows.MessageBox.Show("请正确选择项目文件夹！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            var dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.RestoreDirectory = true;
            dialog.Filter = "调差数据源数据|*.shp";
            if (dialog.ShowDialog() == true)
            {
                // Each picked .shp becomes one unchecked vector item whose DisplayItemName is the
                // full source path.
                string[] fileNames = dialog.FileNames;
                foreach (string item in fileNames)
                {
                    var newData = new ImportData();
                    var extension = System.IO.Path.GetExtension(item);
                    var filename = System.IO.Path.GetFileNameWithoutExtension(item);
                    newData.DisplayItemName = item;
                    newData.IsChecked = false;
                    // The target is set when the file is picked and set again from the current
                    // project folder at conversion. For example, project D:\proj and source
                    // C:\a\road.shp give D:\proj\调查路线\L_road.f2x.
                    newData.DbFullPath = OutputDataPath + "\\调查路线\\L_" + filename + ".f2x";
                    // Duplicates are found by exact, case-sensitive comparison of full paths.
                    // Picking C:\a\road.shp twice adds it once, but c:\A\road.shp would be added
                    // as a separate item.
                    int count = ImporttVectorDataCollect.Where(a => a.DisplayItemName == newData.DisplayItemName).Count();
                    if (count == 0)
                    {
                        ImporttVectorDataCollect.Add(newData);
                    }

                }
            }


        }

        /// <summary>
        /// 单击项目文件夹
        /// </summary>
        public ICommand SelectedProjectCmd
        {
            get
            {
                if (_SaveShpDataCmd == null)
                    _SaveShpDataCmd = new RelayCommand(
                       () => SaceShpData());
                return _SaveShpDataCmd;
            }
        }

        /// <summary>
        /// 项目文件夹
        /// </summary>
        public void SaceShpData()
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = "请选择项目文件夹路径";
            // Browsing starts at 数据目录\新建数据 under the application base directory.
            folderBrowserDialog.SelectedPath = System.AppDomain.CurrentDomain.BaseDirectory + "数据目录\\新建数据\\";
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var fi = new DirectoryInfo(folderBrowserDialog.SelectedPath);
                var di = fi as DirectoryInfo;
                // A folder is accepted only if it contains both BaseInfo.db and MapConfig.rmp.
                // Otherwise OutputDataPath keeps its previous value and a warning is shown.
                if (di.GetFiles("BaseInfo.db").Length > 0 && di.GetFiles("MapConfig.rmp").Length > 0)
                {
                    OutputDataPath = folderBrowserDialog.SelectedPath;
                }
                else
                {
                    System.Windows.MessageBox.Show("请正确选择项目文件夹！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        public ICommand SelectedAllCommand
        {
            get
            {
                if (_SelectedAllCommand == null)
                    _SelectedAllCommand = new RelayCommand(
                       () => SelectedAllCommandMethod(), () => true);
                return _SelectedAllCommand;
            }
        }

        /// <summary>
        /// 全选方法
        /// </summary>
        public void SelectedAllCommandMethod()
        {
            // This only sets IsChecked to true, so items that are already checked stay checked and
            // nothing is cleared. Both lists are covered, so the submit command can run whenever
            // either list has items.
            foreach (var item in ImporttRasterDataCollect)
            {
                var ItemData = item;
                ItemData.IsChecked = true;
            }
            foreach (var item in ImporttVectorDataCollect)
            {
                var ItemData = item;
                ItemData.IsChecked = true;
            }
        }

        /// <summary>
        /// 转换并添加至中心库命令
        /// </summary>
        public ICommand SubMitToCentralCommand
        {
            
            get
            {
                // CanExecute is true when at least one item in either list is checked. For
                // example, one checked shapefile and no rasters is enough to enable submission.
                if (_SubMitToCentralCommand == null)
                    _SubMitToCentralCommand = new RelayCommand(
                       () => SubMitToCentralMethod(), () => ImporttRasterDataCollect.Where(A => A.IsChecked == true).Count() > 0 ||
                                                            ImporttVectorDataCollect.Where(A => A.IsChecked == true).Count() > 0);
                return _SubMitToCentralCommand;
            }
        }

        /// <summary>
        /// 转换并添加至中心库
        /// </summary>
        public void SubMitToCentralMethod()
        {
            // Collects the rectangles to merge: the map's own extent first, then one rectangle per
            // kept raster's .trm file.
            var PoiltRect = new List<RasterCordBaseInfo>();
            // Maps an output file name with its extension, such as img.tif, to a layer kind. Only
            // rasters whose meridian matches the map are added.
            var IdsPolt = new Dictionary<string, string>();

            //回收专题图切图像是那个中央经线
            var imagePlotDataNames = new Dictionary<string, int>();
            // The trailing backslash is needed because later code appends bare file names such as
            // img.trm or Q_img.trm directly.
            string pathDir = OutputDataPath + "\\调查路线\\";

            if (!Directory.Exists(pathDir))
                Directory.CreateDirectory(pathDir);

            // Takes the first .rmp file in the project folder's top level, in enumeration order.
            // This need not be MapConfig.rmp when several exist, and it is null when there are
            // none.
            string mapRmpPath = Directory.EnumerateFiles(OutputDataPath, "*.rmp", SearchOption.TopDirectoryOnly).FirstOrDefault();

            // 导入专题数据详细参数
            foreach (var item in ImporttRasterDataCollect)
            {
                var ItemData = item;
                if (ItemData.IsChecked)
                {
                    //判断是否已经存在
                    if (File.Exists(ItemData.DbFullPath))
                    {
                        var name = System.IO.Path.GetFileNameWithoutExtension(ItemData.DbFullPath);
                        // Yes skips only this raster. No returns from the whole method: rasters
                        // already converted stay in pathDir without being registered in the .rmp,
                        // and no shapefile is converted.
                        System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("在专题数据中已有数据" + name + ",点击【是】往下继续转换其他数据，点击【否】则放弃本次操作。",
                                        "提示", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
                                        System.Windows.Forms.MessageBoxDefaultButton.Button1
                                   );
                        if (result == System.Windows.Forms.DialogResult.Yes)
                        {
                            continue;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // Reads the raster's own coordinate system and builds a target that copies its
                    // datum, system, meridian and Y offset.
                    var csRaster = TransHelper.GetRasterCoor(ItemData.DisplayItemName);
                    CoorSystemsEX CsEx = new CoorSystemsEX();
                    CsEx.Datum = csRaster.Datum;
                    CsEx.nCoorSys = csRaster.nCoorSys;
                    // The int cast truncates the meridian, so 117.9 becomes 117. Because the
                    // recorded value uses the same cast, this truncated value is what gets
                    // compared with the map's meridian below.
                    CsEx.nCenterLongitude = (int)csRaster.fCenterLongitude;
                    CsEx.fYOffSet = (float)csRaster.fYOffSet;
                    var flag = TransHelper.CurRaster(ItemData.DisplayItemName, csRaster, CsEx, 220, 220, pathDir);

                    // Keys are full source paths. Add throws on a repeated key, which cannot
                    // happen because the list already rejects duplicate paths. A raster that
                    // failed to convert is not recorded.
                    if (flag)
                        imagePlotDataNames.Add(ItemData.DisplayItemName, (int)csRaster.fCenterLongitude);
                }
            }

            // The map's central meridian is compared against each raster's meridian and is used as
            // the meridian for every vector conversion.
            int ProjectionCenterLongitude = XmlHelp.GetCenterLongAttributrInfo(mapRmpPath);

            //设置图形范围
            double minx = 0, miny = 0, maxx = 0, maxy = 0;
            // The four outputs are stored in order into the four properties of the first
            // rectangle. The merge below treats each property position the same way for the map
            // and the rasters.
            XmlHelp.GetCoord(mapRmpPath, out minx, out miny, out maxx, out maxy);

            RasterCordBaseInfo RasterCord = new RasterCordBaseInfo();
            RasterCord.LeftLatitude = minx;
            RasterCord.RightLatitude = miny;
            RasterCord.LeftLongtitude = maxx;
            RasterCord.RightLongtitude = maxy;
            PoiltRect.Add(RasterCord);

            //2、把专题数据，添加到rmp中
            foreach (var item in imagePlotDataNames)
            {
                var ItemData = item;
                var filename = System.IO.Path.GetFileNameWithoutExtension(ItemData.Key);
                // A raster with meridian 117 against a map at 120 is reported and left out of
                // IdsPolt. Its files are then neither renamed nor added to the map, and its
                // converted output stays in pathDir.
                if (ItemData.Value != ProjectionCenterLongitude)
                {
                    System.Windows.Forms.MessageBox.Show("名为" + filename + "的数据的中央经线为" + ItemData.Value + ",地图包中的中央经线为" + ProjectionCenterLongitude + ",由于中间经线不同，所以无法在地图包中添加，请检查数据源！", "提示");
                    continue;
                }
                var strName = System.IO.Path.GetFileName(ItemData.Key);
                // The key is the source file name with its extension, so C:\a\img.tif gives
                // img.tif. The matches below compare keys against the base name plus .TIF in upper
                // case, so only sources with a .tif extension, in any letter case, are picked up.
                IdsPolt.Add(strName, "RasterLayer");
            }

            var dirinfo = new DirectoryInfo(pathDir);
            var di = dirinfo as DirectoryInfo;
            // One listing of pathDir is taken before any renaming. Both the .trm pass and the
            // rename pass use these original names.
            IEnumerable<FileSystemInfo> files = di.GetFileSystemInfos();
            // The extension comparison is case-sensitive, so only files ending in lowercase .trm
            // contribute extents.
            List<string> trmList = files.Where(bb => bb.Extension == ".trm").Select(aa => aa.Name).ToList();
            foreach (var trm in trmList)
            {
                // Strips the last extension. For example, img.trm gives img, which matches the key
                // img.tif because both sides are upper-cased.
                var fileExt = trm.Substring(0, trm.LastIndexOf("."));
                var count = IdsPolt.Where(aa => aa.Key.ToUpper() == fileExt.ToUpper() + ".TIF").Count();
                if (count > 0)
                {
                    var plotRaster = new RasterCordBaseInfo();
                    double leftLatitude = 0, rightLatitude = 0, leftLongtitude = 0, rightLongtitude = 0;
                    var tiffPath = pathDir + trm;
                    // Reads the extent from the .trm file in pathDir and appends it for the merge.
                    TransHelper.GetJxtFileRect2(tiffPath, out leftLatitude, out rightLatitude, out leftLongtitude, out rightLongtitude);
                    plotRaster.LeftLatitude = leftLatitude;
                    plotRaster.RightLatitude = rightLatitude;
                    plotRaster.LeftLongtitude = leftLongtitude;
                    plotRaster.RightLongtitude = rightLongtitude;
                    PoiltRect.Add(plotRaster);
                }
            }

            //重命名文件名
            var list = new List<string>();
            // Computer.FileSystem.MoveFile from Microsoft.VisualBasic is called with overwrite
            // set, so an existing Q_ file with the same name is replaced.
            var computer = new Computer();
            foreach (var file in files)
            {
                // Names without a dot are skipped. For the rest, the base name is cut at the first
                // dot, so img.trm, img.tif and any other img.* file in the listing are all moved
                // to Q_img.*.
                if (file.Name.IndexOf(".") < 0)
                    continue;
                var fileExt = file.Name.Substring(0, file.Name.IndexOf("."));
                var count = IdsPolt.Where(aa => aa.Key.ToUpper() == fileExt.ToUpper() + ".TIF").Count();
                if (count > 0)
                {
                    computer.FileSystem.MoveFile(file.FullName, pathDir + "Q_" + file.Name, true);
                    var strName = "Q_" + file.Name.Substring(0, file.Name.IndexOf("."));
                    // Several files share one base name, so each layer name such as 其他数据/Q_img is
                    // listed only once.
                    if (!list.Contains("其他数据/" + strName))
                        list.Add("其他数据/" + strName);
                }
            }
            // The map is updated only when at least one kept raster had files renamed in pathDir.
            if (list.Count > 0)
            {
                var mapRMP = EngineBase.Services.DbPath.Config.DBRootPath + "\\Template\\qq.rmp";
                var fromFolder = mapRmpPath;
                // If the project's .rmp file is missing, the qq.rmp template from the database
                // root is copied into place first.
                if (!File.Exists(fromFolder))
                {
                    File.Copy(mapRMP, fromFolder);

                }
                double[] rect = new double[4];
                // Merge rule across the map and all raster rectangles: the smallest first value,
                // the largest second, the largest third and the smallest fourth. For map (0, 0,
                // 100, 100) and one raster (10, -5, 120, 90), this gives (0, 0, 120, 90).
                rect[0] = PoiltRect.Select(aa => aa.LeftLatitude).Min();
                rect[1] = PoiltRect.Select(aa => aa.RightLatitude).Max();
                rect[2] = PoiltRect.Select(aa => aa.LeftLongtitude).Max();
                rect[3] = PoiltRect.Select(aa => aa.RightLongtitude).Min();


                // The center comes from the first entry of imagePlotDataNames whose meridian
                // matches the map. list is non-empty only when IdsPolt is, so
                // this loop always finds an entry.
                float center = 0;
                foreach (var item2 in imagePlotDataNames.Where(a => a.Value == ProjectionCenterLongitude))
                {
                    var ItemData2 = item2;
                    center = ItemData2.Value;
                    break;
                }
                // A failed update returns here, so no shapefile is converted in this run.
                if (!XmlHelp.Update(fromFolder, rect, list, center))
                {
                    System.Windows.Forms.MessageBox.Show("影像数据转换出错，请检查数据是否问题。");
                    return;
                }

            }


            //矢量转换
            List<string> vectorList = new List<string>();
            foreach (var item in ImporttVectorDataCollect)
            {
                var ItemData = item;
                if (ItemData.IsChecked)
                {
                    ItemData.DbFullPath = pathDir + "L_" + System.IO.Path.GetFileNameWithoutExtension(ItemData.DisplayItemName) + ".f2x";
                    var filename = System.IO.Path.GetFileNameWithoutExtension(ItemData.DbFullPath);
                    //判断是否已经存在
                    if (File.Exists(ItemData.DbFullPath))
                    {
                        var name = System.IO.Path.GetFileNameWithoutExtension(ItemData.DbFullPath);
                        System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("在专题数据中已有数据" + name + ",点击【是】往下继续转换其他数据，点击【否】则放弃本次操作。",
                                        "提示", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
                                        System.Windows.Forms.MessageBoxDefaultButton.Button1
                                   );
                        // As for rasters, Yes skips this shapefile and No returns at once.
                        // Shapefiles converted earlier in this loop are then never passed to
                        // AddVectorLayer.
                        if (result == System.Windows.Forms.DialogResult.Yes)
                        {
                            continue;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // This is always pathDir, created above, because DbFullPath was just built
                    // from it.
                    var saveDataDbPath = System.IO.Path.GetDirectoryName(ItemData.DbFullPath);
                    if (!Directory.Exists(saveDataDbPath))
                    {
                        Directory.CreateDirectory(saveDataDbPath);
                    }

                    var charToRead = ItemData.DisplayItemName.ToCharArray();
                    CoorSystemsEX CsEx = new CoorSystemsEX();
                    // Vector output uses a fixed user-defined ellipsoid, coordinate system code
                    // and Y offset. Only the meridian comes from the map, so every output shares
                    // the map's central meridian.
                    CsEx.Datum = new GeoDatum() { Ellipse = EllipseType.USERDEFEllip, a = 6378137.0, f = 298.257222101 };
                    CsEx.nCenterLongitude = ProjectionCenterLongitude;
                    CsEx.fYOffSet = 500000;
                    CsEx.nCoorSys = 65792;
                    // On a failed conversion, OK moves on to the next file, while Cancel returns
                    // at once without registering any vectors.
                    var bIsSucc = DataTransClass.TransShpToRYG(ItemData.DisplayItemName, ItemData.DbFullPath, CsEx, DataTransClass.FunctionProcess);
                    if (!bIsSucc)
                    {
                        System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("数据" + ItemData.DisplayItemName + "转换失败，是否要继续转换其他数据！",
                                "提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1
                           );
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            continue;
                        }
                        else
                        {
                            return;
                        }
                    }
                    filename = System.IO.Path.GetFileNameWithoutExtension(ItemData.DbFullPath);
                    // Layer names are folder-relative with no extension, for example 调查路线/L_road,
                    // and each is listed once.
                    if (!vectorList.Contains("调查路线/" + filename))
                        vectorList.Add("调查路线/" + filename);

                }

            }

            // This is called even when vectorList is empty, for instance when only rasters were
            // checked or every shapefile was skipped. The success tip is shown only when this call
            // reports success.
            if (!XmlHelp.AddVectorLayer(mapRmpPath,  vectorList))
            {
                System.Windows.Forms.MessageBox.Show("矢量数据转换出错，请检查数据是否问题。");
            }
            else
            {
                EngineBase.Services.NotifyMessageTipService.Tip("转换完成", "源数据转换成功！", "", null);
            }
            
            

        }

        #endregion
    }
}
