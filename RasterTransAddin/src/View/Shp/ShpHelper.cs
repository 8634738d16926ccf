using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shp.Writers;

namespace RasterTransAddin.View.Shp
{
    /// <summary>
    /// Writes ESRI shapefiles (.shp/.shx) and their dBASE attribute tables (.dbf) with the managed
    /// NetTopologySuite.IO.Esri.Shapefile package, behind shapelib's calls. A handle is a GCHandle
    /// of the open file's state, freed by the matching Close. No .prj is written. The .dbf is GBK
    /// (code page 936, language driver 0x4D), as shapelib wrote it on a Chinese Windows.
    /// </summary>
    public static class ShpHelper
    {
        static readonly Encoding M_DbfEncoding = Encoding.GetEncoding(936);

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

        class ShpFile
        {
            public Stream Shp, Shx;
            public ShpPolyLineWriter Writer;
            public int Count;
        }

        /// <summary>
        /// The fields and records are kept until DBFClose writes them, as the writer needs the fields first.
        /// </summary>
        class DbfFile
        {
            public Stream Dbf;
            public List<DbfCharacterField> Fields = new List<DbfCharacterField>();
            public List<string[]> Records = new List<string[]>();
        }

        static IntPtr ToHandle(object state)
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(state));
        }

        static T FromHandle<T>(IntPtr handle, bool free = false)
        {
            GCHandle h = GCHandle.FromIntPtr(handle);
            T state = (T)h.Target;
            if (free)
                h.Free();
            return state;
        }

        /// <summary>
        /// Creates the .shp and .shx of a new layer; the extension of the name is replaced.
        /// Returns IntPtr.Zero on failure.
        /// </summary>
        public static IntPtr SHPCreate(string pszShapeFile, ShapeType nShapeType)
        {
            var s = new ShpFile();
            try
            {
                s.Shp = File.Create(Path.ChangeExtension(pszShapeFile, ".shp"));
                s.Shx = File.Create(Path.ChangeExtension(pszShapeFile, ".shx"));
                s.Writer = new ShpPolyLineWriter(s.Shp, s.Shx, (NetTopologySuite.IO.Esri.ShapeType)nShapeType);
            }
            catch (Exception)
            {
                s.Shp?.Dispose();
                s.Shx?.Dispose();
                return IntPtr.Zero;
            }
            return ToHandle(s);
        }

        public static IntPtr DBFCreate(string pszDBFFile)
        {
            try
            {
                return ToHandle(new DbfFile { Dbf = File.Create(Path.ChangeExtension(pszDBFFile, ".dbf")) });
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns the new field's index, or -1 on failure (as in older shapelib, also once records are written).
        /// </summary>
        public static int DBFAddField(IntPtr hDBF, string pszFieldName, DBFFieldType eType, int nWidth, int nDecimals)
        {
            DbfFile d = FromHandle<DbfFile>(hDBF);
            if (eType != DBFFieldType.FTString || d.Records.Count > 0)
                return -1;
            d.Fields.Add(new DbfCharacterField(pszFieldName, nWidth));
            return d.Fields.Count - 1;
        }

        /// <summary>
        /// Builds a shape object from nVertices X and Y values; padfZ is not used (the layer is 2D).
        /// </summary>
        public static IntPtr SHPCreateSimpleObject(ShapeType nSHPType, int nVertices, double[] padfX, double[] padfY, double[] padfZ)
        {
            var points = new Coordinate[nVertices];
            for (int i = 0; i < nVertices; i++)
                points[i] = new Coordinate(padfX[i], padfY[i]);
            return ToHandle(new MultiLineString(new[] { new LineString(points) }));
        }

        /// <summary>
        /// iShape is -1 to append a new shape (the only way here); returns the shape's number, or -1.
        /// The object's handle is freed here, since no SHPDestroyObject is declared.
        /// </summary>
        public static int SHPWriteObject(IntPtr hSHP, int iShape, IntPtr psObject)
        {
            ShpFile s = FromHandle<ShpFile>(hSHP);
            MultiLineString line = FromHandle<MultiLineString>(psObject, true);
            if (iShape != -1 && iShape != s.Count)
                return -1;
            s.Writer.Write(line);
            return s.Count++;
        }

        /// <summary>
        /// iShape is an existing record or the next new one. Values longer than the field are cut by the writer.
        /// </summary>
        public static int DBFWriteStringAttribute(IntPtr hDBF, int iShape, int iField, string pszFieldValue)
        {
            DbfFile d = FromHandle<DbfFile>(hDBF);
            if (iShape < 0 || iShape > d.Records.Count || iField < 0 || iField >= d.Fields.Count)
                return 0;
            if (iShape == d.Records.Count)
                d.Records.Add(new string[d.Fields.Count]);
            d.Records[iShape][iField] = pszFieldValue;
            return 1;
        }

        public static void SHPClose(IntPtr hSHP)
        {
            ShpFile s = FromHandle<ShpFile>(hSHP, true);
            using (s.Shp)
            using (s.Shx)
            {
                s.Writer.Dispose();
                // With no shape written the writer leaves the headers' file length at 0, not 50 words.
                if (s.Count == 0)
                {
                    foreach (Stream f in new[] { s.Shp, s.Shx })
                    {
                        f.Position = 24;
                        f.Write(new byte[] { 0, 0, 0, 50 }, 0, 4);
                    }
                }
            }
        }

        public static void DBFClose(IntPtr hDBF)
        {
            DbfFile d = FromHandle<DbfFile>(hDBF, true);
            using (d.Dbf)
            using (var writer = new DbfWriter(d.Dbf, d.Fields, M_DbfEncoding))
            {
                foreach (string[] record in d.Records)
                {
                    for (int i = 0; i < d.Fields.Count; i++)
                        d.Fields[i].StringValue = record[i];
                    writer.Write();
                }
            }
        }
    }
}
