/*
 * Lists each subfolder of 数据目录\新建数据 under the application base directory as a project, using the
 * folder name as the project name. The list is shown in the IssueSamplePlotView, docked
 * horizontally on the owning workbench.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.Core;
using EngineBase.GUI;
using RasterTransAddin.View;
using RasterTransAddin.Model;
using System.IO;

namespace RasterTransAddin
{
    public class RasterOPTab_NewDataList : AbstractCommand
    {
        public override void Run()
        {
            // Owner is cast to FluentWorkbench before use.
            FluentWorkbench workbench = (FluentWorkbench)Owner;

            IssueSamplePlotView dovView = IssueSamplePlotView.GetInstance;

            string realyPath = AppDomain.CurrentDomain.BaseDirectory + "" + "数据目录\\新建数据\\";
            FileSystemInfo fsinfo = new DirectoryInfo(realyPath);
            DirectoryInfo directoryInfo = fsinfo as DirectoryInfo;

            // EnumerateDirectories yields only direct subfolders, not files or nested folders; a
            // missing folder throws DirectoryNotFoundException.
            IEnumerable<DirectoryInfo> projDirs = directoryInfo.EnumerateDirectories();
            List<ProjectCatalog> lPcat = new List<ProjectCatalog>();
            foreach (DirectoryInfo curdir in projDirs)
            {
                ProjectCatalog projectCatalog = new ProjectCatalog();
                projectCatalog.ProjectName = curdir.Name;//目录名字（其实都是项目名称）
                projectCatalog.ProjectPath = curdir.FullName;//完整目录路径
                lPcat.Add(projectCatalog);
            }

            // Items are refreshed before the view is shown; an empty folder gives an empty list.
            dovView.RefreshItems(lPcat);
            workbench.ShowView(dovView, System.Windows.Controls.Orientation.Horizontal);
        }

    }
}
