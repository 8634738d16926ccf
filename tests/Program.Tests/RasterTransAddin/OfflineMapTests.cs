using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RasterTransAddin.WebTileMap;
using Xunit;

namespace Program.Tests.RasterTransAddin
{
    public class OfflineMapTests
    {
        /// <summary>
        /// The tile pyramid of a 0.03° x 0.02° sheet: the coarsest level 5 covers it with one tile,
        /// the finer levels 4..0 with the grid from that tile's corner to one tile past the sheet:
        /// 46x26 + 24x14 + 13x8 + 7x5 + 4x3 + 1 = 1684 tiles. The download is cancelled first, so
        /// no tile is fetched (and the outdoor map type needs no online coordinate correction).
        /// </summary>
        [Fact]
        public void TileCountCoversTheSheetOnEveryLevel()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "OfflineMap") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            GoogleOfflineStaticMapCls map = new GoogleOfflineStaticMapCls();
            map.setGoogleType(GMapType.OpenCycOutdoor);
            map.setRegion(108.90, 34.22, 108.93, 34.24);
            map.ParentDirectory = dir;
            map.cancel();

            map.DoDownload();

            Assert.Equal(1684, map.getTotal());
            Assert.True(File.Exists(dir + "config"));

            // A sheet within one tile whose tile cannot be fetched (the proxy's port is closed):
            // the download's one step ends as failed (-1), not finished (100).
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)closed.LocalEndpoint).Port);
            try
            {
                map = new GoogleOfflineStaticMapCls();
                map.setGoogleType(GMapType.OpenCycOutdoor);
                map.setRegion(108.900, 34.220, 108.901, 34.221);
                map.ParentDirectory = dir;
                map.DoDownload();
                Assert.True(SpinWait.SpinUntil(() => map.ProcessStep != 0, 30000));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            Assert.Equal(-1, map.ProcessStep);
        }

    }
}
