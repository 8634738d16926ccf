/*
 * Each time the command runs, it queues a new GoogleOfflineStaticMapCls, typed as
 * IStaticMapPreProcess, as a task on BaseProcessService.
 */
using ICSharpCode.Core;
using Microsoft.Win32;

using RasterTransAddin.WebTileMap;
using EngineBase;

using EngineBase.Services;

namespace RasterTransAddin
{
    public class DownloadBaiduOfflineMapCmd : AbstractCommand
    {
        public override void Run()
        {
            IStaticMapPreProcess baiduStaticMap = new GoogleOfflineStaticMapCls();
            BaseProcessService.AddTask(baiduStaticMap);
        }

    }
}
