using System;
using System.Runtime.InteropServices;

namespace RasterTransAddin.View.Shp
{
    /// <summary>
    /// Calls into shapelib, the C library that writes ESRI shapefiles (.shp/.shx) and their dBASE
    /// attribute tables (.dbf). The library is named "shp"; under Mono the dllmap in
    /// RasterTransAddin.dll.config points it at Debian's libshp.so.2.
    /// </summary>
    public static class ShpHelper
    {
        const string M_ShpLib = "shp";

        /// <summary>
        /// shapelib's SHPT_* shape types.
        /// </summary>
        public enum ShapeType
        {
            PolyLine = 3
        }

        /// <summary>
        /// shapelib's DBFFieldType.
        /// </summary>
        public enum DBFFieldType
        {
            FTString = 0
        }

        /// <summary>
        /// Creates the .shp and .shx of a new layer; the extension of the name is replaced.
        /// Returns IntPtr.Zero on failure.
        /// </summary>
        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SHPCreate([MarshalAs(UnmanagedType.LPStr)] string pszShapeFile, ShapeType nShapeType);

        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DBFCreate([MarshalAs(UnmanagedType.LPStr)] string pszDBFFile);

        /// <summary>
        /// Returns the new field's index, or -1 on failure.
        /// </summary>
        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DBFAddField(IntPtr hDBF, [MarshalAs(UnmanagedType.LPStr)] string pszFieldName, DBFFieldType eType, int nWidth, int nDecimals);

        /// <summary>
        /// Builds a shape object from nVertices X and Y values; padfZ may be null.
        /// </summary>
        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SHPCreateSimpleObject(ShapeType nSHPType, int nVertices, double[] padfX, double[] padfY, double[] padfZ);

        /// <summary>
        /// iShape is -1 to append a new shape; returns the shape's number.
        /// </summary>
        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SHPWriteObject(IntPtr hSHP, int iShape, IntPtr psObject);

        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DBFWriteStringAttribute(IntPtr hDBF, int iShape, int iField, [MarshalAs(UnmanagedType.LPStr)] string pszFieldValue);

        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SHPClose(IntPtr hSHP);

        [DllImport(M_ShpLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DBFClose(IntPtr hDBF);
    }
}
