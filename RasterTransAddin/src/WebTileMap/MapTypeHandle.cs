using System.ComponentModel;

namespace RasterTransAddin.WebTileMap
{
    /// <summary>
    /// 谷歌支持地图类型
    /// </summary>
    public enum GMapType
    {
        /// <summary>
        /// Invaild is the default and what importByString returns for unknown codes. The rest are
        /// numbered 1 to 5 in declaration order, so reordering changes their values.
        /// </summary>
        Invaild = 0,
        RoadMap =1,
        LabRelief,
        RemoteSensing,
        [Description("带标签的卫星图")]
        LabRSImage,
        /// <summary>
        /// 在线谷歌地图中不能进行有效的界面设置
        /// </summary>
        [Description("户外地形图")]
        OpenCycOutdoor
    }
    /// <summary>
    /// 谷歌地图专用接口
    /// </summary>
    public interface IGoogleMapOptions
    {
        /// <summary>
        /// 设置地图类型
        /// </summary>
        /// <param name="gMapTy"></param>
        void setGoogleType(GMapType gMapTy);

        /// <summary>
        /// 得到地图类型
        /// </summary>
        /// <returns></returns>
        GMapType getGoogleType();

    }
}
