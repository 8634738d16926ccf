/*
 * Map configuration persisted as XML in GB2312 through XmlHelper. It holds a coordinate string,
 * the current display rectangle, and ordered lists of raster and vector layers. Clone builds a
 * deep copy from the Clone of each part. SerializeToFile creates a missing directory before
 * writing, and DeSerializeFromFile succeeds only on an existing file that yields a non-null Map.
 * Layer FullPath values are marked XmlIgnore, so they do not survive a save and load; they must be
 * set again after loading.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using EngineBase.Services;

namespace RasterTransAddin.ViewModel
{
    /// <summary>
    /// Map: 待升级到3.4（含3.4）的版本存为xml
    /// </summary>
    [Serializable]
    public class Map
    {
        #region 属性

        private CoorInfo _coordinateInfo;
        /// <summary>
        /// 坐标系信息
        /// </summary>
        [XmlElement("CoorInfo")]
        public CoorInfo CoordinateInfo { get { return _coordinateInfo; } set { _coordinateInfo = value; } }

        private CurShowRect _curShootRect;
        /// <summary>
        /// 当前图层显示范围
        /// </summary>
        [XmlElement("CurShowRect")]
        public CurShowRect CurrentShowRect { get { return _curShootRect; } set { _curShootRect = value; } }


        /// <summary>
        /// The list has no setter. XmlSerializer fills get-only collections by adding items through
        /// the getter, so loading still restores the layers.
        /// </summary>
        List<JXTLayer> _rasterLayers = new List<JXTLayer>();
        /// <summary>
        /// 栅格图层集合
        /// </summary>
        [XmlArray("RasterLayer")]
        [XmlArrayItem(typeof(JXTLayer))]
        public List<JXTLayer> RasterLayers
        {
            get { return _rasterLayers; }
        }

        private List<F2XLayer> _vectorLayers = new List<F2XLayer>();
        /// <summary>
        /// 矢量图层集合
        /// </summary>
        [XmlArray("VectorLayer")]
        [XmlArrayItem(typeof(F2XLayer))]
        public List<F2XLayer> VectorLayers
        {
            get { return _vectorLayers; }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Requires CoordinateInfo and CurrentShowRect to be non-null, since Clone is called on
        /// both. Layers are copied one by one in their current order.
        /// </summary>
        public Map Clone()
        {
            Map newMap = new Map();
            newMap.CoordinateInfo = this.CoordinateInfo.Clone();
            newMap.CurrentShowRect = this.CurrentShowRect.Clone();
            foreach (JXTLayer l in this.RasterLayers)
            {
                newMap.RasterLayers.Add(l.Clone());
            }
            foreach (F2XLayer l in this.VectorLayers)
            {
                newMap.VectorLayers.Add(l.Clone());
            }
            return newMap;
        }

        /// <summary>
        /// 序列化到文件，需要有创建路径的权限
        /// </summary>
        /// <param name="path">xml文件路径</param>
        /// <returns>成功或失败</returns>
        public bool SerializeToFile(string path)
        {
            // A null or empty path returns false without touching the disk.
            if (string.IsNullOrEmpty(path))
                return false;

            // For a bare file name such as "map.xml" the directory is empty. No directory is
            // created, and the file goes to the current working directory.
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // True is returned whenever XmlHelper returns without throwing.
            XmlHelper.XmlSerializeToFile(this, path, Encoding.GetEncoding("GB2312"));
            return true;
        }

        /// <summary>
        /// 反序列化地图配置文件，返回实例
        /// </summary>
        /// <param name="path">xml文件路径</param>
        /// <param name="outMap"></param>
        /// <returns>成功返回配置实例，失败返回null</returns>
        public static bool DeSerializeFromFile(string path, out Map outMap)
        {
            // Callers get null on every failure path.
            outMap = null;
            if (!File.Exists(path))
            {
                return false;
            }

            outMap = XmlHelper.XmlDeserializeFromFile<Map>(path, Encoding.GetEncoding("GB2312"));
            // True only when the file existed and XmlHelper produced an object.
            return outMap == null ? false : true;
        }
        #endregion
    }

    [Serializable]
    public class CoorInfo
    {
        #region 属性
        private string _coorString;
        [XmlAttribute]
        public string CoorString { get { return _coorString; } set { _coorString = value; } }
        #endregion

        #region 方法
        public CoorInfo Clone()
        {
            return new CoorInfo()
            {
                CoorString = this.CoorString,
            };
        }
        #endregion
    }

    [Serializable]
    public class CurShowRect
    {
        #region 属性
        private double _left;
        [XmlAttribute]
        public double Left { get { return _left; } set { _left = value; } }

        private double _right;
        [XmlAttribute]
        public double Right { get { return _right; } set { _right = value; } }

        private double _top;
        [XmlAttribute]
        public double Top { get { return _top; } set { _top = value; } }

        private double _bottom;
        [XmlAttribute]
        public double Bottom { get { return _bottom; } set { _bottom = value; } }
        #endregion

        #region 方法
        /// <summary>
        /// A value copy of the four edges; the copy shares nothing with the original.
        /// </summary>
        public CurShowRect Clone()
        {
            return new CurShowRect()
            {
                Left = this.Left,
                Bottom = this.Bottom,
                Top = this.Top,
                Right = this.Right,
            };
        }

        /// <summary>
        /// 更新为两个矩形的最大区域
        /// </summary>
        /// <param name="rect"></param>
        public void Union(CurShowRect rect)
        {
            // Larger Top is treated as further out, and smaller Bottom as further out. Take this =
            // (L 0, R 10, T 8, B 2) and rect = (L -5, R 6, T 12, B 4). The result is (L -5, R 10,
            // T 12, B 2). The argument must be non-null.
            if (this.Left > rect.Left)
            {
                this.Left = rect.Left;
            }
            if (this.Right < rect.Right)
            {
                this.Right = rect.Right;
            }
            if (this.Top < rect.Top)
            {
                this.Top = rect.Top;
            }
            if (this.Bottom > rect.Bottom)
            {
                this.Bottom = rect.Bottom;
            }
        }
        #endregion
    }

    [Serializable]
    public class JXTLayer
    {
        /// <summary>
        /// New raster layers start visible (1) with the colour string "255,255,255", stored as
        /// three comma-separated numbers.
        /// </summary>
        public JXTLayer()
        {
            FileName = "";
            LayerVisable = 1;
            TransColor = "255,255,255";
        }
        #region 属性
        private string _fileName;
        [XmlAttribute]
        public string FileName { get { return _fileName; } set { _fileName = value; } }

        private int _layerVisable;
        [XmlAttribute]
        public int LayerVisable { get { return _layerVisable; } set { _layerVisable = value; } }

        private string _transColor;
        [XmlAttribute]
        public string TransColor { get { return _transColor; } set { _transColor = value; } }

        private string _fullPath;
        /// <summary>
        /// Runtime-only; after loading from XML this stays null until assigned.
        /// </summary>
        [XmlIgnore]
        public string FullPath { get { return _fullPath; } set { _fullPath = value; } }
        #endregion

        #region 方法
        public JXTLayer Clone()
        {
            return new JXTLayer()
            {
                FileName = this.FileName,
                LayerVisable = this.LayerVisable,
                TransColor = this.TransColor,
                FullPath = this.FullPath,
            };
        }

        /// <summary>
        /// Shows the file name when there is one, and otherwise the type name from object.ToString.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(FileName))
                return FileName;

            return base.ToString();
        }
        #endregion
    }

    [Serializable]
    public class F2XLayer : NotifyPropertyChanged
    {
        /// <summary>
        /// New vector layers start visible, with notes visible, not editable and width 1.
        /// LayerColor2 and LayerNoteColor2 are left at 0.
        /// </summary>
        public F2XLayer()
        {
            FileName = "";
            LeverDescribe = "-1";
            LayerColor = 0;
            LayerWidth = 1;
            LayerNote = "";
            LayerNoteColor = 0;
            IsNoteVisable = 1;
            LayerEditable = 0;
            LayerVisable = 1;
            IsFlagged = false;
        }

        #region 属性
        private string _fileName;
        [XmlAttribute]
        public string FileName { get { return _fileName; } set { _fileName = value; } }

        private string _leverDescribe;
        [XmlAttribute]
        public string LeverDescribe { get { return _leverDescribe; } set { _leverDescribe = value; } }


        private int _layerColor;
        /// <summary>
        /// LayerColor is never written to XML. The file's LayerColor attribute is read and written
        /// through LayerColor2 instead.
        /// </summary>
        [XmlIgnore]
        public int LayerColor { get { return _layerColor; } set { _layerColor = value; } }
        private int _layerColor2;
        [XmlAttribute("LayerColor")]
        public int LayerColor2 { get { return _layerColor2; } set { _layerColor2 = value; } }


        private int _layerWidth;
        [XmlAttribute]
        public int LayerWidth { get { return _layerWidth; } set { _layerWidth = value; } }

        private string _layerNote;
        [XmlAttribute]
        public string LayerNote { get { return _layerNote; } set { _layerNote = value; } }


        private int _layerNoteColor;
        /// <summary>
        /// LayerNoteColor is in-memory only. The XML attribute of the same name belongs to
        /// LayerNoteColor2.
        /// </summary>
        [XmlIgnore]
        public int LayerNoteColor { get { return _layerNoteColor; } set { _layerNoteColor = value; } }
        private int _layerNoteColor2;
        [XmlAttribute("LayerNoteColor")]
        public int LayerNoteColor2 { get { return _layerNoteColor2; } set { _layerNoteColor2 = value; } }


        private int _isNoteVisable;
        [XmlAttribute]
        public int IsNoteVisable { get { return _isNoteVisable; } set { _isNoteVisable = value; } }

        private int _layerEditable;
        [XmlAttribute]
        public int LayerEditable { get { return _layerEditable; } set { _layerEditable = value; } }

        private int _layerVisable;
        [XmlAttribute]
        public int LayerVisable { get { return _layerVisable; } set { _layerVisable = value; } }

        private bool _isFlagged = false;
        /// <summary>
        /// The only property here that raises change notification, and it is not saved to XML.
        /// </summary>
        [XmlIgnore]
        public bool IsFlagged { get { return _isFlagged; } set { _isFlagged = value; RaisePropertyChanged("IsFlagged"); } }

        private string _fullPath;
        [XmlIgnore]
        public string FullPath { get { return _fullPath; } set { _fullPath = value; } }
        #endregion

        #region 方法
        public F2XLayer Clone()
        {
            return new F2XLayer()
            {
                FileName = this.FileName,
                LeverDescribe = this.LeverDescribe,
                LayerColor = this.LayerColor,
                LayerColor2 = this.LayerColor2,
                LayerWidth = this.LayerWidth,
                LayerNote = this.LayerNote,
                LayerNoteColor = this.LayerNoteColor,
                LayerNoteColor2 = this.LayerNoteColor2,
                IsNoteVisable = this.IsNoteVisable,
                LayerEditable = this.LayerEditable,
                LayerVisable = this.LayerVisable,
                IsFlagged = this.IsFlagged,
                FullPath = this.FullPath,
            };
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(FileName))
                return FileName;

            return base.ToString();
        }

        /// <summary>
        /// Identity is the FullPath alone, so two layers whose FullPath values are both null are
        /// equal. List&lt;F2XLayer&gt;.Contains, IndexOf and Remove go through this method, so they
        /// treat layers with the same FullPath as one layer.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is F2XLayer))
                return false;

            return this.FullPath == (obj as F2XLayer).FullPath;
        }
        #endregion
    }
}
