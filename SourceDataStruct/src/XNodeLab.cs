/*
 * Holds a shared set of compile-time string and char constants, most of them labels such as
 * ResultExcel, SourceSheet and DataTable, along with separator and operator characters. Because
 * every member is const, its value is copied into each compiled caller, so changing a value
 * requires rebuilding every assembly that uses it.
 */
namespace SourceDataStruct
{
    public static class XNodeLab
    {
        /// <summary>
        /// XML names are case-sensitive, so these label values must match the documents character
        /// for character.
        /// </summary>
        public const string _rootNode = "ResultExcel";
        public const string _sourceSheetNodName = "SourceSheet";
        public const string _tableNodName = "DataTable";
        public const string _optDbNodName = "OptionsDb";
        //---------文件相对路径nod及属性-----------
        public const string _relativePath = "relativePath";
        //---------数据库及表配置nod----------
        public const string _optDbPatternTable = "PatternTable";
        //---------数据库编码格式nod----------
        public const string _optCodePattern = "codePattern";
        public const string _optTable = "optionTable";
        public const string _optFields = "optionFields";
        public const string _optCodePoint = "optionCodePoint";
        /// <summary>
        /// Declared as a char rather than a string, unlike most labels here, so it fits APIs that
        /// take a single character.
        /// </summary>
        public const char _optFillOneChar = '0';
        /// <summary>
        /// Holds the same single-quote text as _strValueProfix, but the two are separate constants,
        /// so changing one leaves the other unchanged.
        /// </summary>
        public const string _optCodeIsStrChar = "'";

        public const string _nodName = "name";
        public const string _globRowIdName = "globalRowId";

        //===表头节点名=[新]=====
        public const string _sourceHeaderShet = "Sheet";
        /// <summary>
        /// The value is all lowercase, unlike the camel-case labels nearby, and that exact case
        /// matters when matching names.
        /// </summary>
        public const string _shetTableId = "id";
        public const string _sourceRowStart = "rowstart";
        public const string _keyLabel = "keys";
        public const string _setConstColsLab = "setConstCols";
        public const string _setConstValuesLab = "setConstValues";

        public const string _whereIndex = "whereIndex";

        public const string _whereValue = "whereValue";
        //-----end----[新]=====

        //-----源表中标示 sh 工作表ID  col表列ID ----
        public const string _sourceSh = "sourceSh";

        public const string _sourceCol = "sourceCol";

        public const string _backSourceCol = "backSourceCol";
        
        ///<summary>数据末尾添加内容列名标签</summary>
        public const string _appendixStrLab = "appendixString";
        ///<summary>结果不返回至源文件</summary>
        public const string _notComeBackLab = "notComeBack";
        ///<summary>列处理方法</summary>
        public const string _colProMethod = "proMethod";
        ///<summary>记录分割符</summary>
        public const string _proMethodSplit = "2";


        /// <summary>引用表标签</summary>
        public const string _optRefTableAttri = "refPatternTable";
        /// <summary>列类型-数据类型(dt)</summary>
        public const string _colType = "type";

        /// <summary>列类型数据类型-全局递增串</summary>
        public const string _colGlobIdType = "globalId";
        /// <summary>列类型数据类型-引用列，以此列查找共用表</summary>
        public const string _refFieldType = "ref";

        ///<summary>引用字段下的 相对import表中的引用表标签</summary>
        public const string _refShetKeyFieldLab = "refShetKeyField";
        ///<summary>源表中索引下表及类型以分号分开</summary>
        public const string _valueSourceIndexsLab = "valueSourceIndexs";
        ///<summary>多个索引情况下的类型分号;分开</summary>
        public const string _valueSourceTypesLab = "valueTypes";
        ///<summary>值项下 常量标签</summary>
        public const string _valueConstValueLab = "valueConst";

        ///<summary>引用配置</summary>
        public const string _optRefFieldPair = "optRefFieldPair";
        ///<summary>引用值-新配置</summary>
        public const string _optRefValuePoint = "optRefValuePoint";
        ///<summary>列配置-多索引下:分割符</summary>
        public const char _splitChar = ';';
        ///<summary>列配置-多索引-常量分割符</summary>
        public const string _strValueProfix = "'";

        public const string _DefTabTELSAVELName = "DefTabTELSAVEL";

        public const string _RygidStartLabel = "rygidStart";

        /// <summary>
        /// The four operator symbols below are one-character strings rather than chars, so they
        /// must be compared with string equality, not against a char value.
        /// </summary>
        public const string _plusSign = "+";
        public const string _minusSign = "-";
        public const string _multiply = "*";
        public const string _divisionSign = "/";
    }
}
