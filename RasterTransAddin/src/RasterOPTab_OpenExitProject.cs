using System.Collections.Generic;
using System.Linq;
using ICSharpCode.Core;
using EngineBase;
using RasterTransAddin.MobileTerminal;
using System.Windows;
using EngineEntity;
using EngineBase.GUI;
using EngineEntity.Model;
using RasterTransAddin.View;
using System.Data;
using System.Windows.Controls;
using RasterTransAddin.Model;
using System.IO;

namespace RasterTransAddin
{
    public class RasterOPTab_OpenExitProject : AbstractCommand
    {
        /// <summary>
        /// Builds one catalog entry per subfolder of BaseProjectPath\新建数据 and reads the project
        /// name from that folder's BaseInfo.db.
        /// </summary>
        public override void Run()
        {
            List<ProjectCatalog> lPcat = new List<ProjectCatalog>();

            FileSystemInfo fsinfo = new DirectoryInfo(EngineBase.Services.DbPath.Config.BaseProjectPath + "\\新建数据\\");
            DirectoryInfo directoryInfo = fsinfo as DirectoryInfo;

            // GetFileSystemInfos throws DirectoryNotFoundException if that folder does not exist.
            FileSystemInfo[] fileSystemInfo = directoryInfo.GetFileSystemInfos();
            foreach (FileSystemInfo curFileSystem in fileSystemInfo)
            {
                FileInfo curFile = curFileSystem as FileInfo;
                // Plain files are skipped; only directories count as projects.
                if (curFile != null)
                    continue;
                else
                {
                    ProjectCatalog projectCatalog = new ProjectCatalog();
                    projectCatalog.ProjectPath = curFileSystem.FullName;//完整目录路径

                    string projectPath = curFileSystem.FullName + "\\" + "BaseInfo.db";

                    EngineEntity.Database database = EngineBase.Services.SamplePlotsHandle.CreateDbIfGetNull(projectPath);
                    // A folder without BaseInfo.db gives no database and is skipped.
                    if (database == null)
                        continue;
                    // Reads the first DefTabTELSAVEL row; an empty table gives null and the folder
                    // is skipped.
                    BaseInfoModel baseInfoModel = database.Query<BaseInfoModel>(Sql.Builder.Select("*").From("DefTabTELSAVEL")).FirstOrDefault();
                    if (baseInfoModel == null)
                        continue;
                    projectCatalog.ProjectName = baseInfoModel.ProjectName;
                    lPcat.Add(projectCatalog);
                }
            }
            ShowProjects(lPcat);
        }

        /// <summary>
        /// Opens the list view (WPF) on the projects read; apart from Run, so that Run compiles where
        /// WPF can't be loaded.
        /// </summary>
        static void ShowProjects(List<ProjectCatalog> lPcat)
        {
            IWorkbench workbench = EngineBase.GUI.FluentWorkbench.Instance;
            IssueSamplePlotView dovView = IssueSamplePlotView.GetInstance;
            workbench.ShowView(dovView, Orientation.Horizontal);
            dovView.RefreshItems(lPcat);

        }

    }
}
