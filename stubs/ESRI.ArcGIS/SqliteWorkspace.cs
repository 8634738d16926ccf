// Stand-in for the GIS engine's local database workspace (ESRI.ArcGIS.Geodatabase): a SQLite file
// plays the geodatabase, each SQLite table a table or feature class. Where clauses run as SQL.
// The INTEGER PRIMARY KEY column is the object ID; a column declared POLYGON, POLYLINE or POINT
// is the shape and holds a polygon's area as a number.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class SqliteWorkspaceFactoryClass : IWorkspaceFactory
    {
        /// <summary>
        /// The property set names the file under "DATABASE".
        /// </summary>
        public IWorkspace Open(IPropertySet ConnectionProperties, int hWnd)
        {
            return OpenFromFile((string)ConnectionProperties.GetProperty("DATABASE"), hWnd);
        }

        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            return new SqliteWorkspace(this, fileName);
        }
    }

    internal class SqliteWorkspace : IWorkspace, IFeatureWorkspace, IWorkspaceEdit
    {
        private IWorkspaceFactory m_Factory;
        private string m_Path;
        private bool m_Editing;
        internal SQLiteConnection Connection;

        public SqliteWorkspace(IWorkspaceFactory factory, string path)
        {
            m_Factory = factory;
            m_Path = path;
            // SQLite creates a missing file as an empty database, so a bad path does not fail here
            // as it does in the engine; hWnd is ignored.
            Connection = new SQLiteConnection("Data Source=" + path);
            Connection.Open();
        }

        public string PathName
        {
            get { return m_Path; }
        }

        public esriWorkspaceType Type
        {
            get { return esriWorkspaceType.esriLocalDatabaseWorkspace; }
        }

        public IWorkspaceFactory WorkspaceFactory
        {
            get { return m_Factory; }
        }

        public IPropertySet ConnectionProperties
        {
            get
            {
                IPropertySet set = new PropertySetClass();
                set.SetProperty("DATABASE", m_Path);
                return set;
            }
        }

        public ITable OpenTable(string Name)
        {
            return new SqliteTable(this, Name);
        }

        // Rows are written by Store at once, so an edit session only marks the state.
        public bool IsBeingEdited()
        {
            return m_Editing;
        }

        public void StartEditing(bool withUndoRedo)
        {
            m_Editing = true;
        }

        /// <summary>
        /// saveEdits is ignored: rows already stored stay written, whereas the engine drops an edit
        /// session's changes when it is false.
        /// </summary>
        public void StopEditing(bool saveEdits)
        {
            m_Editing = false;
        }

        /// <summary>
        /// Empty here: edit operations give no undo and group nothing, unlike the engine's.
        /// </summary>
        public void StartEditOperation()
        {
        }

        public void StopEditOperation()
        {
        }
    }

    internal class SqliteField : IField
    {
        public string Name { get; set; }
        public esriFieldType Type { get; set; }
        public esriGeometryType GeometryType { get; set; }
    }

    internal class SqliteFields : IFields
    {
        internal List<SqliteField> List = new List<SqliteField>();

        public int FieldCount
        {
            get { return List.Count; }
        }

        public IField get_Field(int Index)
        {
            return List[Index];
        }

        public int FindField(string Name)
        {
            return List.FindIndex(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase));
        }
    }

    internal class SqliteTable : ITable, IFeatureClass, IDataset
    {
        private SqliteWorkspace m_Workspace;
        private string m_Name;
        private SqliteFields m_Fields = new SqliteFields();
        private string m_OIDFieldName = string.Empty;
        private esriGeometryType m_ShapeType = esriGeometryType.esriGeometryNull;

        public SqliteTable(SqliteWorkspace workspace, string name)
        {
            m_Workspace = workspace;
            m_Name = name;
            using (SQLiteCommand cmd = new SQLiteCommand("PRAGMA table_info(" + Quote(name) + ")", workspace.Connection))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    SqliteField field = new SqliteField();
                    field.Name = reader["name"].ToString();
                    string type = reader["type"].ToString().ToUpperInvariant();
                    bool pk = Convert.ToInt32(reader["pk"]) > 0;
                    if (pk && type == "INTEGER") { field.Type = esriFieldType.esriFieldTypeOID; m_OIDFieldName = field.Name; }
                    else if (type == "POLYGON" || type == "POLYLINE" || type == "POINT")
                    {
                        field.Type = esriFieldType.esriFieldTypeGeometry;
                        field.GeometryType = type == "POLYGON" ? esriGeometryType.esriGeometryPolygon
                            : type == "POLYLINE" ? esriGeometryType.esriGeometryPolyline : esriGeometryType.esriGeometryPoint;
                        m_ShapeType = field.GeometryType;
                    }
                    else if (type.Contains("SMALLINT")) field.Type = esriFieldType.esriFieldTypeSmallInteger;
                    else if (type.Contains("INT")) field.Type = esriFieldType.esriFieldTypeInteger;
                    else if (type.Contains("REAL") || type.Contains("DOUB") || type.Contains("FLOA") || type.Contains("NUM")) field.Type = esriFieldType.esriFieldTypeDouble;
                    else if (type.Contains("DATE")) field.Type = esriFieldType.esriFieldTypeDate;
                    else field.Type = esriFieldType.esriFieldTypeString;
                    m_Fields.List.Add(field);
                }
            }
            // A missing table throws ArgumentException here, where the engine raises a
            // COMException.
            if (m_Fields.FieldCount == 0) throw new ArgumentException("No such table: " + name);
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        internal SqliteWorkspace SqliteWorkspace
        {
            get { return m_Workspace; }
        }

        internal SqliteFields FieldList
        {
            get { return m_Fields; }
        }

        public IFields Fields
        {
            get { return m_Fields; }
        }

        public int FindField(string Name)
        {
            return m_Fields.FindField(Name);
        }

        public string OIDFieldName
        {
            get { return m_OIDFieldName; }
        }

        public string AliasName
        {
            // Always the table name here; the engine returns a stored alias, which can differ.
            get { return m_Name; }
        }

        public esriGeometryType ShapeType
        {
            get { return m_ShapeType; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public esriDatasetType Type
        {
            get { return m_ShapeType == esriGeometryType.esriGeometryNull ? esriDatasetType.esriDTTable : esriDatasetType.esriDTFeatureClass; }
        }

        public IWorkspace Workspace
        {
            get { return m_Workspace; }
        }

        /// <summary>
        /// Runs "SELECT * FROM table WHERE clause" and reads the result at once, so rows may be
        /// stored while the cursor is walked.
        /// </summary>
        public ICursor Search(IQueryFilter QueryFilter, bool Recycling)
        {
            // Recycling is ignored: every row is a new object, unlike the engine's recycling
            // cursor, which reuses one row object.
            string sql = "SELECT * FROM " + Quote(m_Name);
            if (QueryFilter != null && QueryFilter.WhereClause.Trim() != string.Empty)
                sql += " WHERE " + QueryFilter.WhereClause;
            SqliteCursor cursor = new SqliteCursor();
            using (SQLiteCommand cmd = new SQLiteCommand(sql, m_Workspace.Connection))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] values = new object[m_Fields.FieldCount];
                    for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                    cursor.Rows.Enqueue(new SqliteRow(this, values));
                }
            }
            return cursor;
        }

        IFeatureCursor IFeatureClass.Search(IQueryFilter Filter, bool Recycling)
        {
            return (SqliteCursor)Search(Filter, Recycling);
        }
    }

    internal class SqliteCursor : ICursor, IFeatureCursor
    {
        internal Queue<SqliteRow> Rows = new Queue<SqliteRow>();

        public IRow NextRow()
        {
            return Rows.Count > 0 ? Rows.Dequeue() : null;
        }

        public IFeature NextFeature()
        {
            return Rows.Count > 0 ? Rows.Dequeue() : null;
        }

        // Rows are written by Store at once, so nothing waits in the cursor.
        public void Flush()
        {
        }
    }

    internal class SqliteRow : IFeature
    {
        internal SqliteTable Table;
        private object[] m_Values;

        public SqliteRow(SqliteTable table, object[] values)
        {
            Table = table;
            m_Values = values;
        }

        /// <summary>
        /// Values come back in the field's type (int, short, double, string); an empty value is
        /// DBNull, and the shape field gives a geometry.
        /// </summary>
        public object get_Value(int Index)
        {
            object value = m_Values[Index];
            SqliteField field = Table.FieldList.List[Index];
            if (value == null || value == DBNull.Value) return DBNull.Value;
            switch (field.Type)
            {
                case esriFieldType.esriFieldTypeOID:
                case esriFieldType.esriFieldTypeInteger: return Convert.ToInt32(value);
                case esriFieldType.esriFieldTypeSmallInteger: return Convert.ToInt16(value);
                case esriFieldType.esriFieldTypeDouble: return Convert.ToDouble(value);
                // Every shape column, polyline and point too, comes back as a polygon holding the
                // stored number, not the engine's matching geometry type.
                case esriFieldType.esriFieldTypeGeometry: return new PolygonClass(Convert.ToDouble(value));
                // Date fields fall here and come back as text; the engine gives a DateTime.
                default: return value.ToString();
            }
        }

        public void set_Value(int Index, object Value)
        {
            IArea area = Value as IArea;
            // A geometry is kept as its area only, so reading it back gives a new polygon, whereas
            // the engine keeps the geometry that was set.
            m_Values[Index] = area != null ? area.Area : Value;
        }

        public IGeometry Shape
        {
            get
            {
                int index = Table.FieldList.List.FindIndex(f => f.Type == esriFieldType.esriFieldTypeGeometry);
                return index < 0 ? null : get_Value(index) as IGeometry;
            }
        }

        /// <summary>
        /// Writes every field back to the row with the same object ID.
        /// </summary>
        public void Store()
        {
            int oidIndex = Table.FindField(Table.OIDFieldName);
            List<string> sets = new List<string>();
            using (SQLiteCommand cmd = new SQLiteCommand(Table.SqliteWorkspace.Connection))
            {
                for (int i = 0; i < m_Values.Length; i++)
                {
                    if (i == oidIndex) continue;
                    sets.Add(SqliteTable.Quote(Table.FieldList.List[i].Name) + "=@p" + i);
                    cmd.Parameters.AddWithValue("@p" + i, m_Values[i]);
                }
                cmd.Parameters.AddWithValue("@oid", m_Values[oidIndex]);
                cmd.CommandText = "UPDATE " + SqliteTable.Quote(Table.Name) + " SET " + string.Join(",", sets.ToArray())
                    + " WHERE " + SqliteTable.Quote(Table.OIDFieldName) + "=@oid";
                cmd.ExecuteNonQuery();
            }
        }
    }
}
