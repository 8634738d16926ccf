/*
 * Drives the base-data processing page. The user picks a source folder, which is stored in
 * DbPath.Config.RasterDataPath, and loads it into a checkable tree. The checked rasters are then
 * processed into DbPath.Config.ProjectPath. LoadNodes and GetTifCollection build the tree from
 * top-level .TIF files and from DEM, DOM and DRG folders, and CheckedNodeList flattens it to the
 * checked leaves. HandleRaster_Click_1 converts map sheets with TransHelper, translates DEM
 * entries, reads bounds from the generated .trm files, prefixes output names with each node's Type
 * and writes the combined extent into the project .rmp file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using ICSharpCode.Core.Fluent;
using EngineBase.GUI;
using EngineBase.Services;
using Microsoft.VisualBasic.Devices;
using DbPath = EngineBase.Services.DbPath;

namespace RasterTransAddin.View
{
    /// <summary>
    /// SelectProjectPath.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProjectPath : UserControl
    {
        /// <summary>
        /// Copied from the config once, when the control is built. Picking another folder changes
        /// only this field and the text box, while HandleRaster_Click_1 writes to
        /// DbPath.Config.ProjectPath.
        /// </summary>
        string OutPutDataRaster = DbPath.Config.ProjectPath; //数据输出的路径
        NavigationTreeViewNodeItem _locateNodeItem = new NavigationTreeViewNodeItem();
        /// <summary>
        /// Shared by CheckedNodeList, which clears and refills it on every read, so a list obtained
        /// earlier changes on the next read.
        /// </summary>
        List<NavigationTreeViewNodeItem> _selectCheckedNodLis = new List<NavigationTreeViewNodeItem>(); //选中的结点

        public NavigationTreeViewNodeItemCollections NodesList = new NavigationTreeViewNodeItemCollections(); //树形控件对象
        string foldPath = "";

        public SelectProjectPath()
        {
            InitializeComponent();
        }

        //选择数据路径
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            SetPath();
        }

        public void SetPath()
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "请选择基础数据，基础数据文件夹的名称如：【2014-390】，其中文件夹下包括四核文件夹名称分别为：【DEM】【ELG】【DOM】【DRG】";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writing DbPath.Config.RasterDataPath matters because ReLoadNodes reads the
                // folder from there, not from the text box.
                RasterPath.Text = DbPath.Config.RasterDataPath = dialog.SelectedPath;

            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // The last non-empty path segment only names the default folder in the dialog text;
            // the dialog itself opens at the parent of the current output path.
            string[] s1 = OutPutDataRaster.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "请选择合适的路径，其中默认路径为此文件夹下的" + s1[s1.Length - 1];
            dialog.SelectedPath = Directory.GetParent(OutPutDataRaster).FullName;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                OutPutPath.Text = OutPutDataRaster = dialog.SelectedPath;
            }
      
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)   //加载树形】
        {
            // The tree is reloaded before the empty-path check. When the configured path is empty,
            // LoadNodes returns null, so NodesList and the DataContext become null.
            ReLoadNodes();
            if (RasterPath.Text == "")
            {
                MessageBox.Show("请选择基础数据目录！", "提示", MessageBoxButton.OK);
                return;
            }
            else
            {
                if (NodesList == null)
                {
                    SelectImagesBorder.Visibility = Visibility.Hidden;
                }
                // The selection area appears only when at least one top-level node was found. A
                // null or empty tree keeps it hidden and asks for another folder.
                if (NodesList != null && NodesList.Count > 0)
                {
                    SelectImagesBorder.Visibility = Visibility.Visible;
                }
                else
                {
                    SelectImagesBorder.Visibility = Visibility.Hidden;
                    MessageBox.Show("所选的数据目录下没有符合要求的基础数据，请重新选择！", "提示", MessageBoxButton.OK);
                    return;
                }
            }
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            OutPutPath.Text = OutPutDataRaster;
            // Stays hidden until Button_Click_3 loads a non-empty tree.
            SelectImagesBorder.Visibility = Visibility.Hidden;
        }

        public void ReLoadNodes()
        {
            NavigationTreeViewNodeItemCollections nodeItems = LoadNodes(DbPath.Config.RasterDataPath, "");
            if (nodeItems != null)
                NodesList = nodeItems;
            else
                NodesList = null;

            // Assigning the new collection as DataContext is what replaces the tree the page
            // shows.
            this.DataContext = NodesList;

        }

        /// <summary>
        /// 动态获取地图URL下的结构
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private NavigationTreeViewNodeItemCollections LoadNodes(string path, string FatetherIten)
        {
            NavigationTreeViewNodeItemCollections TreeCollection1 = new NavigationTreeViewNodeItemCollections();
            // Returns null for a null or empty path. Otherwise it returns a collection, possibly
            // empty, holding only the qualifying direct entries of the folder.
            if (path == "" || path == null)
                return null;

            FileSystemInfo info = new DirectoryInfo(path);

            DirectoryInfo parentinfo = info as DirectoryInfo;
            if (parentinfo == null)
                return null;

            FileSystemInfo[] fileInfos2 = parentinfo.GetFileSystemInfos();
            for (int i = 0; i < fileInfos2.Length; i++)
            {
                NavigationTreeViewNodeItem node = new NavigationTreeViewNodeItem();
                node.GroupName = "栅格数据目录";
                FileInfo fileinfo = fileInfos2[i] as FileInfo;
                if (fileinfo != null)
                {
                    // A top-level .TIF file becomes a checked Country leaf. Its map-sheet code is
                    // the upper-cased name up to the last dot: for 'h50e001.tif' the dot is at
                    // index 7, which gives 'H50E001'.
                    if (fileinfo.Extension.ToUpper() == ".TIF")
                    {
                        node.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country"); //设置图标

                        node.RasterBaseInfo.MapSheetCode = fileinfo.Name.ToUpper().Substring(0, fileinfo.Name.LastIndexOf('.'));
                        node.Name = fileinfo.Name.ToUpper();
                        node.DisplayName = fileinfo.Name.ToUpper();
                        node.FileName = fileinfo.FullName;
                        node.Tag = fileinfo.Name.ToUpper();
                        node.IsChecked = true;
                        node.thisNodeType = NodeType.Country;
                        TreeCollection1.Add(node);

                    }
                }
                else
                {
                     // Only top-level folders named DEM, DOM or DRG, in any case, become expanded
                     // City group nodes with an empty FileName; every other folder is skipped.
                     // ReLoadNodes always passes an empty FatetherIten, so this check holds for
                     // the root call.
                     if((fileInfos2[i].Name.ToUpper() == "DEM" || fileInfos2[i].Name.ToUpper() == "DOM" ||
                        fileInfos2[i].Name.ToUpper() == "DRG")&& FatetherIten == "")
                    {
                        NavigationTreeViewNodeItemCollections TreeCollection2 = new NavigationTreeViewNodeItemCollections();

                        node.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country"); //设置图标
                        node.Tag = fileInfos2[i].Name.ToUpper();
                        node.Name = fileInfos2[i].Name.ToUpper();
                        node.FileName = "";
                        node.DisplayName = fileInfos2[i].Name.ToUpper();
                        node.thisNodeType = NodeType.City;
                        node.IsExpand = true;
                       
                        // Every qualifying descendant goes into one flat child list, however deep
                        // it sits. The upper-cased folder name is passed on to set the children's
                        // Type codes.
                        GetTifCollection(fileInfos2[i].FullName, ref TreeCollection2, fileInfos2[i].Name.ToUpper());
                        node.Children = TreeCollection2;
                        TreeCollection1.Add(node);
                    }
                }
            }
            return TreeCollection1;
        }

        /// <summary>
        /// 获取指定目录下的所有子文件 返回替换格式后的NavigationTreeViewNodeItemCollections集合
        /// </summary>
        /// <param name="path">指定文件的路径</param>
        /// <param name="TreeCollection">替换格式后的NavigationTreeViewNodeItemCollections集合</param>
        private void GetTifCollection(string path, ref NavigationTreeViewNodeItemCollections TreeCollection, string type)
        {
            //遍历文件夹 
            DirectoryInfo fileInfo = new DirectoryInfo(path);
            // Subfolders are walked depth first before this folder's files, so deeper entries come
            // ahead of this folder's own TIFs in the collection.
            DirectoryInfo[] subDirectoryArray = fileInfo.GetDirectories();

            foreach (DirectoryInfo childFile in subDirectoryArray)
            {
                // A subfolder named dem, in any case, becomes a checked SamplePlot node named
                // after its parent folder: for ...\DEM\H50E001\dem the second-to-last segment
                // gives 'D_H50E001'. Its FileName is the folder path. The walk below still
                // descends into every subfolder, matched or not.
                if (childFile.Name.ToLower() == "dem")
                {
                    NavigationTreeViewNodeItem node = new NavigationTreeViewNodeItem();
                    string[] mapsheetname1 = childFile.FullName.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                    string mapsheetCode = mapsheetname1[mapsheetname1.Length - 2];
                    node.Name = "D_" + mapsheetCode.ToUpper();
                    node.DisplayName = "D_" + mapsheetCode.ToUpper();
                    node.FileName = childFile.FullName;
                    node.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Plot"); //设置图标
                    node.Tag = "D_" + mapsheetCode.ToUpper();
                    node.IsChecked = true;
                    node.thisNodeType = NodeType.SamplePlot;
                    TreeCollection.Add(node);
                }
                GetTifCollection(childFile.FullName, ref TreeCollection, type);
            }

            //遍历文件 
            FileInfo[] fileArray = fileInfo.GetFiles();
            foreach (FileInfo childFile in fileArray)
            {
                if (childFile.Extension.ToUpper() == ".TIF")
                {
                    NavigationTreeViewNodeItem node = new NavigationTreeViewNodeItem();
                    node.RasterBaseInfo.MapSheetCode = childFile.Name.ToUpper().Substring(0, childFile.Name.LastIndexOf('.'));
                    node.Name = childFile.Name.ToUpper();
                    node.DisplayName = childFile.Name.ToUpper();
                    node.FileName = childFile.FullName;
                    node.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country"); //设置图标
                    node.Tag = childFile.Name.ToUpper();
                    node.IsChecked = true;
                    node.thisNodeType = NodeType.Country;
                    node.Type = type;
                    // Type starts as the top folder name and is then shortened: DRG becomes R, DOM
                    // becomes O and DEM becomes D. TIFs under DEM are also switched to SamplePlot,
                    // which sends them to the DEM branch of HandleRaster_Click_1 instead of the
                    // map-sheet conversion.
                    if (type == "DRG")
                        node.Type = "R";
                    else if (type == "DOM")
                        node.Type = "O";
                    else if (type == "DEM")
                    {
                        node.Type = "D";

                        node.thisNodeType = NodeType.SamplePlot;
                    }
                    TreeCollection.Add(node);
                }
            }
        }

        private void trvNodes_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Keeps _locateNodeItem in step with the tree selection; the double-click handler
            // reads it again anyway.
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
        }

        //鼠标双击事件
        private void trvNodes_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;

            if (_locateNodeItem != null)
            {

                // Only group nodes react. Expansion flips, and IsChecked is negated as a nullable
                // bool, so null stays null. The children's check states are not touched here.
                if (_locateNodeItem.Children.Count > 0)
                {
                    if (_locateNodeItem.IsExpand)
                        _locateNodeItem.IsExpand = false;
                    else
                        _locateNodeItem.IsExpand = true;

                    _locateNodeItem.IsChecked = !_locateNodeItem.IsChecked;
                }
            }
        }

        private void trvNodes_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void trvNodes_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
        }

        public List<NavigationTreeViewNodeItem> CheckedNodeList
        {
            get
            {
                // Rebuilt from NodesList on every read, so it reflects the current check states.
                _selectCheckedNodLis.Clear();

                foreach (NavigationTreeViewNodeItem node in NodesList)
                    _selectCheckedNodLis.AddRange(GetCheckedNodes(node));

                return _selectCheckedNodLis;
            }
        }

        //获取选择的树形结点
        private List<NavigationTreeViewNodeItem> GetCheckedNodes(NavigationTreeViewNodeItem nodeItem)
        {
            List<NavigationTreeViewNodeItem> lstChecked = new List<NavigationTreeViewNodeItem>();
            // Only leaves are collected: a group node's own check state is ignored and its
            // children decide. A leaf counts only when IsChecked is true; null and false are both
            // skipped.
            if (nodeItem.Children.Count == 0)
            {
                if (nodeItem.IsChecked.HasValue ? nodeItem.IsChecked.GetValueOrDefault() : false)
                    lstChecked.Add(nodeItem);
            }
            else
            {
                foreach (NavigationTreeViewNodeItem item in nodeItem.Children)
                    lstChecked.AddRange(GetCheckedNodes(item));
            }

            return lstChecked;
        }

        //处理影像数据
        private void HandleRaster_Click_1(object sender, RoutedEventArgs e)
        {
            // The FileName filter drops group nodes that became leaves because their folder held
            // nothing to list, since those nodes have an empty FileName.
            var Tfiles = CheckedNodeList.Where(a => a.FileName != "").ToList();
            if (Tfiles.Count() == 0)
            {
                MessageBox.Show("没有勾选的影像，请重新选择影像", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // File names are appended directly to this path with no separator added, here and in
            // every path built below.
            string outFolder = DbPath.Config.ProjectPath;

            // Country nodes go through the map-sheet conversion; these are the top-level TIFs and
            // the TIFs under DOM or DRG. SamplePlot nodes are handled in the DEM region.
            List<string> Rasters = Tfiles.Where(a => a.FileName != "" && a.thisNodeType == NodeType.Country).Select(a => a.FileName).ToList();
            Dictionary<string, float> centerLongitudes = new Dictionary<string, float>();
            #region 图幅转换
            foreach (string raster in Rasters)           //这里要保证每次转换都是新建项目
            {
                string path = raster;
                CoorSystemsEX1 coor = TransHelper.GetRasterCoor(path);
                // The target system copies the datum, system and Y offset from the source. The
                // center longitude is truncated to an int, so 117.5 becomes 117.
                CoorSystemsEX coorTran = new CoorSystemsEX();
                coorTran.Datum = coor.Datum;
                coorTran.nCoorSys = coor.nCoorSys;
                coorTran.nCenterLongitude = (int)coor.fCenterLongitude;
                coorTran.fYOffSet = (float)coor.fYOffSet;
                TransHelper.CurRaster(path, coor, coorTran, 220,220, outFolder);
                // Keyed by source path. Only one entry's value is read later, as centralMeridian.
                centerLongitudes.Add(raster, coor.fCenterLongitude);
            }
            #endregion

            // Includes both the dem folder nodes, whose FileName is a folder, and the TIFs under
            // the DEM folder.
            List<NavigationTreeViewNodeItem> DEM_Raster = Tfiles.Where(a => a.FileName != "" && a.thisNodeType == NodeType.SamplePlot).ToList();

            #region DEM处理
            WorkbenchSingleton.SafeThreadCall(new Action(() =>
            {
                foreach (var raster in DEM_Raster)
                {
                    //将DEM_Raster转换为tiff格式的影像
                    string TransTiff = outFolder + raster.Name + ".tiff";
                    // Each output is named outFolder plus the node Name plus '.tiff', for example
                    // 'D_H50E001.tiff' for a dem folder node.
                    int ret = TransHelper.gdal_translate(raster.FileName, TransTiff);
                }
            }));


            #endregion
            DirectoryInfo folder = new DirectoryInfo(outFolder);
            // The folder listing is taken once, after conversion, and both loops below reuse it;
            // files renamed later are not listed again.
            FileSystemInfo[] fileInfos2 = folder.GetFileSystemInfos();
            // The match is exact and case-sensitive on '.trm'.
            var rasterName = fileInfos2.Where(bb => bb.Extension == ".trm").Select(aa => aa.Name).ToList();

            #region

            var treeNode = Tfiles.Where(aa => aa.thisNodeType == NodeType.Country).ToList();   //找出所有勾选的图幅

            foreach (var item in rasterName)          //以生成的图幅配置文件去处理 
            {
                string path = item;
                string fileExt = path.Substring(0, path.LastIndexOf("."));
                // A .trm file matches a checked Country node by its stem: 'h50e001.trm' gives
                // 'h50e001', which is compared as 'H50E001.TIF'. Files with no matching node are
                // ignored.
                var theNode = treeNode.FirstOrDefault(aa => aa.Name == fileExt.ToUpper() + ".TIF");

                if (theNode != null)
                {

                    #region 处理
                    double top45PointLeft = 0; //四角坐标
                    double top45PointRight = 0;
                    double bottom176PointLeft = 0;
                    double bottom176PointRight = 0;
                    string mapSheetNumberName = outFolder + item;
                    // The four values read from the .trm file become the node's latitude and
                    // longitude bounds. Nodes without a matching .trm keep whatever bounds they
                    // already held.
                    TransHelper.GetJxtFileRect2(mapSheetNumberName, out top45PointLeft, out top45PointRight,
                        out bottom176PointLeft, out bottom176PointRight);

                    theNode.RasterBaseInfo.LeftLatitude = top45PointLeft;   
                    theNode.RasterBaseInfo.RightLatitude = top45PointRight;
                    theNode.RasterBaseInfo.LeftLongtitude = bottom176PointLeft;
                    theNode.RasterBaseInfo.RightLongtitude = bottom176PointRight; 
                    #endregion

                }
            }
            #endregion


            List<string> ListInfoRawName = new List<string>();
            foreach (var item in fileInfos2)
            {
                if (item.Name.IndexOf(".") < 0)
                    continue;
                // Here the stem ends at the first dot, unlike the last dot used above, so
                // 'h50e001.tif.aux' also matches H50E001.TIF.
                string fileExt = item.Name.Substring(0, item.Name.IndexOf("."));
                var theNode = treeNode.FirstOrDefault(aa => aa.Name == fileExt.ToUpper() + ".TIF");
                if (theNode != null)
                {
                    Computer myComputer = new Computer();
                    // The file stays in outFolder; a prefixed file from an earlier run is replaced.
                    myComputer.FileSystem.MoveFile(item.FullName, outFolder + theNode.Type + "_" + item.Name, true);

                    // Each prefixed stem is recorded once, even when several files share it: Type
                    // 'O' with 'h50e001.trm' gives 'O_h50e001'. Type is assigned only in
                    // GetTifCollection, so top-level TIF nodes use whatever Type they hold by
                    // default.
                    string reName = theNode.Type + "_" + item.Name.Substring(0, item.Name.IndexOf("."));
                    if (!ListInfoRawName.Contains(reName))
                        ListInfoRawName.Add(reName);
                }

            }
            // treeNode holds every Country node that Rasters came from, so it is non-empty here
            // and the Min and Max calls below have values to work on.
            if (Rasters.Count > 0)     //如果至少有一幅地图
            {
                string tempRmp = DbPath.Config.DBRootPath + "\\Template\\qq.rmp";
                string outpjRmp = DbPath.Config.ProjectPath + DbPath.Config.ProjectName + ".rmp";
                // The template is copied only when no project .rmp exists yet; an existing file is
                // updated in place.
                if (!File.Exists(outpjRmp))
                {
                    File.Copy(tempRmp, outpjRmp);
                }
                double[] Pj = new double[4];

                // The extent combines all checked map sheets: the smallest LeftLatitude, largest
                // RightLatitude, largest LeftLongtitude and smallest RightLongtitude. Sheets
                // without a .trm file also contribute the bounds they already held.
                Pj[0] = treeNode.Select(aa => aa.RasterBaseInfo.LeftLatitude).Min();         //这里的几个数值应该从多个地图选出，从这些地图结选择 去找
                Pj[1] = treeNode.Select(aa => aa.RasterBaseInfo.RightLatitude).Max();
                Pj[2] = treeNode.Select(aa => aa.RasterBaseInfo.LeftLongtitude).Max();
                Pj[3] = treeNode.Select(aa => aa.RasterBaseInfo.RightLongtitude).Min();
                float centralMeridian = 0f;
                // Takes one center longitude from centerLongitudes as centralMeridian. Rasters.Count > 0
                // ensures there is an entry.
                foreach (KeyValuePair<string, float> item in centerLongitudes)
                {
                    centralMeridian = item.Value;
                    break;
                }

                // A failed update stops here, before the prompt to open the output folder.
                if (!XmlHelp.Update(outpjRmp, Pj, ListInfoRawName, centralMeridian))
                {
                    MessageBox.Show("地图配置文件出错，请检查数据是否问题。");

                    return;
                }
            }
            if (MessageBox.Show("数据处理已完毕，是否要查看处理后的结果，点击【是】查看处理之后的相应文件，点击【否】放弃查看，请选择！", "提示",
                MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
            {
                System.Diagnostics.Process.Start("Explorer.exe", DbPath.Config.ProjectPath);
            }
        }
    }
}
