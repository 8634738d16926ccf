/*
 * When the configured Mark is 1, takes the Country nodes checked in the catalog navigation tree
 * and makes sure the project folder has a .rmp copied from the template. It then computes a
 * bounding box and a list of map sheet codes from the checked rasters. With any other Mark, Run
 * does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.Core;
using EngineBase;
using RasterTransAddin.MobileTerminal;
using System.Windows;
using EngineEntity;
using EngineBase.GUI;
using EngineEntity.Model;

using System.Data;
using System.Windows.Controls;
using RasterTransAddin.Model;
using System.IO;


using EngineBase.Util;
namespace RasterTransAddin
{
    public class RasterDataToCurrentDbCommand : AbstractCommand
    {
        public override void Run()
        {
            if (EngineBase.Services.DbPath.Config.Mark == 1)
            {
                // Only checked Country nodes are kept; if none are checked, the command does
                // nothing.
                List<RasterTransAddin.View.NavigationTreeViewNodeItem> checkedNodeList = ((RasterTransAddin.View.NavigationNodeCtrl)((Xceed.Wpf.AvalonDock.Layout.LayoutContent)RasterTransAddin.View.CatalogAnchorView.GetInstance).Content).CheckedNodeList.Where((RasterTransAddin.View.NavigationTreeViewNodeItem aa) => { return aa.thisNodeType == RasterTransAddin.View.NodeType.Country; }).ToList();

                if (checkedNodeList.Count == 0)
                {
                    return;
                }

                // The template lies under DBRootPath\Template, and the copy is named after the
                // project, so project P1 gets ProjectPath\P1.rmp.
                string sourFileName = EngineBase.Services.DbPath.Config.DBRootPath + @"\Template\qq.rmp";
                string destFileName = EngineBase.Services.DbPath.Config.ProjectPath + @"\" + EngineBase.Services.DbPath.Config.ProjectName + ".rmp";
                // An existing project .rmp, with the extent written into it, is kept.
                if (!File.Exists(destFileName))
                    File.Copy(sourFileName, destFileName);

                // The box holds, in order, the minimum LeftLatitude, maximum RightLatitude,
                // maximum LeftLongtitude and minimum RightLongtitude. With two nodes whose
                // LeftLatitude values are 30 and 31, the first entry is 30. The list is non-empty
                // here, so Min and Max cannot throw.
                double[] lRBox = new double[4] { checkedNodeList.Select(aa => { return aa.RasterBaseInfo.LeftLatitude; }).Min() 
                                                   , checkedNodeList.Select(aa => { return aa.RasterBaseInfo.RightLatitude; }).Max() 
                                                   , checkedNodeList.Select(aa => { return aa.RasterBaseInfo.LeftLongtitude; }).Max() 
                                                   , checkedNodeList.Select(aa => { return aa.RasterBaseInfo.RightLongtitude; }).Min() };
                // One map sheet code per checked node, in CheckedNodeList order, with duplicates
                // kept.
                List<string> mapSheetCodeList = checkedNodeList.Select(aa => { return aa.RasterBaseInfo.MapSheetCode; }).ToList();
            }

        }

    }
}
