using System.Runtime.InteropServices;

namespace RasterTransAddin
{
    /// <summary>
    /// 连接移动设备数据目录的处理
    /// </summary>
    public delegate void ConnectMobileDataDirectoryHandle(object sender, PathItems directoryPath);

    /// <summary>
    /// 断开移动设备的处理
    /// </summary>
    public delegate void DisConnectMobileDrive(object sender, bool isRemoveDrive);

    /// <summary>
    /// 坐标点
    /// </summary>
    public struct GEOPOINT
    {
        /// <summary>
        /// No StructLayout attribute, but C# structs default to sequential layout.
        /// </summary>
        public double x;
        public double y;
    }

    /// <summary>
    /// 矩形范围
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct dRECT
    {
        /// <summary>
        /// Pack=1 with fields in the order left, right, top, bottom. Keep this order, since
        /// marshalling depends on the layout.
        /// </summary>
        public double left;
        public double right;
        public double top;
        public double bottom;
    }
}
