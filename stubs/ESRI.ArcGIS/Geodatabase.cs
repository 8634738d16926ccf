// Stand-in for ESRI.ArcGIS.Geodatabase (the GIS engine): the interfaces, query filter and data
// statistics that StatisticReportLib calls. Workspaces and tables are in SqliteWorkspace.cs.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Only some of the engine's field types are defined here; those kept have the engine's
    /// numbers, but others, such as Single (2) and Blob (8), have no member.
    /// </summary>
    public enum esriFieldType
    {
        esriFieldTypeSmallInteger = 0,
        esriFieldTypeInteger = 1,
        esriFieldTypeDouble = 3,
        esriFieldTypeString = 4,
        esriFieldTypeDate = 5,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7
    }

    public enum esriWorkspaceType
    {
        esriLocalDatabaseWorkspace = 1
    }

    public enum esriDatasetType
    {
        esriDTFeatureClass = 5,
        esriDTTable = 10
    }

    public interface IField
    {
        string Name { get; }
        esriFieldType Type { get; }
    }

    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int Index);
        int FindField(string Name);
    }

    public interface IQueryFilter
    {
        string WhereClause { get; set; }
        string SubFields { get; set; }
    }

    public class QueryFilterClass : IQueryFilter
    {
        private string m_WhereClause = string.Empty;
        private string m_SubFields = "*";

        public string WhereClause
        {
            get { return m_WhereClause; }
            set { m_WhereClause = value ?? string.Empty; }
        }

        /// <summary>
        /// Kept for the caller; rows always carry every field, so indexes from FindField hold.
        /// </summary>
        public string SubFields
        {
            get { return m_SubFields; }
            set { m_SubFields = value; }
        }
    }

    public interface IRow
    {
        object get_Value(int Index);
        void set_Value(int Index, object Value);
        void Store();
    }

    public interface IFeature : IRow
    {
        IGeometry Shape { get; }
    }

    public interface ICursor
    {
        IRow NextRow();
        void Flush();
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
    }

    public interface IClass
    {
        IFields Fields { get; }
        int FindField(string Name);
        string OIDFieldName { get; }
    }

    public interface ITable : IClass
    {
        ICursor Search(IQueryFilter QueryFilter, bool Recycling);
    }

    public interface IFeatureClass : IClass
    {
        string AliasName { get; }
        esriGeometryType ShapeType { get; }
        IFeatureCursor Search(IQueryFilter Filter, bool Recycling);
    }

    public interface IDataset
    {
        string Name { get; }
        esriDatasetType Type { get; }
        IWorkspace Workspace { get; }
    }

    public interface IWorkspace
    {
        string PathName { get; }
        esriWorkspaceType Type { get; }
        IWorkspaceFactory WorkspaceFactory { get; }
        IPropertySet ConnectionProperties { get; }
    }

    public interface IFeatureWorkspace
    {
        ITable OpenTable(string Name);
    }

    public interface IWorkspaceFactory
    {
        IWorkspace Open(IPropertySet ConnectionProperties, int hWnd);
    }

    public interface IWorkspaceEdit
    {
        bool IsBeingEdited();
        void StartEditing(bool withUndoRedo);
        void StopEditing(bool saveEdits);
        void StartEditOperation();
        void StopEditOperation();
    }

    public interface IStatisticsResults
    {
        /// <summary>
        /// Only Sum is offered; the engine's results also give Count, Minimum, Maximum, Mean and
        /// StandardDeviation.
        /// </summary>
        double Sum { get; }
    }

    public interface IDataStatistics
    {
        ICursor Cursor { set; }
        string Field { get; set; }
        IStatisticsResults Statistics { get; }
    }

    /// <summary>
    /// Reads the cursor to its end on the first Statistics call and adds up Field; empty values
    /// are left out.
    /// </summary>
    public class DataStatisticsClass : IDataStatistics, IStatisticsResults
    {
        private ICursor m_Cursor;
        private double m_Sum;
        private bool m_Done;

        public ICursor Cursor
        {
            set { m_Cursor = value; m_Done = false; }
        }

        public string Field { get; set; }

        public IStatisticsResults Statistics
        {
            get
            {
                if (!m_Done)
                {
                    m_Sum = 0;
                    IRow row;
                    int index = -1;
                    while ((row = m_Cursor.NextRow()) != null)
                    {
                        // The index comes from the row's SqliteRow table, so only cursors from
                        // this stub's tables work, while the engine's class reads any cursor.
                        if (index < 0) index = ((SqliteRow)row).Table.FindField(Field);
                        if (index < 0) throw new ArgumentException("Field not found: " + Field);
                        object value = row.get_Value(index);
                        if (value != null && value != DBNull.Value && value.ToString() != string.Empty)
                            m_Sum += Convert.ToDouble(value);
                    }
                    m_Done = true;
                }
                return this;
            }
        }

        public double Sum
        {
            get { return m_Sum; }
        }
    }
}
