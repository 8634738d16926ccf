/*
 * Holds a relative options path and an ordered list of table entries, each pairing a table name
 * with an editable code pattern. Callers add tables through OptDbTables, because the class hands
 * out the list itself. The string indexer then finds a table by name.
 */
using System.Collections.Generic;

namespace SourceDataStruct
{
    public class OptionsDbInfo
    {
        private readonly List<OptTableInfo> _optTableLis;
        private string _optDbRelativePath = "";
        public OptionsDbInfo(string optRelPath)
        {
            _optTableLis = new List<OptTableInfo>();
            // The path is assigned only here, because its setter is private.
            OptDbRelativePath = optRelPath;
        }
        public string OptDbRelativePath
        {
            get { return _optDbRelativePath; }
            private set { _optDbRelativePath = value; }
        }
        public List<OptTableInfo> OptDbTables
        {
            // This is the live list, so anything a caller adds or removes shows up in later
            // indexer lookups.
            get { return _optTableLis; }
        }
        /// <summary>
        /// Linear scan using ordinal string equality. With duplicate names the first match wins. It
        /// returns null when nothing matches or the list is empty.
        /// </summary>
        public OptTableInfo this[string tableName]
        {
            get
            {
                foreach (OptTableInfo item in OptDbTables)
                {
                    if (item.OptTableName == tableName)
                        return item;
                }
                return null;
            }
        }
    }
    public class OptTableInfo
    {
        private string _tabName = "";
        private string _codePattern = "";
        public OptTableInfo(string optTableName)
        {
            OptTableName = optTableName;
        }
        public string OptTableName
        {
            get { return _tabName; }
            private set { _tabName = value; }
        }
        public string CodePattern
        {
            get { return _codePattern; }
            set { _codePattern = value; }
        }
    }
    
}
