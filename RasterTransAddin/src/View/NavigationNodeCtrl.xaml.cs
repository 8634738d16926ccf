/*
 * A WPF tree control that lists raster sheets found under the configured raster data folder and
 * converts the sheets the user has checked. The constructor builds a hidden toolbar and calls
 * ReLoadNodes. ReLoadNodes uses LoadNodes and the recursive GetTifCollection to build the node
 * tree, then binds it as DataContext and wraps it in a search command. The tree handlers record
 * the current node, and CheckedNodeList collects the checked leaves. HandleRaster_Click_1 crops
 * the checked sheets into the project folder, converts the checked DEM items, reads extents from
 * .trm outputs, renames outputs with a type prefix and creates the project .rmp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;
using System.Windows;
using EngineBase;
using EngineBase.GUI;
using System.IO;
using EngineBase.Services;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;
using SourceDataStruct;
using DbPath = EngineBase.Services.DbPath;

namespace RasterTransAddin.View
{
    /// <summary>
    /// Navigation of country or region of Raster
    /// </summary>
    public partial class NavigationNodeCtrl : UserControl
    {
        #region FirstRegion
        /// <summary>
        /// Element under the pointer at the last mouse-down in the tree, used as the context menu's
        /// placement target.
        /// </summary>
        UIElement element;
        /// <summary>
        /// Rebuilt by every ReLoadNodes call, so a caller that read SearchCommand earlier keeps a
        /// command over the old collection.
        /// </summary>
        ICommand _searchCommand;

        /// <summary>
        /// The node recorded by the selection, mouse-up and double-click handlers. Those handlers
        /// assign it through an as-cast, so it can become null. Before any of them run, it is a new
        /// empty item.
        /// </summary>
        public NavigationTreeViewNodeItem _currentLocateNodeItem
        {
            get
            {
                return _locateNodeItem;
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand;
            }
        }

        /// <summary>
        /// Navigation Collections
        /// </summary>
        public NavigationTreeViewNodeItemCollections NodesList = new NavigationTreeViewNodeItemCollections();
        /// <summary>
        /// Backing field for _currentLocateNodeItem. It starts as a new empty item, so reading it
        /// before any tree event does not give null.
        /// </summary>
        private NavigationTreeViewNodeItem _locateNodeItem = new NavigationTreeViewNodeItem();
        /// <summary>
        /// One list reused by every CheckedNodeList read. Each read clears and refills it, so a
        /// list returned earlier changes under its holder.
        /// </summary>
        private List<NavigationTreeViewNodeItem> _selectCheckedNodLis = new List<NavigationTreeViewNodeItem>();
        private List<NavigationTreeViewNodeItem> _allTifNodeList = new List<NavigationTreeViewNodeItem>();
        #endregion

        /// <summary>
        /// InitializeComponent runs first so that the named tree and the bindings exist before
        /// ReLoadNodes assigns the DataContext.
        /// </summary>
        public NavigationNodeCtrl()
        {
            InitializeComponent();

            //find the toolbar to fluent style
            ToolBar tltop = ToolBarService.CreateToolBar(this, this, "/NavigationForBrowserRasterCatalog/ToolBar");
            // The toolbar is only built so that each IStatusUpdate item gets the Fluent theme
            // style applied; it is never shown.
            tltop.Visibility = Visibility.Collapsed;
            foreach (object obj in tltop.Items)
            {
                if (obj is IStatusUpdate)
                {
                    IStatusUpdate op = obj as IStatusUpdate;
                    op.UpdateSyle("./Fluent;component/Themes/Generic.xaml");
                }
            }
            ReLoadNodes();
        }

        /// <summary>
        /// Load Nodes of project
        /// </summary>
        public void ReLoadNodes()
        {
            // An empty or null configured path makes LoadNodes return null, which leaves
            // NodesList, the DataContext and the search command's collection all null.
            NavigationTreeViewNodeItemCollections nodeCollection = LoadNodes(DbPath.Config.RasterDataPath, "");
            if (nodeCollection != null)
                NodesList = nodeCollection;
            else
                NodesList = null;

            this.DataContext = NodesList;
            _searchCommand = new SearchTreeViewCommand(NodesList);
        }

        /// <summary>
        /// Recursive Load TreeNodes
        /// </summary>
        /// <param name="path"></param>
        /// <param name="FatetherIten"></param>
        /// <returns></returns>
        private NavigationTreeViewNodeItemCollections LoadNodes(string path, string FatetherIten)
        {
            NavigationTreeViewNodeItemCollections nodeItem = new NavigationTreeViewNodeItemCollections();

            // Empty or null path yields null rather than an empty collection, and ReLoadNodes
            // passes that null through.
            if (path == "" || path == null)
                return null;

            FileSystemInfo fsi = new DirectoryInfo(path);
            DirectoryInfo dir = fsi as DirectoryInfo;

            if (dir == null) return null;

            // Entries are read one level deep here. A folder that does not exist makes
            // GetFileSystemInfos throw DirectoryNotFoundException.
            FileSystemInfo[] files = dir.GetFileSystemInfos();
            for (int i = 0; i < files.Length; i++)
            {
                NavigationTreeViewNodeItem item = new NavigationTreeViewNodeItem();
                item.GroupName = "栅格数据目录";
                FileInfo Info = files[i] as FileInfo;
                if (Info != null)
                {
                    #region 如果是TIF文件创建节点，不是文件夹则跳过当前步骤
                    //如果是TIF文件创建节点，不是文件夹则跳过当前步骤
                    if (Info.Extension.ToUpper() == ".TIF")
                    {
                        item.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country"); ;
                        // The extension is .TIF, so a dot exists. "h49.tif" gives map sheet code
                        // "H49".
                        item.RasterBaseInfo.MapSheetCode = Info.Name.ToUpper().Substring(0, Info.Name.LastIndexOf('.'));
                        item.Name = Info.Name.ToUpper();
                        item.DisplayName = Info.Name.ToUpper();
                        item.FileName = Info.FullName;
                        item.Tag = Info.Name.ToUpper();
                        item.IsChecked = true;
                        item.thisNodeType = NodeType.Country;
                        nodeItem.Add(item);
                    }
                    #endregion
                }
                else
                {
                    // Only folders named DEM, DOM or DRG (any case) at the top level (FatetherIten
                    // empty) become City nodes. Other folders are skipped without being searched.
                    if ((files[i].Name.ToUpper() == "DEM" || files[i].Name.ToUpper() == "DOM" || files[i].Name.ToUpper() == "DRG") && FatetherIten == "")
                    {
                        NavigationTreeViewNodeItemCollections childrenNodeItem = new NavigationTreeViewNodeItemCollections();
                        item.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country"); ;
                        item.Tag = files[i].Name.ToUpper();
                        item.Name = files[i].Name.ToUpper();
                        // FileName stays empty so that HandleRaster_Click_1 filters this category
                        // node out of the checked list.
                        item.FileName = "";
                        item.DisplayName = files[i].Name.ToUpper();
                        item.thisNodeType = NodeType.City;
                        item.IsExpand = true;
                        // The upper-cased folder name is passed as the category, which
                        // GetTifCollection turns into each sheet's one-letter Type.
                        GetTifCollection(files[i].FullName, ref childrenNodeItem, files[i].Name.ToUpper());
                        item.Children = childrenNodeItem;
                        nodeItem.Add(item);
                    }
                }
            }
            return nodeItem;
        }

        /// <summary>
        /// Select Nodes
        /// </summary>
        /// <param name="path"></param>
        /// <param name="TreeCollection"></param>
        private void GetTifCollection(string path, ref NavigationTreeViewNodeItemCollections TreeCollection, string type)
        {
            // Walks the whole subtree depth-first and appends every result to the single
            // TreeCollection, so the category node's children form one flat list. A folder's
            // subfolders are added before its own TIF files.
            DirectoryInfo rasterdirectory = new DirectoryInfo(path);
            DirectoryInfo[] rasterTypes = rasterdirectory.GetDirectories(); ;
            foreach (DirectoryInfo dir in rasterTypes)
            {
                #region  如果是dem文件夹创建节点
                // Each subfolder named "dem" becomes a SamplePlot node named after its parent
                // folder. For "...\DEM\H49\dem" the split gives ["...","DEM","H49","dem"], and
                // fnew is "H49", so the node is "D_H49". The split on backslash expects Windows
                // path separators.
                if (dir.Name.ToLower() == "dem")
                {
                    NavigationTreeViewNodeItem item = new NavigationTreeViewNodeItem();
                    string[] newPath = dir.FullName.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                    string fnew = newPath[newPath.Length - 2];
                    item.Name = "D_" + fnew.ToUpper();
                    item.DisplayName = "D_" + fnew.ToUpper();
                    item.FileName = dir.FullName;
                    item.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Plot");
                    item.Tag = "D_" + fnew.ToUpper();
                    item.IsChecked = true;
                    item.thisNodeType = NodeType.SamplePlot;
                    TreeCollection.Add(item);
                }
                #endregion

                // Recursion also descends into "dem" folders themselves, so TIF files inside them
                // are listed as well.
                GetTifCollection(dir.FullName, ref TreeCollection, type);

            }

            #region 如果是TIF文件创建TNodeCollection 不是文件夹则跳过当前步骤
            //如果是TIF文件创建节点
            FileInfo[] files = rasterdirectory.GetFiles();
            foreach (FileInfo file in files)
            {
                if (file.Extension.ToUpper() == ".TIF")
                {
                    NavigationTreeViewNodeItem item = new NavigationTreeViewNodeItem();
                    item.RasterBaseInfo.MapSheetCode = file.Name.ToUpper().Substring(0, file.Name.LastIndexOf('.'));
                    item.Name = file.Name.ToUpper();
                    item.DisplayName = file.Name.ToUpper();
                    item.FileName = file.FullName;
                    item.Icon = FluentResourceService.GetBitmapSource("Navigation_Icon_Country");
                    item.Tag = file.Name.ToUpper();
                    item.IsChecked = true;
                    item.thisNodeType = NodeType.Country;
                    // The category maps to a type letter: DRG gives "R", DOM gives "O", and DEM
                    // gives "D". Only DEM sheets also become SamplePlot, which sends them to the
                    // gdal conversion instead of cropping.
                    item.Type = type;
                    if (type == "DRG")
                        item.Type = "R";
                    else if (type == "DOM")
                        item.Type = "O";
                    else if (type == "DEM")
                    {
                        item.Type = "D";
                        item.thisNodeType = NodeType.SamplePlot;
                    }

                    //根据所选择的文件夹去分类
                    TreeCollection.Add(item);
                }
            }
            #endregion
        }

        /// <summary>
        /// Convert String to NavigationTreeViewNodeItem
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private NavigationTreeViewNodeItem StringConvertToNodeItem(string str, string fatherNode)
        {
            NavigationTreeViewNodeItem nodeitem = new NavigationTreeViewNodeItem()
            {
                IsExpand = false,
                IsSelected = false,
                DisplayName = str,
                Name = str
            };

            // A node with no father names its own group; otherwise it joins the father's group.
            if (fatherNode == "")
                nodeitem.GroupName = str;
            else
                nodeitem.GroupName = fatherNode;
            return nodeitem;
        }

        private void trvNodes_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
        }

        private void trvNodes_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
            // Only nodes with children react. Their expansion and checked flag are flipped, but
            // GetCheckedNodes reads IsChecked on leaves only.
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
            // The hit-test result is stored before the button check, so element is updated for
            // left clicks too.
            element = trvNodes.InputHitTest(e.GetPosition(trvNodes)) as UIElement;
            if (e.RightButton == MouseButtonState.Pressed)
            {
                MenuService.ShowContextMenu(element, this.trvNodes, "/NavigationForBrowserRegion/ContexMenu");
            }
        }

        private void trvNodes_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _locateNodeItem = trvNodes.SelectedItem as NavigationTreeViewNodeItem;
        }

        /// <summary>
        /// 获取影像列表
        /// </summary>
        public List<NavigationTreeViewNodeItem> CheckedNodeList
        {
            get
            {
                // A null NodesList (no raster path configured) gives an empty list.
                _selectCheckedNodLis.Clear();
                if (NodesList != null)
                foreach (NavigationTreeViewNodeItem nodeItem in NodesList)
                    _selectCheckedNodLis.AddRange(GetCheckedNodes(nodeItem));
                return _selectCheckedNodLis;
            }
        }
        /// <summary>
        /// A node with children contributes only its checked descendants. A childless node
        /// contributes itself when IsChecked is exactly true, so a null check state counts as
        /// unchecked. A top-level TIF node is a leaf and is returned directly.
        /// </summary>
        private List<NavigationTreeViewNodeItem> GetCheckedNodes(NavigationTreeViewNodeItem nodeItem)
        {
            List<NavigationTreeViewNodeItem> checkedNodes = new List<NavigationTreeViewNodeItem>();
            if (nodeItem.Children.Count == 0)
            {
                if (nodeItem.IsChecked == true) checkedNodes.Add(nodeItem);
            }
            else
            {
                foreach (NavigationTreeViewNodeItem child in nodeItem.Children) checkedNodes.AddRange(GetCheckedNodes(child));
            }
            return checkedNodes;
        }

        #region 快捷键

        private void HandleRaster_Click_1(object sender, RoutedEventArgs e)
        {
            //选择所有勾选的影像
            List<NavigationTreeViewNodeItem> _CheckedDataList = CheckedNodeList.Where(a => a.FileName != "").ToList();
            // The FileName filter drops category nodes. If nothing with a file is checked, the
            // user is told and nothing is written.
            if (_CheckedDataList.Count() == 0)
            {
                MessageBox.Show("没有勾选的影像，请重新选择影像", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //创建线程执行影像转换
            string outFolder = DbPath.Config.ProjectPath;

            //裁剪
            List<String> _fileNames = _CheckedDataList.Where(a => a.FileName != "" && a.thisNodeType == NodeType.Country).Select(a => a.FileName).ToList();
            foreach (string fn in _fileNames)
            {
                string _fn = fn;
                CoorSystemsEX1 cte = TransHelper.GetRasterCoor(_fn);
                // The target coordinate system copies the source's datum and system but truncates
                // the centre longitude to an int.
                CoorSystemsEX _cte = new CoorSystemsEX()
                {
                    Datum = cte.Datum,
                    nCoorSys = cte.nCoorSys,
                    nCenterLongitude = (int)cte.fCenterLongitude,
                    fYOffSet = (float)cte.fYOffSet
                };
                // Output goes to the project folder. The .trm files read later are looked up
                // there.
                bool bOut = TransHelper.CurRaster(_fn, cte, _cte, 220, 220, outFolder);
            }

            List<NavigationTreeViewNodeItem> DEMPath = _CheckedDataList.Where(a => a.FileName != "" && a.thisNodeType == NodeType.SamplePlot).ToList();
            //根据tif文件转换为tiff
            WorkbenchSingleton.SafeThreadCall(new Action(() =>
            {
                foreach (NavigationTreeViewNodeItem demItem in DEMPath)
                {
                    // The path is built by concatenation, so ProjectPath must end with a
                    // separator. The node name keeps its extension: "H49.TIF" becomes
                    // "H49.TIF.tiff".
                    string tiffFileName = outFolder + demItem.Name + ".tiff";
                    int result = TransHelper.gdal_translate(demItem.FileName, tiffFileName);
                }
            }));

            //计算坐标
            DirectoryInfo _diold = new DirectoryInfo(outFolder);
            DirectoryInfo _dinew = _diold as DirectoryInfo;
            // One snapshot of the project folder is taken here. Both the extent loop and the
            // rename loop below use it.
            FileSystemInfo[] fsiList = _dinew.GetFileSystemInfos();
            // The extension match is case-sensitive, so ".TRM" files are not read.
            List<String> extFileName = (fsiList.Where(bb => bb.Extension == ".trm").Select(aa => aa.Name)).ToList();

            //所有文件列表
            List<NavigationTreeViewNodeItem> _DemList = _CheckedDataList.Where(aa => aa.thisNodeType == NodeType.Country).ToList();
            foreach (string fn in extFileName)
            {
                string _fn = fn;
                // The stem runs up to the last dot, so "h49.trm" matches the node "H49.TIF".
                string fileExt = _fn.Substring(0, _fn.LastIndexOf("."));
                NavigationTreeViewNodeItem _NodeItem = _DemList.FirstOrDefault(aa => aa.Name == fileExt.ToUpper() + ".TIF");
                if (_NodeItem != null)
                {
                    double dleftLat = 0;
                    double drightLat = 0;
                    double dleftLon = 0;
                    double drightlon = 0;
                    string filePathName = outFolder + _fn;
                    // The extent read from the .trm file is stored on the matching node. Nodes
                    // without a .trm keep whatever values they already held, which feeds into the
                    // combined extent below.
                    TransHelper.GetJxtFileRect2(filePathName, out dleftLat, out drightLat, out dleftLon, out drightlon);
                    _NodeItem.RasterBaseInfo.LeftLatitude = dleftLat;
                    _NodeItem.RasterBaseInfo.RightLatitude = drightLat;
                    _NodeItem.RasterBaseInfo.LeftLongtitude = dleftLon;
                    _NodeItem.RasterBaseInfo.RightLongtitude = drightlon;
                }
            }

            //改名，将dom、drg具体名字改为 标有类型的名字
            List<String> renamefilelist = new List<string>();
            Computer computer = new Computer();

            foreach (var fn in fsiList)
            {
                // Unlike the .trm loop, the stem here runs up to the first dot. "h49.tif.aux"
                // still has the stem "h49", while files without a dot are skipped.
                int dotIndex = fn.Name.IndexOf(".");
                if (dotIndex < 0)
                    continue;
                string _fn = fn.Name.Substring(0, dotIndex);

                NavigationTreeViewNodeItem _NodeItem = _DemList.FirstOrDefault(aa => aa.Name == (_fn).ToUpper() + ".TIF");
                if (_NodeItem != null)
                {
                    // The file stays in the same folder. A DRG sheet output "h49.trm" becomes
                    // "R_h49.trm", replacing one from an earlier run. Renamed files no longer
                    // match on a later run, because their stem carries the prefix.
                    computer.FileSystem.MoveFile(fn.FullName, outFolder + _NodeItem.Type + "_" + fn.Name, true);

                    // Collects each distinct prefixed stem. Several outputs of one sheet
                    // ("R_h49.trm", "R_h49.tfw") add "R_h49" once.
                    string newFileName = _NodeItem.Type + "_" + fn.Name.Substring(0, fn.Name.IndexOf("."));
                    if (!renamefilelist.Contains(newFileName))
                        renamefilelist.Add(newFileName);
                }
            }


            //生成rmp文件
            string startFileName = DbPath.Config.DBRootPath + "\\Template\\qq.rmp";
            // The project .rmp is named from ProjectPath and ProjectName joined directly, so
            // ProjectPath must end with a separator here too.
            string newFileName_ = DbPath.Config.ProjectPath + DbPath.Config.ProjectName + ".rmp";
            // An existing project .rmp, with the extent written into it, is kept.
            if (!System.IO.File.Exists(newFileName_))
                System.IO.File.Copy(startFileName, newFileName_);

            //定义rmp文件的坐标

            double[] arrayCoor = new double[4];
            // The extent combines all cropped sheets: min left latitude, max right latitude, max
            // left longitude and min right longitude. Sheets with left latitudes 30 and 31 give
            // 30. The extent is computed only when a Country node is checked, because Min/Max throw
            // InvalidOperationException on an empty sequence.
            if (_DemList.Count > 0)
            {
                // When no Country node is checked, all four entries stay 0.
                arrayCoor[0] = _DemList.Select(aa => aa.RasterBaseInfo.LeftLatitude).Min();
                arrayCoor[1] = _DemList.Select(aa => aa.RasterBaseInfo.RightLatitude).Max();
                arrayCoor[2] = _DemList.Select(aa => aa.RasterBaseInfo.LeftLongtitude).Max();
                arrayCoor[3] = _DemList.Select(aa => aa.RasterBaseInfo.RightLongtitude).Min();
            }


            //处理完毕后 查看文件
            MessageBoxResult rs = MessageBox.Show("数据处理已完毕，是否要查看处理后的结果，点击【是】查看处理之后的相应文件，点击【否】放弃查看，请选择！", "提示", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
            if (rs == MessageBoxResult.Yes)
            {
                // Explorer is started on the project folder, where the cropped, converted and
                // renamed outputs are.
                System.Diagnostics.Process.Start("Explorer.exe", DbPath.Config.ProjectPath);
            }
        }
        #endregion

    }
}
