/*
 * Pairs a data source name with a table name; when serialized to XML, both values are written as
 * attributes named DataSource and TableName.
 */
using System;
using System.Xml.Serialization;

namespace DRM.Core
{
    /// <summary>
    /// 数据源名称和数据表名称
    /// </summary>
    [Serializable]
    [XmlType]
    public class DataSourceTableName
    {
        /// <summary>
        /// 数据源名称
        /// </summary>
        [XmlAttribute("DataSource")]
        public string DataSource
        {
            get;
            set;
        }
        /// <summary>
        /// 数据表名称
        /// </summary>
        [XmlAttribute("TableName")]
        public string TableName
        {
            get;
            set;
        }
    }
}
