/*
 * Defines the object model that XmlSerializer reads from and writes to an XML document whose root
 * element is DbfToExcelConfigation. The root holds a ReportPath attribute and a flat run of
 * TableConfig elements. Each TableConfig holds its own attributes and a flat run of FieldItem
 * elements, so the XML nests three levels deep. Every value is carried as a plain string, and the
 * classes have no logic beyond their backing fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SourceDataStruct
{
    namespace XMLdbToDbfRuleViewModel
    {
        /// <summary>
        /// The XmlRoot name must match the document's root element exactly, including this
        /// spelling, or deserialization rejects the document.
        /// </summary>
        [XmlRoot("DbfToExcelConfigation")]
        public class DbfToExcelConfigation
        {
            #region MyRegion

            string _ReportPath;
            List<TableConfig> _Tables;

            #endregion

            [XmlAttribute("ReportPath")]
            public string ReportPath
            {
                get { return _ReportPath; }
                set { _ReportPath = value; }
            }

            /// <summary>
            /// Because XmlElement is placed on the list, each TableConfig sits directly under the
            /// root with no wrapping element, and a null list writes no TableConfig elements.
            /// </summary>
            [XmlElement(ElementName = "TableConfig")]
            public List<TableConfig> Tables
            {
                get { return _Tables; }
                set { _Tables = value; }
            }
        }

        public class TableConfig
        {
            private string _Name;
            private string _DbName;
            private string _SheetName;
            private string _IsSingleTable;
            private string _Path;

            private List<FieldItem>_FieldItem;
            [XmlAttribute("Name")]
            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }
            [XmlAttribute("DbName")]

            public string DbName
            {
                get { return _DbName; }
                set { _DbName = value; }
            }
            [XmlAttribute("SheetName")]

            public string SheetName
            {
                get { return _SheetName; }
                set { _SheetName = value; }
            }
            /// <summary>
            /// Kept as a string, so the serializer passes the attribute text through unchanged and
            /// callers must interpret the value themselves.
            /// </summary>
            [XmlAttribute("IsSingleTable")]

            public string IsSingleTable
            {
                get { return _IsSingleTable; }
                set { _IsSingleTable = value; }
            }
            [XmlAttribute("Path")]

            public string Path
            {
                get { return _Path; }
                set { _Path = value; }
            }

            /// <summary>
            /// Like the root's Tables list, each FieldItem is written as a direct child of its
            /// TableConfig with no wrapping element.
            /// </summary>
            [XmlElement(ElementName = "FieldItem")]

            public List<FieldItem> FieldItem
            {
                get { return _FieldItem; }
                set { _FieldItem = value; }
            }

        }
        public class FieldItem
        {
            private string _DBname;
            private string _MDBName;
            private string _DataType;
            [XmlAttribute("DBname")]
            public string DBname
            {
                get { return _DBname; }
                set { _DBname = value; }
            }

            [XmlAttribute("MDBName")]
            public string MDBName
            {
                get { return _MDBName; }
                set { _MDBName = value; }
            }
            [XmlAttribute("DataType")]

            public string DataType
            {
                get { return _DataType; }
                set { _DataType = value; }
            }
        }
    }
}
