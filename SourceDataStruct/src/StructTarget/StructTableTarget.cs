/*
 * Models one output table as an ordered list of column models and builds SQL text from it. It
 * produces two create statements, one using IF NOT EXISTS and one in the mdb form, plus the
 * parenthesised column list for inserts. The order of ColumnTargetList is the order used in every
 * generated statement, and column names are matched exactly.
 */
using System.Collections.Generic;
using System.Text;

namespace SourceDataStruct.StructTarget
{
    public class StructTableTarget
    {
        private string _tabName;
        private List<StructColumnTarget> _columnList=new List<StructColumnTarget>();

        public StructTableTarget(string TableName)
        {
            this.TableName=TableName;
        }
        
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
            get { return _tabName; }
            set { _tabName=value; }
        }

        /// <summary>
        /// 添加一个列 若已存在则会返回 false 代替抛出异常 其他情况返回 true
        /// </summary>
        /// <param name="newColumnTarget"></param>
        public bool AddColumnItem(StructColumnTarget newColumnTarget)
        {
            // Uses the name indexer, so a second column with the same exact name is refused and
            // the list keeps the first one.
            if (this[newColumnTarget.ColumnName]==null)
            {
                ColumnTargetList.Add(newColumnTarget);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 列属性列表
        /// </summary>
        public List<StructColumnTarget> ColumnTargetList
        {
            get { return _columnList; }
        }

        /// <summary>
        /// 以列名来创建索引 返回列对象
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public StructColumnTarget this[string columnName]
        {
            get 
            {
                // Returns the first column with exactly this name, or null; the cost of a lookup
                // grows with the number of columns.
                foreach (var perColumn in ColumnTargetList)
                {
                    if (perColumn.ColumnName == columnName)
                        return perColumn;
                }
                                    
                return null;
            }
        }
        

        /// <summary>
        /// 清空所有列上的值信息
        /// </summary>
        public void ClearAllColumnValueData()
        {
            foreach (var perColumn in ColumnTargetList)
            {
                // Only the values are cleared; names, types and primary-key flags stay, so the
                // same structure can take new values.
                perColumn.DataValue=null;
            }
        }

        public bool IsEmptyValue
        {
            get
            {
                // True when no column holds a value, which includes a table with no columns; a
                // single non-null DataValue makes it false.
                bool result=true;
                foreach (var perColumn in ColumnTargetList)
                {
                    if (perColumn.DataValue!=null)
                    {
                        result = false;
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 获取创建当前表的sql语句
        /// </summary>
        /// <returns></returns>
        public string GetCreateTableSqlStr()
        {
            StringBuilder sb = new StringBuilder();
            // IF NOT EXISTS means running this against a database that already has the table
            // leaves that table unchanged.
            sb.Append("create table IF NOT EXISTS ");
            sb.Append(this.TableName);
            sb.Append(" ( ");

            foreach (var perColumn in ColumnTargetList)
            {
                sb.Append(perColumn.ColumnName);
                // Each column's DataType must be set, because its ToString text picks the SQL
                // type. Boolean maps to BOOLEAN, Int32 to int, Double to numeric(10,3), String to
                // TEXT, Int64 to INTEGER, byte arrays to BLOB, and anything else to TEXT.
                switch (perColumn.DataType.ToString())
                {
                    case "bool":
                    case "System.Boolean":
                        sb.Append(" BOOLEAN");
                        break;
                    case "int":
                    case "System.Int32":
                        sb.Append(" int");
                        break;
                    case "double":
                    case "System.Double":
                        sb.Append(" numeric(10,3)");
                        break;
                    case "string":
                    case "System.String":
                        sb.Append(" TEXT");
                        break;
                    case "Int64":
                    case "System.Int64":
                        sb.Append(" INTEGER");
                        break;
                    case "Byte[]":
                    case "System.Byte[]": 
                        sb.Append(" BLOB");
                        break;
                    default:
                        sb.Append(" TEXT");
                        break;
                }
                
                if(perColumn.PrimaryKey)
                    sb.Append(" primary key");
                sb.Append(",");
            }

            // Drops the comma left after the last column; with no columns there is none to drop.
            // For id as Int64 primary key and name as String on table t, the result is: create
            // table IF NOT EXISTS t ( id INTEGER primary key,name TEXT ) .
            if(ColumnTargetList.Count>0) sb.Remove(sb.Length-1,1);
            sb.Append(" ) ");
            return sb.ToString();
        }

        public string GetCreateMdbTableSqlStr()
        {
            StringBuilder sb = new StringBuilder();
            // Has no IF NOT EXISTS clause, unlike GetCreateTableSqlStr.
            sb.Append("create table ");
            sb.Append(this.TableName);
            sb.Append(" ( ");

            foreach (var perColumn in ColumnTargetList)
            {
                sb.Append(perColumn.ColumnName);
                // Uses a smaller mapping than GetCreateTableSqlStr: Boolean to Bit, Int32 to Int,
                // Double to Float. String, Int64, byte arrays and every other type map to Text.
                switch (perColumn.DataType.ToString())
                {
                    case "bool":
                    case "System.Boolean":
                        sb.Append(" Bit");
                        break;
                    case "int":
                    case "System.Int32":
                        sb.Append(" Int");
                        break;
                    case "double":
                    case "System.Double":
                        sb.Append(" Float");
                        break;
                    case "string":
                    case "System.String":
                        sb.Append(" Text");
                        break;
                    default:
                        sb.Append(" Text");
                        break;
                }
                
                if(perColumn.PrimaryKey)
                    sb.Append(" primary key");
                sb.Append(",");
            }

            if(ColumnTargetList.Count>0) sb.Remove(sb.Length-1,1);
            sb.Append(" ) ");
            return sb.ToString();
        }

        /// <summary>
        /// 获取插入所有列中的语句字符串
        /// </summary>
        /// <returns></returns>
        public string GetInsertAllColumnStr()
        {
            StringBuilder sb=new StringBuilder();
            sb.Append("(");
            foreach (var perColumn in ColumnTargetList)
            {
                sb.Append(perColumn.ColumnName);
                sb.Append(",");
            }
            
            // Gives (a,b) for columns a and b, and () when the table has no columns; the order
            // follows ColumnTargetList.
            if(ColumnTargetList.Count>0) sb.Remove(sb.Length-1,1);
            sb.Append(")");
            return sb.ToString();
        }

    }
}
