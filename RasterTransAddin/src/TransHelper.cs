/*
 * Declares the native raster routines and reads the coordinate header of jxt files. CurRaster,
 * GetRasterCoor and gdal_translate are Cdecl imports from three DLLs found by paths relative to
 * the working directory. GetJxtFileRect opens the file and reads a fixed little-endian header in
 * order: a datum, the projection fields, then four extent doubles. GetJxtFileRect2 first calls the
 * native GetRasterCoor and then GetJxtFileRect. It hands the extent back as four separate doubles.
 * No state is shared between calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;

namespace RasterTransAddin
{
    public class TransHelper
    {
        public static readonly double M_XOffset = 500000;
        /// <summary>
        /// 图像裁切
        /// </summary>
        /// <param name="szSourFileName">源图像文件名</param>
        /// <param name="SourCoorDef">源图像所在坐标系</param>
        /// <param name="OutCoorDef">输出图像所在坐标系</param>
        /// <param name="nTileW">规则化图像宽</param>
        /// <param name="nTileH">规则化图像高</param>
        /// <param name="szOutPutFolder">输出图像文件夹</param>
        /// <returns></returns>
        [DllImport(@"..\..\Extern\ImageCrop.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CurRaster([MarshalAs(UnmanagedType.LPStr)] string szSourFileName, CoorSystemsEX1 SourCoorDef, CoorSystemsEX OutCoorDef, Int32 nTileW, Int32 nTileH, [MarshalAs(UnmanagedType.LPStr)] string szOutPutFolder);

        /// <summary>
        /// 影像解析坐标系信息
        /// </summary>
        /// <param name="FullPath"></param>
        /// <returns></returns>
        [DllImport(@"..\..\Extern\titobmp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern CoorSystemsEX1 GetRasterCoor(char[] szFile);

        /// <summary>
        /// The native parser reads the path up to a terminating null, which a char array does not
        /// carry, so it is appended here.
        /// </summary>
        public static CoorSystemsEX1 GetRasterCoor(string file)
        {
            return GetRasterCoor((file + "\0").ToCharArray());
        }
        /// <summary>
        /// jxt文件转换tiff格式
        /// </summary>
        /// <param name="szSourPath"></param>
        /// <param name="szDestPath"></param>
        /// <returns></returns>
        [DllImport(@"..\..\Extern\GdalTranslate.dll", CallingConvention = CallingConvention.Cdecl)]

        public static extern int gdal_translate([MarshalAs(UnmanagedType.LPStr)]string szSrcPath, [MarshalAs(UnmanagedType.LPStr)]string szDestName);

        /// <summary>
        /// 获取jxt文件坐标系范围</summary>
        /// <param name="fullPath"></param>
        /// <param name="coorStrymEx"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static bool GetJxtFileRect(string fullPath, out CoorSystemsEX coorStrymEx, out dRECT rect)
        {
            // Out parameters must be assigned before any return. On a missing file the caller
            // therefore gets empty structs and false.
            coorStrymEx = new CoorSystemsEX();
            rect = new dRECT();
            if (!File.Exists(fullPath))
            {
                return false;
            }
            // The reader only makes numeric reads, and those ignore the GB2312 encoding given to
            // BinaryReader.
            FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs, Encoding.GetEncoding("GB2312"));


            try
            {
                // When the stream cannot read or seek, nothing is read. The method still returns
                // true with the empty values assigned above.
                if (fs.CanRead && fs.CanSeek)
                {
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);

                    coorStrymEx.Datum = new GeoDatum();

                    // The header is 68 bytes, read in sequence. The ellipse int is at offset 0, a
                    // at 4, f at 12, then the three ints at 20, 24 and 28, and the float Y offset
                    // at 32. The extent doubles follow at 36, 44, 52 and 60.
                    coorStrymEx.Datum.Ellipse = (EllipseType)reader.ReadInt32();
                    coorStrymEx.Datum.a = reader.ReadDouble();
                    coorStrymEx.Datum.f = reader.ReadDouble();

                    coorStrymEx.nCoorSys = reader.ReadInt32();
                    coorStrymEx.nCenterLongitude = reader.ReadInt32();
                    coorStrymEx.nBeltID = reader.ReadInt32();
                    coorStrymEx.fYOffSet = reader.ReadSingle();

                    // The extent order on disk is left, right, top, bottom.
                    rect.left = reader.ReadDouble();
                    rect.right = reader.ReadDouble();
                    rect.top = reader.ReadDouble();
                    rect.bottom = reader.ReadDouble();

                    // BinaryReader.Close also closes the underlying stream. Closing the FileStream
                    // first, and then again through the reader, is harmless.
                    fs.Close();
                    reader.Close();
                }
            }
            catch
            {
                // A file shorter than the 68-byte header throws EndOfStreamException and lands
                // here. The out values may then hold the fields read before the failure.
                reader.Close();
                fs.Close();
                return false;
            }

            // Reached when the file exists and no read of the header failed.
            return true;
        }

        /// <summary>
        /// Returns the header extent mapped as follows: left goes to LeftLatitude, right to
        /// RightLatitude, top to LeftLongtitude and bottom to RightLongtitude. The native
        /// GetRasterCoor is called before the file's existence is checked.
        /// </summary>
        public static bool GetJxtFileRect2(string FullPath, out double LeftLatitude, out double RightLatitude,
            out double LeftLongtitude, out double RightLongtitude)
        {
            CoorSystemsEX1 mtempcsex = TransHelper.GetRasterCoor(FullPath);

            CoorSystemsEX mcsex;
            mcsex = new CoorSystemsEX();
            mcsex.Datum = mtempcsex.Datum;
            mcsex.nCoorSys = mtempcsex.nCoorSys;
            // The cast truncates toward zero, so 117.9 becomes 117.
            mcsex.nCenterLongitude = (int)mtempcsex.fCenterLongitude;
            mcsex.fYOffSet = (float)mtempcsex.fYOffSet;
            //图像四角
            dRECT tempRect = new dRECT();
            tempRect.bottom = 0; tempRect.top = 0; tempRect.left = 0; tempRect.right = 0;
            // Both arguments are out parameters, so GetJxtFileRect reassigns them completely.
            bool e = TransHelper.GetJxtFileRect(FullPath, out mcsex, out tempRect);
            LeftLatitude = tempRect.left;
            RightLatitude = tempRect.right;
            LeftLongtitude = tempRect.top;
            RightLongtitude = tempRect.bottom;
            

            // False when the file is missing or a header read threw; otherwise true.
            return e;
        }
    }
}
