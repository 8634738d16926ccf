/*
 * Describes one column of an output table and turns a value into the literal text used in
 * generated SQL statements. A column has a name, a .NET type, a primary-key flag and a current
 * value. ColumnName is fixed at construction, and DataType decides whether a value is quoted.
 */
using System;

namespace SourceDataStruct.StructTarget
{    
    /// <summary>
    /// 列数据模型类
    /// </summary>
    public class StructColumnTarget
    {
        private string _columnName;
        private Type _dataType;
        private string _origCodeValue;              // 封装的原始代码
        private bool _isPrimaryKey = false;
        private object _colValue = null;   // 值为空并不能代表没有值，代表其是一个初值，可能通过后续的业务逻辑进行转换后赋值

        public StructColumnTarget(string ColumnName)
        {
            this.ColumnName = ColumnName;
        }

        public StructColumnTarget(string ColumnName,Type dtType):this(ColumnName)
        {
            DataType=dtType;
        }

        /// <summary>
        /// 列名
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
            private set { _columnName = value; }
        }
        

        /// <summary>
        /// 是否为主键
        /// </summary>
        public bool PrimaryKey
        {
            get { return _isPrimaryKey; }
            set { _isPrimaryKey = value; }
        }
        
        /// <summary>
        /// 值
        /// </summary>
        public object DataValue
        {
            get { return _colValue; }
            set { _colValue=value; }
        }

        /// <summary>
        /// 代码值
        /// </summary>
        public string OrigCodeValue
        {
            get { return _origCodeValue; }
            set { _origCodeValue = value; }
        }

        /// <summary>
        /// 根据自己的自身的信息 返回作为插入 删除  更新等操作语句的值字符串
        /// </summary>
        /// <returns></returns>
        public string GetItselfValueStr()
        {
            // Formats this column's own DataValue with the same rules used for any other value
            // passed in.
            return GetRefValueStr(DataValue);
        }

        public string GetRefValueStr(object refValueObj)
        {
            // Starts as the SQL keyword null, which is what comes back whenever the value's text
            // is empty, so both a null value and "" become null.
            string resStr = "null";
            if(refValueObj==null)
                refValueObj="";

            if (refValueObj.ToString() != "")
                if (DataType != null && DataType.ToString()=="System.String")
                    resStr = $"'{refValueObj.ToString().Replace("'", "''")}'";
                else
                {
                    resStr = refValueObj.ToString();
                    if (String.IsNullOrEmpty(resStr)) resStr = "0";
                }

            return resStr;
        }     

        public string GetRefMdbValueStr(object refValueObj,object DataType)
        {
            // Unlike GetRefValueStr, the type comes from the DataType argument, which hides the
            // property, and an empty value does not become null. With a Text type it gives '', and
            // with a numeric type it gives 0.
            string resStr = "null";
            if(refValueObj==null)
                refValueObj="";
            
            // 对mdb数据库进行值字符串的处理
            if (DataType.ToString().Contains("VarChar") || DataType.ToString().Contains("Text"))
            {
                resStr = $"\'{refValueObj.ToString().Replace("'", "''")}\'";
            }
            else if (DataType.ToString().ToUpper() == "REAL" || DataType.ToString().ToUpper()=="FLOAT" || DataType.ToString().ToUpper()=="DECIMAL"  || DataType.ToString().ToUpper()=="INT" || DataType.ToString().ToUpper()=="SMALLINT" || DataType.ToString().ToUpper()=="INTEGER")
            {
                resStr = refValueObj.ToString();
                if (String.IsNullOrEmpty(resStr)) resStr="0";
            }
            else
            {
                resStr = refValueObj.ToString();
            }

            return resStr;
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public Type DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }
    }
}
