using System.Runtime.InteropServices;

namespace RasterTransAddin
{
    /// <summary>
    /// 大地参考系数据结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GeoDatum
    {
        /// <summary>
        /// 椭球类型
        /// </summary>
        public EllipseType Ellipse;
        /// <summary>
        /// 椭球a
        /// </summary>
        public double a;
        /// <summary>
        /// 椭球体的f
        /// </summary>
        public double f;
    }

    /// <summary>
    /// 椭球类型
    /// </summary>
    public enum EllipseType : int
    {
        /// <summary>
        /// Each value is a single bit from bit 24 upward. USERDEFEllip (251658240 = 0x0F000000) is
        /// all four bits OR-ed together.
        /// </summary>
        WGS84Ellip = 16777216,
        BJ54Ellip = 33554432,
        XIAN80Ellip = 67108864,
        CGCS2000Ellip = 134217728,
        USERDEFEllip = 251658240
    }
}
