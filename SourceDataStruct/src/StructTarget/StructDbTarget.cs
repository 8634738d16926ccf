/*
 * Holds the output database connection given at construction, together with the list of table
 * models to write into it, looked up by name.
 */
using System.Collections.Generic;
using System.Data;

namespace SourceDataStruct.StructTarget
{
    /// <summary>
    /// 数据库链接，及其表语句模型类
    /// </summary>
    public class StructDbTarget
    {
        private IDbConnection _DbConn;
        private string _dbConnectStr;  
        

        public IDbConnection DbConnection
        {
            get { return _DbConn; }
            private set { _DbConn = value; }
        }
        
        private List<StructTableTarget> _tabTarList=new List<StructTableTarget>();

        public StructDbTarget(IDbConnection dbTarConn)
        {
            DbConnection=dbTarConn;
        }

        /// <summary>
        /// 添加一个表 ，当存在时返回false,否则返回true
        /// </summary>
        /// <param name="newTableItem"></param>
        /// <returns></returns>
        public bool AddTableItem(StructTableTarget newTableItem)
        {
            // Names are compared exactly, so a duplicate is refused with false. The two tables
            // named here are also refused and never added.
            if (this[newTableItem.TableName] == null && newTableItem.TableName != "android_metadata" && newTableItem.TableName != "sqlite_sequence")
            {
                TableTargetList.Add(newTableItem);
                return true;
            }
            else
                return false;
        }

        public List<StructTableTarget> TableTargetList
        {
            get { return _tabTarList; }
        }

        /// <summary>
        /// 以表名为索引获取相应的表对象信息
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public StructTableTarget this[string tabName]
        {
            // Linear scan that returns the first table with exactly this name, or null when none
            // matches.
            get
            {
                foreach (var perTable in TableTargetList)
                {
                    if (perTable.TableName == tabName)
                        return perTable;
                }
                return null;
            }
        }


        public void ClearAllTableValueData()
        {
            // Resets every column value of every table to null while keeping the tables and
            // columns themselves.
            foreach (StructTableTarget perTable in TableTargetList)
            {
                perTable.ClearAllColumnValueData();
            }
        }
    }
}
