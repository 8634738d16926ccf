using System;
using System.ComponentModel;
using EngineBase.Services;

namespace RasterTransAddin.WebTileMap
{
    /// <summary>
    /// 加载静态图片类接口
    /// </summary>
    public interface IStaticMapPreProcess:INotifyPropertyChanged,IEngineBaseTask
    {

        /// <summary>
        /// 地图存储路径，路径之下为_1,_2文件目录，在目录路径下是像素图片
        /// </summary>
        string ParentDirectory { get; set; }

        /// <summary>
        /// 设置墨卡托的范围
        /// </summary>
        /// <param name="minLong"></param>
        /// <param name="minLati"></param>
        /// <param name="maxLong"></param>
        /// <param name="maxLati"></param>
        void setRegion(double minLong, double minLati, double maxLong, double maxLati);

        /// <summary>
        /// 执行函数，进行事件被触发
        /// </summary>
        void DoDownload();

        /// <summary>
        /// 基础文件夹名路径
        /// </summary>
        /// <returns></returns>
        String getBaseDirName();

        /// <summary>
        /// 获得地图下载的类型
        /// </summary>
        /// <returns></returns>
        String getMapType();


        /// <summary>
        /// 获得总数
        /// </summary>
        /// <returns></returns>
        int getTotal();

        /// <summary>
        /// 获得当前值
        /// </summary>
        /// <returns></returns>
        int getCurrentStep();

        /// <summary>
        /// 添加进度变化处理
        /// </summary>
        void addProgress(DownLoadProgressChanged progressChanged);

    }

    public delegate void DownLoadProgressChanged( Int32 percentage);




}
