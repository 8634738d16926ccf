using System.Runtime.InteropServices;

namespace RasterTransAddin
{
    /// <summary>
    /// 坐标系统对应的结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CoorSystemsEX
    {
        /// <summary>
        /// 大地参考系数据结构体
        /// </summary>
        public GeoDatum Datum;
        /// <summary>
        /// 具体看引擎enumeration.h文件CoorSys*(JWD,UTM,GK,GAUSS,BL_GK,BJ54_3,CGCS2000_3,XIAN80_3)
        /// </summary>
        public int nCoorSys;

        /// <summary>
        /// 参考经线
        /// </summary>
        public int nCenterLongitude;

        /// <summary>
        /// 分幅动态计算的参数
        /// </summary>
        public int nBeltID;

        /// <summary>
        /// With Pack=1 this struct is 36 bytes: 20 for GeoDatum (4+8+8), then four 4-byte fields.
        /// CoorSystemsEX1 packs to 104 bytes and uses a float centre longitude and a double
        /// fYOffSet, so the two structs are not interchangeable.
        /// </summary>
        public float fYOffSet;
    }

    /// <summary>
    /// 坐标系统对应的扩展结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CoorSystemsEX1
    {
        /// <summary>
        /// 大地参考系数据结构体
        /// </summary>
        public GeoDatum Datum;
        /// <summary>
        /// 具体看引擎enumeration.h文件CoorSys*(JWD,UTM,GK,GAUSS,BL_GK,BJ54_3,CGCS2000_3,XIAN80_3)
        /// </summary>
        public int nCoorSys;

        /// <summary>
        /// 参考经线
        /// </summary>
        public float fCenterLongitude;

        /// <summary>
        /// unit: meter. false easting in UTM
        /// </summary>
        public double fYOffSet;

        /// <summary>
        /// unit: meter. false northing in UTM
        /// </summary>
        public double fXOffSet;

        /// <summary>
        /// standard parallel 1 of a projection,latitude in degree
        /// </summary>
        public float fStandard_Parallel_1;

        /// <summary>
        /// standard parallel 2 of a projection.latitude in degree
        /// </summary>
        public float fStandard_Parallel_2;

        /// <summary>
        /// latitude origin, latitude in degree
        /// </summary>
        public float fLatitude_Of_Origin;

        /// <summary>
        /// reserve/preserve
        /// </summary>
        public double fRev1;

        /// <summary>
        /// reserve/preserve
        /// </summary>
        public double fRev2;

        /// <summary>
        /// reserve/preserve
        /// </summary>
        public double fRev3;

        /// <summary>
        /// reserve/preserve
        /// </summary>
        public double fRev4;

        /// <summary>
        /// reserve/preserve
        /// </summary>
        public int nRev1;
        /// <summary>
        /// reserve/preserve
        /// </summary>
        public int nRev2;
        /// <summary>
        /// reserve/preserve
        /// </summary>
        public int nRev3;
        /// <summary>
        /// reserve/preserve
        /// </summary>
        public int nRev4;

    }
}
