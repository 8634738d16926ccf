/*
 * Holds the extent metadata of one tile download and serializes it through data contract
 * attributes, with each property backed by a private field. The short Name values become the JSON
 * keys and are written in the order set by Order, so renaming a property leaves the file
 * unchanged, while changing a Name changes it.
 */
using System;
using System.Runtime.Serialization;

namespace RasterTransAddin.WebTileMap
{
    /// <summary>
    /// 元数据信息,序列化到文件中，resource下存储;总的配置和单独的瓦片下配置，从总是生成单个
    /// </summary>
    [DataContract]
    public class TileMapInfoCls
    {
        /// <summary>
        /// 类型
        /// </summary>
        [DataMember(Name = "T", Order = 0)]
        public string Type { get => this.m_type; set => this.m_type = value; }
        private string m_type;

        /// <summary>
        /// 当前范围下的左边位置，墨卡托值
        /// </summary>
        [DataMember(Name = "LL", Order = 1)]
        public double LeftCenterlong { get => this.m_leftCenterlong; set => this.m_leftCenterlong = value; }
        /// <summary>
        /// DoDownload stores the offset, centre-origin Mercator left edge here, not a longitude.
        /// </summary>
        private double m_leftCenterlong = 0;

        /// <summary>
        /// 当前范围下的顶边位置，墨卡托值
        /// </summary>
        [DataMember(Name = "TL", Order = 2)]
        public double TopCenterLati { get => this.m_topCenterLati; set => this.m_topCenterLati = value; }
        private double m_topCenterLati = 0;

        /// <summary>
        /// 当前起始位置的经度
        /// </summary>
        [DataMember(Name = "LX", Order = 3)]
        public double StartLeftX { get => this.m_startLeftX; set => this.m_startLeftX = value; }
        /// <summary>
        /// DoDownload fills StartLeftX, StartTopY, RighX and EndY from the base class's start and
        /// end values, rounded to six decimals.
        /// </summary>
        private double m_startLeftX = 0;

        /// <summary>
        /// 当前起始位置的纬度
        /// </summary>
        [DataMember(Name = "TY", Order = 4)]
        public double StartTopY { get => this.m_startTopY; set => this.m_startTopY = value; }
        private double m_startTopY = 0;

        /// <summary>
        /// 该种类型范围下的宽度
        /// </summary>
        [DataMember(Name = "W", Order = 5)]
        public int Width { get => this.m_width; set => this.m_width = value; }
        /// <summary>
        /// Width and Height receive the tile pixel size, which is 256 in the offline tile class.
        /// </summary>
        private int m_width = 0;

        /// <summary>
        /// 该种类型下的高度
        /// </summary>
        [DataMember(Name = "H", Order = 6)]
        public int Height { get => this.m_height; set => this.m_height = value; }
        private int m_height = 0;

        /// <summary>
        /// 该种类型下的右边的位置
        /// </summary>
        [DataMember(Name = "EX", Order = 7)]
        public double RighX { get => this.m_righX; set => this.m_righX = value; }
        private double m_righX;

        /// <summary>
        /// 该种类型下的末边的位置
        /// </summary>
        [DataMember(Name = "EY", Order = 8)]
        public double EndY { get => this.m_endY; set => this.m_endY = value; }
        private double m_endY;

        /// <summary>
        /// DoDownload does not assign SubT, so configs it writes carry this key as null.
        /// </summary>
        [DataMember(Name = "SUBT", Order = 9)]
        public string SubT { get => this.m_subT; set => this.m_subT = value; }
        private string m_subT;

    }

}
