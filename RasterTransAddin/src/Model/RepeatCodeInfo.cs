/*
 * Collects, for one table, a list of code values and a list of ids described as their
 * counterparts. The table name is fixed at construction. Both lists start empty and the setters
 * replace them outright; nothing here keeps their lengths equal.
 */
using System.Collections.Generic;

namespace RasterTransAddin.Model
{
    public class RepeatCodeInfo
    {
        private string m_tabName;
        private List<string> m_codValList = new List<string>();//编码值列表
        private List<int> m_rygidList = new List<int>();//对应编码ID列表

        
        public RepeatCodeInfo(string tabname)
        {
            m_tabName = tabname;
        }

        public string TableName
        {
            get
            {
                return m_tabName;
            }
        }

        public List<string> CodeValueList
        {
            get 
            {
                return m_codValList;
            }
            set
            {
                m_codValList = value;
            }
        }

        public List<int> RygidList
        {
            get
            {
                return m_rygidList;
            }
            set
            {
                m_rygidList = value;
            }
        }
    }
}
