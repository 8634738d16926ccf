/*
 * Backs a WPF form that creates a new project folder from a sheet name, base information and
 * chosen raster data. A folder dialog picks a data root, which is scanned into a tree of TIF and
 * DEM nodes; the user's checked leaves then drive the create-project handler. That handler checks
 * input and works out a 6-degree central meridian. It then builds the folder from template files,
 * writes the base info to a database and converts or copies the chosen rasters. Finally it updates
 * the map config file and queues offline map downloads from the list the form keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;
using System.ComponentModel;
using System.IO;
using EngineEntity;
using RasterTransAddin.ViewModel;
using System.Data;
using RasterTransAddin.Model;
using EngineEntity.Model;
using EngineBase.GUI;
using RasterTransAddin.WebTileMap;
using System.Collections.Concurrent;
using System.Diagnostics;
using RasterTransAddin.View.ThematicDataTran;

namespace RasterTransAddin.View
{
    /// <summary>
    /// BuildNewProject.xaml 的交互逻辑
    /// </summary>
    public partial class BuildNewProject : UserControl
    {
        #region 变量



        /// <summary>
        /// Root of the data tree shown in the selection border; ReLoadNodes replaces it, and it
        /// becomes null when no data path is set.
        /// </summary>
        public NavigationTreeViewNodeItemCollections NodesList = new NavigationTreeViewNodeItemCollections();

        /// <summary>
        /// Element under the pointer at the last tree mouse-down, used as the context menu target.
        /// </summary>
        private UIElement element = null;

        /// <summary>
        /// Called at the end of a successful project creation so the host can close the window; it
        /// may stay null.
        /// </summary>
        public Action CloseCurrentWin;

        /// <summary>
        /// Whether the list item was already selected when the mouse went down, read again on
        /// mouse-up.
        /// </summary>
        private bool isselect = false;

        #endregion

        /// <summary>
        /// Records the selection state before WPF handles the click, so the mouse-up handler can
        /// tell a fresh selection from a click on an already selected item.
        /// </summary>
        private void ListViewItem_PreviewMouseLeftButtonDowm(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var item = sender as ListBoxItem;
            if (item != null)
            {
                isselect = item.IsSelected;
            }
        }

        /// <summary>
        /// Clicking an item that was already selected flips IsSelected, so a second click clears
        /// the selection. A first click leaves WPF's own selection in place.
        /// </summary>
        private void ListViewItem_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var item = sender as ListBoxItem;
            if (isselect)

            {
                item.IsSelected = !item.IsSelected;
            }
        }

        #region 构造函数及变量

        /// <summary>
        /// Tree node last selected or double-clicked in the navigation tree.
        /// </summary>
        NavigationTreeViewNodeItem _locateNodeItem = new NavigationTreeViewNodeItem();

        /// <summary>
        /// Backing list reused by CheckedNodeList; it is cleared and refilled on every read.
        /// </summary>
        List<NavigationTreeViewNodeItem> _selectCheckedNodLis = new List<NavigationTreeViewNodeItem>();

        List<NavigationTreeViewNodeItem> _allTifNodeList = new List<NavigationTreeViewNodeItem>();

        /// <summary>
        /// Base folder for new projects, read from configuration in the constructor.
        /// </summary>
        String foldPath = "";

        /// <summary>
        /// Offline map layers to download when the project is created; a non-empty list is what
        /// switches offline download on.
        /// </summary>
        readonly OffDownVMCollect m_offDownMapList = new OffDownVMCollect();

        #endregion


        /// <summary>
        /// The form binds to the shared ProjectCatalog base-info model and a freshly reset degree
        /// model. The download list starts with one entry, so offline download is on unless that
        /// entry is removed.
        /// </summary>
        public BuildNewProject()
        {
            InitializeComponent();
            foldPath = EngineBase.Services.DbPath.Config.BaseProjectPath;
            this.Loaded += new RoutedEventHandler(NewProject_Loaded);
            this.DataContext = ProjectCatalog.baseInfoModel;
            ProjectCatalog.ResetBaseInfo().DegreeModel.ReSetInstance();
            this.DegreePanle.DataContext = ProjectCatalog.ResetBaseInfo().DegreeModel;
            m_offDownMapList.Add( new OfflineMapDownViewModel(m_offDownMapList) { SetType = GMapType.LabRSImage });
            this.m_downMapTable.ItemsSource = m_offDownMapList;
        }

       

        #region 方法

        /// <summary>
        /// 添加离线地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_addOffMapBtn_Click( object sender, RoutedEventArgs e)
        {
            // Finds the next map type not yet in the download list and adds an entry for it. Only
            // enum values whose display name is non-empty are offered. Does nothing when every
            // such type is already listed.
            Type enumType = typeof(GMapType);
            List<GMapType> alMapType = new List<GMapType>();

            foreach ( string mapTypeName in Enum.GetNames(enumType) ) {
                GMapType mapType = (GMapType)Enum.Parse(enumType, mapTypeName);
                string nameShow = MapTypeHandle.GetEnumName(mapType);
                if ( nameShow != "" ) {
                    alMapType.Add(mapType);
                }
            }

            // Remove visited type
            foreach ( OfflineMapDownViewModel offMapViewModel in m_offDownMapList ) {
                GMapType hadType = offMapViewModel.SetType;
                if ( alMapType.Contains(hadType) )
                    alMapType.Remove(hadType);
            }

            if ( 0 == alMapType.Count )
                return;

            // Enum.GetNames returns names in value order, so the lowest-valued free type is
            // picked.
            GMapType enableType = alMapType.FirstOrDefault();

            m_offDownMapList.Add( new OfflineMapDownViewModel(m_offDownMapList) { SetType = enableType });
        }

        /// <summary>
        /// Pushes every binding in the group to its source so validation rules run. Clears isvailed
        /// when any binding reports an error. A false value passed in stays false.
        /// </summary>
        private void ValideOtherInformation(ref bool isvailed, System.Windows.Data.BindingGroup bg)
        {

            foreach (System.Windows.Data.BindingExpressionBase expression in bg.BindingExpressions)
            {
                expression.UpdateSource();

                // Once false, the flag stays false for the rest of the loop, but UpdateSource
                // still runs for every binding.
                isvailed = isvailed ? !expression.HasError : false;
            }

        }

        /// <summary>
        /// Creates the project. It validates input, builds the folder and database, processes
        /// rasters and imported data, then updates the map config file and starts offline
        /// downloads. Each failed check shows a message and returns before the next step, so later
        /// steps can assume the earlier ones passed.
        /// </summary>
        private void but_sure_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ProjectName.Text == "" || SheetName.Text == "")
            {

                MessageBox.Show("请填写必填信息【图幅名称，项目名称】！", "提示");

                return;

            }

            // Same shared instance the form is bound to, so it holds whatever the user typed.
            BaseInfoModel curBaseInfo = ProjectCatalog.baseInfoModel;


            // Stays -1 unless the zone search below finds a meridian; the value is later passed as
            // an int projection meridian and as a float to the config update.
            double centralMeridian = -1f;
            bool offlineDown = m_offDownMapList.Count > 0;
            ThematicDataTranViewModel thematicTran = ThematicDataTranViewModel.CreateInstance();
            #region 设置中央子午线
            ///中央经线判断         

            List<NavigationTreeViewNodeItem> selectedOtherDataNodes = CheckedNodeList.Where(a => a.FileName != "")
                      .ToList();

            // Counts checked items in the thematic import collections; with no tree nodes checked
            // either, an offline download is the only allowed data source.
            int selectedRasterCount = thematicTran.ImporttRasterDataCollect.Where(a => a.IsChecked).Count();
            int selectedVectorCount = thematicTran.ImporttVectorDataCollect.Where(a => a.IsChecked).Count();

            if (selectedRasterCount + selectedVectorCount + selectedOtherDataNodes.Count() == 0)
            {
                if ( !offlineDown )
                {
                    MessageBox.Show("未使用任何自定义数据，请勾选【下载谷歌离线地图】以下载作为参照数据", "提示");
                    return;
                }
            }

            #region
            // Midpoint of the entered longitude range, used only for the zone search that follows.
            double editMid = (curBaseInfo.LeftLongtitude + curBaseInfo.RightLongtitude) / 2.0f;

            // The zone search tries central meridians 3, 9, …, 357 (6*i-3) and keeps the first one
            // within 3 degrees of the midpoint. Example: 114 to 120 gives a midpoint of 117, which
            // matches i=20. A midpoint of exactly 120 is 3 away from both 117 and 123, so it
            // matches nothing, and neither does a negative midpoint; centralMeridian then stays
            // -1.
            for (int i = 1; i < 61; i++)
            {
                double zoneMeridian = 6 * i - 3;
                if (Math.Abs(editMid - zoneMeridian) < 3.0)
                {
                    centralMeridian = zoneMeridian;
                    break;
                }

            }
            #endregion
            #endregion

            if ( offlineDown ) {
                // Rejects a range where the left longitude exceeds the right by more than 0.0001,
                // or the right latitude exceeds the left latitude. For example, a left of 120 with
                // a right of 114 is rejected.
                if ( curBaseInfo.LeftLongtitude-curBaseInfo.RightLongtitude > 0.0001
                    || curBaseInfo.RightLatitude-curBaseInfo.LeftLatitude > 0.0001 ) {
                    MessageBox.Show( "使用离线地图必须正确填写 图幅范围 (经纬度)！","提示" );
                    return;
                } else if ( curBaseInfo.LeftLongtitude < 70 || curBaseInfo.RightLongtitude > 160
                     || curBaseInfo.RightLatitude < 25 || curBaseInfo.LeftLatitude > 80 ) {
                    MessageBox.Show( "图幅范围已超限，请正确填写！","经纬度超限" );
                    return;
                }
            }
            #region 数据检查
            bool isvailed = true;
            // bg1 is the form's binding group for the base-info fields.
            ValideOtherInformation(ref isvailed, bg1);
            if (!isvailed)
            {
                MessageBox.Show("请正确填写基本信息中的内容！", "提示");
                return;
            }
            #endregion

            #region 数据处理
            // Ends with a backslash so later code can append file names directly.
            // Path.GetDirectoryName on it drops only that trailing separator and yields the sheet
            // folder itself.
            String strDestination = foldPath + "\\新建数据\\" + SheetName.Text+ "\\";


            String ProjectPath = Path.GetDirectoryName(strDestination);

            if (!Directory.Exists(ProjectPath))
            {

                Directory.CreateDirectory(ProjectPath);

                // ProjectPath keeps the trailing backslash; the template copy and the .rmp path
                // rely on it when they append names.
                EngineBase.Services.DbPath.Config.ProjectPath = strDestination;
            }
            else
            {
                EngineBase.Services.DbPath.Config.ProjectPath = strDestination;


                // The default button is No, so pressing Enter keeps the existing project and
                // cancels creation.
                var result = MessageBox.Show("已有图幅名称为" + SheetName.Text + "项目，是否要覆盖" + SheetName.Text + "的项目，点击【是】将覆盖此项目,点击【否】" +
                    "将放弃新项目的建立，请选择！", "提示", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                if (result == MessageBoxResult.No)
                {
                    return;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    // Yes removes the whole existing folder and its contents before recreating it
                    // empty.
                    Directory.Delete(ProjectPath, true);
                    Directory.CreateDirectory(ProjectPath);
                }
            }

            #region 
            EngineBase.Services.AsynProgressUIDisplay.ShowWaitCircle();

            // Template folder under the database root; only its top-level files are read.
            string sourceFold = EngineBase.Services.DbPath.Config.DBRootPath + "\\Template\\";

            System.IO.FileSystemInfo fileSysInfo = new System.IO.DirectoryInfo(sourceFold);

            System.IO.DirectoryInfo directoryInfo = fileSysInfo as System.IO.DirectoryInfo;

            foreach (FileSystemInfo tm in directoryInfo.GetFileSystemInfos())
            {
                System.IO.FileInfo fileInfo = tm as System.IO.FileInfo;
                if (fileInfo != null)
                {
                    // Only files with these five extensions are copied, overwriting any same-named
                    // file already in the project folder.
                    if (fileInfo.Extension == ".db" || fileInfo.Extension == ".f2x" ||
                        fileInfo.Extension == ".idx" || fileInfo.Extension == ".tab" ||
                        fileInfo.Extension == ".xml")
                    {
                        string proDir = EngineBase.Services.DbPath.Config.ProjectPath + fileInfo.Name;
                        fileInfo.CopyTo(proDir, true);
                    }
                }
            }

            EngineBase.Services.AsynProgressUIDisplay.StopProgressUI();
            #endregion
            // Base-info database inside the new project folder, created when CreateDbIfGetNull
            // finds none.
            String filePath = EngineBase.Services.DbPath.Config.ProjectPath + "\\BaseInfo.db";
            Database petaDb = EngineBase.Services.SamplePlotsHandle.CreateDbIfGetNull(filePath);
            EngineEntity.Transaction ts = petaDb.GetTransaction();


            // If Insert throws, Complete is skipped and the error is shown before project creation
            // stops. The transaction is still disposed in finally.
            string baseInfoError = null;
            try
            {
                // Only the current base-info record is written, inside one transaction.
                List<BaseInfoModel> listRe = new List<BaseInfoModel> {
                    ProjectCatalog.baseInfoModel//调查基本信息表
				};

                listRe.ForEach(pIt => petaDb.Insert(pIt));

                ts.Complete();

            }
            catch (Exception ex)
            {
                baseInfoError = ex.Message;
            }
            finally
            {

                ts.Dispose();
            }
            // The database is disposed before the error check, so a failed insert still releases
            // it.
            petaDb.Dispose();
            if (baseInfoError != null)
            {
                MessageBox.Show("基本信息写入项目数据库失败：" + baseInfoError, "提示");
                return;
            }

            // Raster layer names collected by the steps below and written into the .rmp config
            // file.
            List<String> RasterName = new List<string>();

            #endregion


            // Template map config copied once; an existing project .rmp is left as it is.
            string rmpDbdest = EngineBase.Services.DbPath.Config.DBRootPath + "\\Template\\qq.rmp";
            string targetRmp = EngineBase.Services.DbPath.Config.ProjectPath + EngineBase.Services.DbPath.Config.ProjectName + ".rmp";
            if (!File.Exists(targetRmp))
            {
                File.Copy(rmpDbdest, targetRmp);
            }

            #region 数据配准
            // Filled with the map extent as [0] and [1] from the latitude or projected-x side and
            // [2] and [3] from the longitude or projected-y side. All four stay 0 when no extent
            // is found.
            double[] LatitudeLongitude = new double[4];

            #region 处理数栅格据

            // Branch taken when tree nodes are checked; otherwise the extent comes from the typed
            // base info.
            if (selectedOtherDataNodes.Count() > 0)
            {
                ///处理选取的其他数据
                List<String> fileNames = selectedOtherDataNodes.Where(a => a.FileName != ""&&a.thisNodeType==NodeType.Country)
                      .Select(a => a.FileName).ToList();

                ///将数据转TIF，且将生成的TIF数据拷贝至相应的文件夹中 
                Dictionary<string, float> cnter = new Dictionary<string, float>();

                // Each TIF's coordinate info is read and repackaged, with the centre longitude
                // truncated to an int. It is then passed to CurRaster with output going to the
                // sheet folder.
                foreach (string fileName in fileNames)
                {
                    string filename = fileName;

                    CoorSystemsEX1 MapInfo1 = TransHelper.GetRasterCoor(filename);
                    CoorSystemsEX MapCoorInfo = new CoorSystemsEX();
                    MapCoorInfo.Datum = MapInfo1.Datum;
                    MapCoorInfo.nCoorSys = MapInfo1.nCoorSys;
                    MapCoorInfo.nCenterLongitude = (int)MapInfo1.fCenterLongitude;

                    MapCoorInfo.fYOffSet = (float)MapInfo1.fYOffSet;

                    bool defaultdata = TransHelper.CurRaster(filename, MapInfo1, MapCoorInfo, 220, 220, strDestination);
                    
                    // Keyed by full path, so each file appears once; the first value is read later
                    // as the centre longitude.
                    cnter.Add(filename, MapInfo1.fCenterLongitude);

                }

                // Checked DEM nodes are translated to a .tiff named after the node inside the
                // sheet folder.
                List<NavigationTreeViewNodeItem> DEMPath = CheckedNodeList.Where(a => a.FileName != "" && a.thisNodeType == NodeType.SamplePlot).ToList();

                WorkbenchSingleton.SafeThreadCall(() =>
                {
                    foreach (NavigationTreeViewNodeItem item in DEMPath)
                    {
                        string strsource = "";
                        {
                            strsource = strDestination + item.Name + ".tiff";
                        }
                        // A non-zero gdal_translate status shows a warning, but the loop goes on
                        // and the node name is still added to RasterName.
                        int falg = TransHelper.gdal_translate(item.FileName, strsource);
                        if (falg != 0)
                        {
                            MessageBox.Show("数据名为" + item.Name + "的DEM数据转换不正确，请先检查原始数据在进行转换！", "提示",
                                       MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                        }

                        if (!RasterName.Contains(item.Name)) RasterName.Add(item.Name);
                    }
                });


                DirectoryInfo tmpdir = new DirectoryInfo(strDestination);

                DirectoryInfo dir = tmpdir as DirectoryInfo;

                // Listed after the conversions above so that their outputs are included.
                FileSystemInfo[] subFiles = dir.GetFileSystemInfos();

                // .trm files produced by the TIF conversion, used to read each sheet's extent.
                List<string> trmfiles = subFiles.Where(bb => bb.Extension == ".trm").Select(aa => aa.Name).ToList();

                List<NavigationTreeViewNodeItem> tifNodes = selectedOtherDataNodes.Where(aa => aa.thisNodeType == NodeType.Country).ToList();

                foreach (string fileName in trmfiles)
                {
                    string filename = fileName;
                    // Strips the text after the last dot, for example A1.trm becomes A1, which is
                    // then matched against the upper-case node name A1.TIF.
                    string fileExt = filename.Substring(0, filename.LastIndexOf("."));


                    #region 获取图幅范围
                    NavigationTreeViewNodeItem nodeitem = tifNodes.FirstOrDefault(aa => aa.Name == fileExt.ToUpper() + ".TIF");
                    if (nodeitem != null)
                    {
                        double top = 0f, bottom = 0f, Left = 0f, Right = 0f;
                        string tifFullName = strDestination + filename;


                        // Reads the extent from the .trm file and stores it on the node as top,
                        // bottom, left and right; the combined extent below is built from these
                        // values.
                        TransHelper.GetJxtFileRect2(tifFullName, out top, out bottom, out Left, out Right);

                        nodeitem.RasterBaseInfo.LeftLatitude = top;
                        nodeitem.RasterBaseInfo.RightLatitude = bottom;
                        nodeitem.RasterBaseInfo.LeftLongtitude = Left;
                        nodeitem.RasterBaseInfo.RightLongtitude = Right;
                    }
                    #endregion

                }


                // The Visual Basic Computer object supplies RenameFile, which takes the new name
                // without a folder.
                Microsoft.VisualBasic.Devices.Computer fileServer = new Microsoft.VisualBasic.Devices.Computer();


                foreach (FileSystemInfo fileExt in subFiles)
                {
                    // This cuts at the first dot, while the .trm loop cuts at the last dot. A name
                    // with no dot, such as a subfolder, is skipped.
                    if (fileExt.Name.IndexOf(".") < 0)
                        continue;
                    string filename = fileExt.Name.Substring(0, fileExt.Name.IndexOf("."));

                    NavigationTreeViewNodeItem nodeitem = tifNodes.FirstOrDefault(aa => aa.Name == filename.ToUpper() + ".TIF");
                    if (nodeitem != null)
                    {

                        // Prefixes the node's Type and an underscore. For example, A1.trm on a
                        // node of type O becomes O_A1.trm, and the layer name O_A1 is recorded
                        // once.
                        fileServer.FileSystem.RenameFile(fileExt.FullName, nodeitem.Type + "_" + fileExt.Name);

                        string rasterName = nodeitem.Type + "_" + fileExt.Name.Substring(0, fileExt.Name.IndexOf("."));

                        if ( !RasterName.Contains( rasterName ) )
                            RasterName.Add( rasterName );
                    }
                }



                // Left at -1 when there are no TIF files; it is then assigned from cnter but not
                // read again below.
                double centerLongitude = -1f;

                if (fileNames.Count > 0)
                {

                    // Combines the extents of every checked TIF: minimum top, maximum bottom,
                    // maximum left and minimum right.
                    LatitudeLongitude[0] =
                        tifNodes.Select(aa => aa.RasterBaseInfo.LeftLatitude).Min();
                    LatitudeLongitude[1] =
                        tifNodes.Select(aa => aa.RasterBaseInfo.RightLatitude).Max();
                    LatitudeLongitude[2] =
                        tifNodes.Select(aa => aa.RasterBaseInfo.LeftLongtitude).Max();
                    LatitudeLongitude[3] =
                       tifNodes.Select(aa => aa.RasterBaseInfo.RightLongtitude).Min();
                    // Takes the centre longitude of the first entry enumerated and stops.
                    foreach (KeyValuePair<string, float> item in cnter)
                    {
                        centerLongitude = item.Value;
                        break;
                    }
                }
            }
            else
            {

                // These values are all replaced below by the projected corners.
                LatitudeLongitude[0] = 0;
                LatitudeLongitude[1] = 100;
                LatitudeLongitude[2] = 100;
                LatitudeLongitude[3] = 0;


                // Geographic points put latitude in x and longitude in y before projection with
                // CGCS2000 and the zone meridian found earlier.
                GEOPOINT LeftPoint = new GEOPOINT() { x = curBaseInfo.LeftLatitude, y =curBaseInfo.LeftLongtitude };
                GEOPOINT RightPoint = new GEOPOINT() { x = curBaseInfo.RightLatitude, y = curBaseInfo.RightLongtitude };
                GEOPOINT ProPoint = DataTransClass.GeoTransToPro((int)EllipseType.CGCS2000Ellip, (int)centralMeridian, LeftPoint);
                GEOPOINT ProPoint1 = DataTransClass.GeoTransToPro((int)EllipseType.CGCS2000Ellip, (int)centralMeridian, RightPoint);


                // Only the x coordinates get the helper's X offset before being stored.
                ProPoint.x = ProPoint.x + TransHelper.M_XOffset;
                ProPoint1.x = ProPoint1.x + TransHelper.M_XOffset;

                LatitudeLongitude[0] = ProPoint.x;
                LatitudeLongitude[1] = ProPoint1.x;
                LatitudeLongitude[2] = ProPoint.y;
                LatitudeLongitude[3] = ProPoint1.y;

            }

            #endregion
            #region 数据导入
            // Checked basic-data imports; each has a source path and a destination path in the
            // project.
            List<ImportData> importDemList = thematicTran.ImporttBasicDataCollect.Where(a => { return a.IsChecked; }).ToList();
            WorkbenchSingleton.SafeThreadCall(() =>
            {
                foreach ( ImportData item in importDemList )
                {
                    string strsource = item.SourcePath;
                    string strdest = item.DbFullPath;
                    string filename = Path.GetFileNameWithoutExtension(strsource);
                    string demDir = Path.GetDirectoryName(strdest);
                    if ( !Directory.Exists(demDir) )
                        Directory.CreateDirectory( demDir );

                    // Expects the destination file name to contain an underscore; the segment
                    // after the first underscore becomes the name shown in the warning.
                    string strDemName = Path.GetFileNameWithoutExtension(strdest).Split(new char[] { '_' })[1];

                    string DemPathExt = Path.GetExtension(strsource);
                    // A source with no extension goes through gdal_translate, which needs the
                    // destination folder created above. A source with an extension has all
                    // same-stem files copied.
                    if ( "".Equals( DemPathExt ) ) {
                        // gdal_translate不会自动创建目录,但目录却必须存在
                        int falg = TransHelper.gdal_translate(strsource, strdest);

                        if ( falg != 0 ) {
                            MessageBox.Show( "数据名为" + strDemName + "的DEM数据转换不正确，请先检查原始数据在进行转换！", "提示",
                               MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK );
                        }
                    } else {
                        string path = Path.GetDirectoryName(strsource);
                        string srcTileFN = Path.GetFileNameWithoutExtension(strdest);
                        this.copyByFileName(path, filename, demDir, srcTileFN);
                    }

                    // Each import adds one layer name under a fixed prefix, skipping duplicates.
                    if ( !RasterName.Contains( $"其他数据/{item.DisplayItemName}" ) )
                        RasterName.Add( $"其他数据/{item.DisplayItemName}" );
                }
            });



            // The config file is updated only when all four extent values are non-zero. For
            // example, with only DEM nodes checked the TIF branch never fills the array, so the
            // .rmp is left untouched.
            if (LatitudeLongitude[0] != 0 && LatitudeLongitude[1] != 0 && LatitudeLongitude[2] != 0 && LatitudeLongitude[3] != 0)
                if (!XmlHelp.Update(targetRmp, LatitudeLongitude, RasterName, (float)centralMeridian))
                {
                    MessageBox.Show("地图配置文件出错，请检查数据是否问题。");
                    return;
                }

            // 导入矢量、栅格等自定义数据
            if ( selectedRasterCount + selectedVectorCount > 0 )
                ThematicDataTranViewModel.CreateInstance().SubMitToCentralMethod();

            #endregion


            #endregion
            // Each list entry becomes a background task. The finish prompt appears only after
            // every task's progress reaches its total, while the window is closed straight after
            // queuing.
            if ( offlineDown ) {
                // Shared by every progress callback below; each finished download decrements it,
                // and the last one to reach 0 shows the prompt.
                int operatCount = m_offDownMapList.Count;

                foreach ( OfflineMapDownViewModel offMapViewModel in m_offDownMapList ) {
                    GMapType curSetType = offMapViewModel.SetType;
                    string strTileCode = "";
                    // Reverse lookup of the key for the chosen type; stays empty when the
                    // dictionary has no match, giving a task name with no code.
                    foreach ( KeyValuePair<string, GMapType> item in offMapViewModel.MapTypeDict ) {
                        if ( curSetType == item.Value ) {
                            strTileCode = item.Key;
                            break;
                        }
                    }

                    GoogleOfflineStaticMapCls offlineGMapDwLod = new GoogleOfflineStaticMapCls();
                    offlineGMapDwLod.setGoogleType( curSetType );
                    // Region arguments are left longitude, right latitude, right longitude and
                    // left latitude, in that order.
                    offlineGMapDwLod.setRegion( curBaseInfo.LeftLongtitude, curBaseInfo.RightLatitude
                            , curBaseInfo.RightLongtitude, curBaseInfo.LeftLatitude );
                    offlineGMapDwLod.ParentDirectory = EngineBase.Services.DbPath.Config.ProjectPath
                            + offlineGMapDwLod.getBaseDirName() + "\\";
                    offlineGMapDwLod.TaskName = $"{strTileCode}下载";
                    EngineBase.Services.BaseProcessService.AddTask( offlineGMapDwLod );
                    // The callback is attached after AddTask, and per is compared with getTotal to
                    // detect completion.
                    offlineGMapDwLod.addProgress( per => {
                        Console.WriteLine( $"{offlineGMapDwLod.getCurrentStep()}:" +
                            $"{offlineGMapDwLod.getTotal()}" );

                        if ( per >= offlineGMapDwLod.getTotal() ) {
                            operatCount--;
                            if ( operatCount == 0 ) {
                                if ( MessageBox.Show( "项目已建立，点击【是】查看处理之后的相应文件，点击【否】放弃查看，请选择！", "提示",
                                    MessageBoxButton.YesNo, MessageBoxImage.Asterisk )
                                    == MessageBoxResult.Yes ) {
                                    Process.Start( "Explorer.exe", strDestination );
                                }
                            }
                        }
                    } );
                }

            } else if ( MessageBox.Show( "项目已建立，点击【是】查看处理之后的相应文件，点击【否】放弃查看，请选择！", "提示", MessageBoxButton.YesNo, MessageBoxImage.Asterisk ) == MessageBoxResult.Yes ) {
                Process.Start( "Explorer.exe", strDestination );
            }

            if ( CloseCurrentWin != null )
                CloseCurrentWin();

        }

        #region

        /// <summary>
        /// Copies every top-level file in fullDir whose name without extension equals fileName into
        /// tarDir, renamed to tarFileName with the same extension. For example, x.tif and x.tfw
        /// become t.tif and t.tfw. File.Copy is called without overwrite, so an existing target
        /// throws.
        /// </summary>
        private  void copyByFileName( string fullDir, string fileName, string tarDir, string tarFileName ) {
            string[] files = Directory.GetFiles( fullDir, "*.*", SearchOption.TopDirectoryOnly );
            foreach ( string fPath in files ) {
                string fFN = Path.GetFileNameWithoutExtension( fPath );
                if ( fileName.Equals( fFN ) ) {
                    string fileExtType = Path.GetExtension( fPath );
                    string fileFullPaht = Path.Combine( fullDir, fileName ) + fileExtType;
                    string tarFullPaht = Path.Combine( tarDir, tarFileName ) + fileExtType;
                    File.Copy( fileFullPaht, tarFullPaht );
                }
            }
        }
        #endregion
        private void NewProject_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void CheckConnectPadAndOutput()
        {

        }
        #endregion

        /// <summary>
        /// Shows a folder picker. OK stores the folder in both the text box and
        /// Config.RasterDataPath and returns true. Cancel clears only the text box and returns
        /// false, leaving the configured path as it was.
        /// </summary>
        public bool SetPath()
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();

            dialog.Description = @"请选择基础数据，基础数据文件夹的名称如：【2014-390】，其中文件夹下包" +
                @"括四核文件夹名称分别为：【DEM】【ELG】【DOM】【DRG】";

            if (dialog.ShowDialog()== System.Windows.Forms.DialogResult.OK)
            {
                BasicDatasourcePath.Text = EngineBase.Services.DbPath.Config.RasterDataPath = dialog.SelectedPath;
                return true;
            }
            else
            {
                BasicDatasourcePath.Text = "";
                return false;
            }

        }
        /// <summary>
        /// 设置文件路径并显示路径下的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {

            //当存在数据时重新加载数据，否则给出提示信息
            if (SetPath())
            {
                // Rebuilds the tree from the path just stored; an empty or null result clears the
                // path box and asks for another folder.
                ReLoadNodes();
                if (NodesList != null && NodesList.Count > 0)
                {
                }
                else
                {
                    BasicDatasourcePath.Text = "";
                    MessageBox.Show("所选的数据目录下没有符合要求的基础数据，请重新选择！", "提示", MessageBoxButton.OK);
                }

            }

        }



        /// <summary>
        /// Replaces NodesList with a fresh scan of the configured raster path, null included, and
        /// rebinds the selection border to it.
        /// </summary>
        public void ReLoadNodes()
        {
            NavigationTreeViewNodeItemCollections NewNodesList = LoadNodes(EngineBase.Services.DbPath.Config.RasterDataPath, "");
            if (NewNodesList != null)
                NodesList = NewNodesList;
            else
                NodesList = null;

            SelectImagesBorder.DataContext = NodesList;

        }

        #region

        /// <summary>
        /// Scans one folder level. TIF files become checked Country nodes, and only when
        /// FatetherIten is empty do DEM, DOM or DRG folders become expanded City nodes filled by
        /// GetTifCollection. Other folders and files are ignored. Returns null for an empty or null
        /// path.
        /// </summary>
        private NavigationTreeViewNodeItemCollections LoadNodes(string path, string FatetherIten)
        {

            NavigationTreeViewNodeItemCollections TreeCollection = new NavigationTreeViewNodeItemCollections();
            if (path == "" || path == null) return null;
            System.IO.FileSystemInfo fileSysInfo = new System.IO.DirectoryInfo(path);

            System.IO.DirectoryInfo directoryInfo = fileSysInfo as System.IO.DirectoryInfo;//
            if (directoryInfo == null) return null;
            FileSystemInfo[] files_disk = directoryInfo.GetFileSystemInfos();

            //当目录不为Dem/Dom/Drg/ELG时，即为【G:/Report_Four_Raster/Raster】时，则扫描此目录下的Tif目录，按图幅加载相应的栅格数据
            for (int i = 0; i < files_disk.Length; i++)
            {
                NavigationTreeViewNodeItem nodeInstance = new NavigationTreeViewNodeItem();

                nodeInstance.GroupName = "栅格数据目录";

                System.IO.FileInfo file = files_disk[i] as System.IO.FileInfo;
                if (file != null)
                {
                    if (file.Extension.ToUpper() == ".TIF")
                    {
                        nodeInstance.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country");
                        // Map sheet code is the upper-cased name up to the last dot, for example
                        // a1.tif gives A1.
                        nodeInstance.RasterBaseInfo.MapSheetCode = file.Name.ToUpper().Substring(0, file.Name.LastIndexOf('.'));
                        nodeInstance.Name = file.Name.ToUpper();
                        nodeInstance.DisplayName = file.Name.ToUpper();
                        nodeInstance.FileName = file.FullName;
                        nodeInstance.Tag = file.Name.ToUpper();
                        nodeInstance.IsChecked = true;
                        nodeInstance.thisNodeType = NodeType.Country;
                        TreeCollection.Add(nodeInstance);
                    }
                }
                else
                {
                    string dirName = files_disk[i].Name;
                    if ((dirName.ToUpper() == "DEM" || dirName.ToUpper() == "DOM" || dirName.ToUpper() == "DRG") && FatetherIten == "")
                    {
                        NavigationTreeViewNodeItemCollections TreeCollections = new NavigationTreeViewNodeItemCollections();

                        nodeInstance.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country");
                        nodeInstance.Tag = files_disk[i].Name.ToUpper();
                        nodeInstance.Name = files_disk[i].Name.ToUpper();
                        nodeInstance.FileName = "";
                        nodeInstance.DisplayName = files_disk[i].Name.ToUpper();
                        nodeInstance.thisNodeType = NodeType.City;
                        nodeInstance.IsExpand = true;
                        if (dirName.ToUpper() == "DEM")
                        {
                            // Only the DEM folder node shows its extra button.
                            nodeInstance.IsBtnNode = Visibility.Visible;
                        }
                        GetTifCollection(files_disk[i].FullName, nodeInstance, ref TreeCollections, (files_disk[i].Name.ToUpper()));

                        nodeInstance.Children = TreeCollections;
                        TreeCollection.Add(nodeInstance);
                    }
                }
            }
            return TreeCollection;
        }


        /// <summary>
        /// 获取子目录下的内容
        /// </summary>
        /// <param name="path"></param>
        /// <param name="TreeCollection"></param>
        private void GetTifCollection(string path, NavigationTreeViewNodeItem parentNode, ref NavigationTreeViewNodeItemCollections TreeCollection, string type)
        {
            // Walks the folder tree depth-first and adds every node flat into TreeCollection, all
            // with the same parentNode. Subfolders are handled before the files of the current
            // folder.
            DirectoryInfo pathInfo = new DirectoryInfo(path);
            foreach (DirectoryInfo subpath in pathInfo.GetDirectories())
            {
                //This Folder Has Two SubFolders DEM & TIF,but The DEM Folder has two file,El_Grid.bin and El_Grid.hdr
                if (subpath.Name.ToLower() == "dem")
                {
                    NavigationTreeViewNodeItem itemdem = new NavigationTreeViewNodeItem();

                    // The node name comes from the folder that holds the dem folder. For example,
                    // DEM\S1\dem gives D_S1, pointing at the dem folder itself.
                    string[] arrfullPath = subpath.FullName.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                    string dirdemName = arrfullPath[arrfullPath.Length - 2];
                    itemdem.Name = "D_" + dirdemName.ToUpper();
                    itemdem.DisplayName = "D_" + dirdemName.ToUpper();
                    itemdem.FileName = subpath.FullName;
                    itemdem.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Plot");
                    itemdem.Tag = "D_" + dirdemName.ToUpper();
                    itemdem.IsChecked = true;
                    itemdem.thisNodeType = NodeType.SamplePlot;
                    itemdem.Parent = parentNode;
                    TreeCollection.Add(itemdem);
                }
                // Recursion also enters dem folders, so any TIFs inside them are added as well.
                this.GetTifCollection(subpath.FullName, parentNode, ref TreeCollection, type);

            }
            foreach (FileInfo file in pathInfo.GetFiles())
            {
                if (file.Extension.ToUpper() == ".TIF")
                {
                    NavigationTreeViewNodeItem node = new NavigationTreeViewNodeItem();
                    node.RasterBaseInfo.MapSheetCode = file.Name.ToUpper().Substring(0, file.Name.LastIndexOf('.'));
                    node.Name = file.Name.ToUpper();
                    node.DisplayName = file.Name.ToUpper();
                    node.FileName = file.FullName;
                    node.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country");
                    node.Tag = file.Name.ToUpper();
                    node.IsChecked = true;
                    node.thisNodeType = NodeType.Country;
                    // Type starts as the top folder name and is shortened for known folders: DRG
                    // gives R and DOM gives O. DEM gives D and also turns the TIF into a
                    // SamplePlot node, so it is converted by gdal_translate rather than as a plain
                    // TIF.
                    node.Type = type;
                    if (type == "DRG")
                        node.Type = "R";
                    else if (type == "DOM")
                        node.Type = "O";
                    else if (type == "DEM")
                    {
                        node.Type = "D";
                        node.thisNodeType = NodeType.SamplePlot;
                    }
                    node.Parent = parentNode;
                    TreeCollection.Add(node);
                }

            }
        }

        #endregion


        #region
        private void trvNodes_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
        }

        /// <summary>
        /// Double-clicking a node that has children toggles both its expansion and its check state.
        /// A null IsChecked stays null, because negating a nullable bool keeps null.
        /// </summary>
        private void trvNodes_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
            if (_locateNodeItem != null && _locateNodeItem.Children.Count > 0)
            {
                if (_locateNodeItem.IsExpand)
                    _locateNodeItem.IsExpand = false;
                else
                    _locateNodeItem.IsExpand = true;
                _locateNodeItem.IsChecked = !_locateNodeItem.IsChecked;
            }
        }
        private void trvNodes_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests the pointer position so the right-click menu opens on the element actually
            // under the mouse.
            element = trvNodes.InputHitTest(e.GetPosition(trvNodes)) as UIElement;
            if (e.RightButton == MouseButtonState.Pressed)
            {
                //展示导航树右键菜单
                MenuService.ShowContextMenu(element, trvNodes, "/NavigationForBrowserRegion/ContexMenu");
            }
        }

        private void trvNodes_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
                    _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
        }
        #endregion
        /// <summary>
        /// 栅格数据从上往下为子父关系
        /// </summary>
        public List<NavigationTreeViewNodeItem> CheckedNodeList
        {
            // Each read clears and refills the same list instance, so a list kept from an earlier
            // read changes on the next one. Only checked leaves of every root node are returned.
            get
            {
                _selectCheckedNodLis.Clear();
                foreach (var item in NodesList)//遍历每一个意图每一个意图为一个对象，对象下面的子节点就为此对象的Children节点
                {
                    _selectCheckedNodLis.AddRange(GetCheckedNodes(item));
                }
                return _selectCheckedNodLis;
            }
        }

        /// <summary>
        /// 获取被选择的节点(用来做生成文件的节点)
        /// </summary>
        /// <param name="nodeItem"></param>
        /// <returns></returns>
        private List<NavigationTreeViewNodeItem> GetCheckedNodes(NavigationTreeViewNodeItem nodeItem)
        {
            // Recurses into children and collects only leaf nodes. A parent's own check state is
            // ignored, and a null IsChecked counts as unchecked.
            var list = new List<NavigationTreeViewNodeItem>();
            if (nodeItem.Children.Count == 0)
            {
                if (nodeItem.IsChecked ?? false)
                {
                    list.Add(nodeItem);
                }
            }
            else
            {
                foreach (NavigationTreeViewNodeItem item in nodeItem.Children)
                {
                    list.AddRange(GetCheckedNodes(item));

                }
            }
            return list;
        }

        private void m_listBoxPolt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void m_listBoxVector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }

}
