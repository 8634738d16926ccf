using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
