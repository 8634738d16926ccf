using System;
using System.Collections;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace FoundationControlsClsLib
{
    /// <summary>
    /// 获取字段的唯一值
    /// </summary>
    public class GetUniqueValue
    {
        /// <summary>
        /// The distinct values of fieldName in the rows that match filter, in ascending order, as
        /// FieldDomainValueItemObj items; a text field's value is quoted in the item's filter.
        /// Empty values are left out.
        /// </summary>
        public ArrayList GetFieldDomainValue(ITable table, string fieldName, string filter)
        {
            List<ITable> tables = new List<ITable>();
            tables.Add(table);
            return GetFieldDomainValue(tables, fieldName, filter);
        }

        /// <summary>
        /// The same over several tables: a value found in any of them is listed once.
        /// </summary>
        public ArrayList GetFieldDomainValue(List<ITable> tables, string fieldName, string filter)
        {
            SortedDictionary<object, FieldDomainValueItemObj> items = new SortedDictionary<object, FieldDomainValueItemObj>();
            foreach (ITable table in tables)
            {
                int index = table.FindField(fieldName);
                if (index < 0) continue;
                esriFieldType type = table.Fields.get_Field(index).Type;
                IQueryFilter queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = filter;
                queryFilter.SubFields = fieldName;
                ICursor cursor = table.Search(queryFilter, false);
                IRow row;
                while ((row = cursor.NextRow()) != null)
                {
                    object value = row.get_Value(index);
                    if (value == null || value == DBNull.Value || value.ToString() == string.Empty || items.ContainsKey(value)) continue;
                    object realValue = type == esriFieldType.esriFieldTypeString ? "'" + value + "'" : value;
                    items.Add(value, new FieldDomainValueItemObj(realValue, value.ToString(), fieldName));
                }
            }
            return new ArrayList(items.Values);
        }

        public ArrayList GetUniqueValueArr(ITable table, string fieldName)
        {
            return GetFieldDomainValue(table, fieldName, string.Empty);
        }
    }
}
