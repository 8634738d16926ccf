/*
 * Describes one target table: its name, condition indexes and condition values, its columns, and a
 * current index that a caller can set. GetWhereValueString turns the condition values into one
 * semicolon-terminated string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SourceDataStruct.SourceModel
{
    public class SingleTargetTab
    {
        #region ==abtInfo
        private string _name = "";
        public string Name { get { return _name; } set { _name = value; } }
        /// <summary>
        /// Both condition lists are null until assigned.
        /// </summary>
        private List<int> _tabConditIndex; public List<int> TabConditIndex { get { return _tabConditIndex; } set { _tabConditIndex = value; } }
        private List<string> _tabCondition; public List<string> TabCondition { get { return _tabCondition; } set { _tabCondition = value; } }
        
        private readonly List<TabColumn> _tabColumnList = new List<TabColumn>();
        public List<TabColumn> TabColumnList { get { return _tabColumnList; } }

        /// <summary>
        /// Reads only TabCondition and appends ';' after each value, so ["a","b"] gives "a;b;". A
        /// null or empty list gives an empty string.
        /// </summary>
        public string GetWhereValueString()//build where value from index
        {
            StringBuilder whereValStrBuilder = new StringBuilder();
            if (TabCondition != null) TabCondition.ForEach(peConVal => { whereValStrBuilder.Append(peConVal); whereValStrBuilder.Append(';'); });
            return whereValStrBuilder.ToString();
        }
        /// <summary>
        /// This is plain storage, and nothing in this class reads it.
        /// </summary>
        private int _currentIndex;
        public int CurrentIndex { get { return _currentIndex; } set { _currentIndex = value; } }
        #endregion
    }
}
