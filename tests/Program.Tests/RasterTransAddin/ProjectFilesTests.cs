using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using EngineBase;
using EngineBase.Services;
using EngineBase.Services.DbPath;
using EngineEntity.Model;
using ICSharpCode.Core;
using Program.Tests.StartupApp;
using RasterTransAddin;
using Xunit;

namespace Program.Tests.RasterTransAddin
{
    public class ProjectFilesTests
    {
        static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs a job in an application domain based at the test output, which holds DBFile as the
        /// program's folder does, with the core's settings and database services. The code joins its
        /// base folder and "DBFile" or "数据目录" as a Windows base ends with a separator; Mono's test
        /// domain's base ends without one, a new domain's keeps it.
        /// </summary>
        internal static void InOutputFolder(CrossAppDomainDelegate job)
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            AppDomain domain = AppDomain.CreateDomain("program folder", null, setup);
            try
            {
                domain.SetData("job", job);
                domain.DoCallBack(() =>
                {
                    SD.InitializeForUnitTests();
                    IServiceContainer container = (IServiceContainer)ServiceSingleton.ServiceProvider;
                    container.AddService(typeof(IConfigService), new FolderConfig(AppDomain.CurrentDomain.BaseDirectory).GetTransparentProxy());
                    container.AddService(typeof(IDatabaseServiceContainer), new DatabasePetaPocoService());
                    try
                    {
                        ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("job"))();
                    }
                    catch (Exception e)
                    {
                        // xunit's exceptions don't cross domains
                        AppDomain.CurrentDomain.SetData("failure", e.ToString());
                    }
                });
                Assert.True(domain.GetData("failure") == null, (string)domain.GetData("failure"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// The program folder holds the folders of the three project lists under 数据目录.
        /// </summary>
        [Fact]
        public void ProgramFolderHoldsTheProjectListFolders()
        {
            foreach (string list in new[] { "新建数据", "已转换数据", "已调查数据" })
                Assert.True(Directory.Exists(Path.Combine(ProgramFolderTests.ProgramFolder(), "数据目录", list)), list);
        }

        /// <summary>
        /// 打开已有项目 reads the name of each project new-project makes (数据目录\新建数据\&lt;sheet&gt;
        /// with the template's BaseInfo.db and the project's row), then opens its list view: WPF, whose
        /// assembly is the first thing missing here. A folder without a project row or without
        /// BaseInfo.db is left out.
        /// </summary>
        [Fact]
        public void OpenExistingProjectReadsTheProjectsUnderNewData()
        {
            InOutputFolder(() =>
            {
                string project = Path.Combine(Config.BaseProjectPath, "新建数据", Guid.NewGuid().ToString("N"));
                string noRow = Path.Combine(Config.BaseProjectPath, "新建数据", Guid.NewGuid().ToString("N"));
                string noDb = Path.Combine(Config.BaseProjectPath, "新建数据", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(project);
                Directory.CreateDirectory(noRow);
                Directory.CreateDirectory(noDb);
                try
                {
                    File.Copy(Path.Combine(Config.DBRootPath, "Template", "BaseInfo.db"), Path.Combine(project, "BaseInfo.db"));
                    File.Copy(Path.Combine(Config.DBRootPath, "Template", "BaseInfo.db"), Path.Combine(noRow, "BaseInfo.db"));
                    SamplePlotsHandle.CreateDbIfGetNull(Path.Combine(project, "BaseInfo.db")).Insert(new BaseInfoModel { ProjectName = "滑坡调查", MapSheetName = "H49" });

                    Exception e = Record.Exception(() => new RasterOPTab_OpenExitProject().Run());
                    Assert.Contains("PresentationFramework", e.Message);
                }
                finally
                {
                    Directory.Delete(project, true);
                    Directory.Delete(noRow, true);
                    Directory.Delete(noDb, true);
                }
            });
        }

        /// <summary>
        /// A .trm whose header ends before the extent is not read as a whole header.
        /// </summary>
        [Fact]
        public void ShortJxtHeaderIsNotRead()
        {
            string file = Path.Combine(NewTempDir(), "h49.trm");
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write((int)EllipseType.CGCS2000Ellip);
                writer.Write(6378137.0);
                writer.Write(298.257222101);
                writer.Write(65792);
                writer.Write(117);
            }

            CoorSystemsEX coor;
            dRECT rect;
            Assert.False(TransHelper.GetJxtFileRect(file, out coor, out rect));
        }

        [Fact]
        public void JxtHeaderGivesCoordinateSystemAndExtent()
        {
            string file = Path.Combine(NewTempDir(), "h49.trm");
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write((int)EllipseType.CGCS2000Ellip);
                writer.Write(6378137.0);
                writer.Write(298.257222101);
                writer.Write(65792);
                writer.Write(117);
                writer.Write(20);
                writer.Write(500000f);
                writer.Write(3800000.5);
                writer.Write(3850000.5);
                writer.Write(420000.25);
                writer.Write(470000.25);
            }

            CoorSystemsEX coor;
            dRECT rect;
            Assert.True(TransHelper.GetJxtFileRect(file, out coor, out rect));
            Assert.Equal(EllipseType.CGCS2000Ellip, coor.Datum.Ellipse);
            Assert.Equal(298.257222101, coor.Datum.f);
            Assert.Equal(117, coor.nCenterLongitude);
            Assert.Equal(20, coor.nBeltID);
            Assert.Equal(500000f, coor.fYOffSet);
            Assert.Equal(new[] { 3800000.5, 3850000.5, 420000.25, 470000.25 }, new[] { rect.left, rect.right, rect.top, rect.bottom });
        }

        /// <summary>
        /// The project template's map file, as a new project gets it, edited the way the new
        /// project job does: extent, raster layers and central meridian.
        /// </summary>
        [Fact]
        public void TemplateRmpTakesExtentLayersAndMeridian()
        {
            string rmp = Path.Combine(NewTempDir(), "MapConfig.rmp");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBFile", "Template", "qq.rmp"), rmp);

            Assert.True(XmlHelp.Update(rmp, new double[] { 3800000, 3850000, 420000, 470000 }, new List<string> { "O_H49", "R_H49" }, 117f));

            double left, right, top, bottom;
            XmlHelp.GetCoord(rmp, out left, out right, out top, out bottom);
            Assert.Equal(new double[] { 3800000, 3850000, 420000, 470000 }, new[] { left, right, top, bottom });
            Assert.Equal(new[] { "O_H49", "R_H49" }, XmlHelp.GetRasterLayer(rmp));
            Assert.Contains("\"Central_Meridian\",117.0]", XmlHelp.GetCoorString(rmp));
        }

        [Fact]
        public void DeletingALayerRemovesEveryEntryOfIt()
        {
            string rmp = Path.Combine(NewTempDir(), "MapConfig.rmp");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBFile", "Template", "qq.rmp"), rmp);
            XmlHelp.AddVectorLayer(rmp, new List<string> { "滑坡点.f2x", "滑坡点.f2x", "路线.f2x" });

            Assert.True(XmlHelp.DeleteElmentFromString(rmp, "滑坡点.f2x"));

            Assert.Equal(new[] { "路线.f2x" }, XmlHelp.GetVectorLayer(rmp));
        }
    }
}
