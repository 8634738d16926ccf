/*
 * Holds the settings for one column of a target table: which source sheets and columns feed it,
 * how its value is processed, how codes are swapped through an option table, and any constant or
 * pattern-table value. TransProcessInfo.Initalize creates one per attributed child of a DataTable
 * element and fills it from that element's attributes. Every list starts empty and every string
 * starts as "", so an absent attribute reads as empty rather than null. Only ConstValue starts
 * null, and RefShetKey starts at -1.
 */
using System.Collections.Generic;

namespace SourceDataStruct.SourceModel
{    
    // 目标数据库表列结构
    public class TabColumn
    {   
        private string _name="";
        
        // 当前目标表字段的通过来源数据表获取的信息集
        private List<int> _sheetId=new List<int>();
        private string _colId="";
        private string _colType="";
        private string _colMethod="";
        /// <summary>
        /// Stays -1 unless a refShetKeyField attribute is present, whose one-based value is stored
        /// minus one, so "2" gives 1.
        /// </summary>
        private short _refShetKey=-1;
        private bool _notComeBack = false;  // 是否需要回传,即当目标库有自增长ID时需要回传
        // 下面为参照置换选项表时所需
        private string _optTableName = "";
        private List<string> _optFieldNames = new List<string>(); 
        private short _optCodePoint = 0;   // 非参照选项表时选项表中的代码为编码字段时的节点， 参照选项表时，为选项表中需要替配的列
        private List<string> _optRefFieldPair = new List<string>(); // 此选项时，当选项表为与编码字段相对应的文本时需指定的 选项表文本列名 与 源表待替换列字段 用于查询
        private short _optRefWhereValPoint = 0; // 用于 _optRefFieldPair 中传入value项的指定位置
        private List<string> _backColIdLis=new List<string>();
        /// <summary>
        /// Filled from appendixString without removing empty items, so each position in the
        /// attribute keeps its slot; "a;;b" gives three items with an empty middle one.
        /// </summary>
        private List<string> _appendixStrLis=new List<string>();
        private List<int> _valueShetIds=new List<int>();
        private List<string> _valueTypeLis=new List<string>();
        private object _constValue; // 常数列的常量值
        private string _patternTableRef = ""; // 模版值时 此列的值设置同样来自于指定表的相同列中的指定行

        public TabColumn() { }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<int> SourceSheetId
        {
            get { return _sheetId; }
            set { _sheetId = value; }
        }

        public string SourceColId
        {
            get { return _colId; }
            set { _colId = value; }
        }

        public string ColType
        {
            get { return _colType; }
            set { _colType = value; }
        }

        public string ColProMethod
        {
            get { return _colMethod; }
            set { _colMethod = value; }
        }

        public List<int> ValueSourceSheetIds
        {
            get { return _valueShetIds; }
            set { _valueShetIds = value; }
        }

        public List<string> ValueTypeLis
        {
            get { return _valueTypeLis; }
            set { _valueTypeLis = value; }
        }

        /// <summary>
        /// 参照置换表时 指定作为确定查询唯一性的查询入参的值节点 
        /// </summary>
        public short RefShetKey
        {
            get { return _refShetKey; }
            set { _refShetKey = value; }
        }

        /// <summary>
        /// 返回型数据 输出Excel是时，源列 以一维数组列表存储
        /// </summary>
        public List<string> BackSourceColIdLis
        {
            get { return _backColIdLis; }
            set { _backColIdLis = value; }
        }

        public List<string> AppendixStringLis
        {
            get { return _appendixStrLis; }
            set { _appendixStrLis = value; }
        }

        // 是否需要回填
        public bool NotComeBack
        {
            // Defaults to false and changes only when the notComeBack attribute parses as a bool,
            // so text like "yes" leaves it false.
            get { return _notComeBack; }
            set { _notComeBack = value; }
        }

        // 参照选项表的表名
        public string OptionTable
        {
            get { return _optTableName; }
            set { _optTableName = value; }
        }

        // 参照选项表的字段名
        public List<string> OptionFieldLis
        {
            get { return _optFieldNames; }
            set { _optFieldNames = value; }
        }

        // 参照选项表的置代码的节点 从1开始
        public short OptionCodePoint
        {
            // Stored exactly as parsed from optionCodePoint, not shifted to zero-based like the
            // sheet indexes; unparsable text leaves 0.
            get { return _optCodePoint; }
            set { _optCodePoint = value; }
        }

        // 参照文本型选项时 ，选项表的对应文本列名  源表的对应文本列名
        public List<string> OptionRefFieldPair
        {
            get { return _optRefFieldPair; }
            set { _optRefFieldPair = value; }
        }

        // 参照文本型选项表，且参照目标为 开始值或结束值时指定 需要替换的 选项的 节点 从1开始
        public short OptionRefWhereValPoint
        {
            get { return _optRefWhereValPoint; }
            set { _optRefWhereValPoint = value; }
        }

        public string PatternTableRef
        {
            get { return _patternTableRef; }
            set { _patternTableRef = value; }
        }

        /// <summary>
        /// When loaded from the template it holds the raw valueConst string, such as "5" rather
        /// than a number, and it stays null when that attribute is absent.
        /// </summary>
        public object ConstValue { get => _constValue; set => _constValue = value; }
    }
}
