/*
 * Data holders for reading a spreadsheet source. They hold a global row id column name, which
 * defaults to a fixed string, and a list of per-sheet settings: sheet id, start row, key columns
 * and constant columns with their values.
 */
using System.Collections.Generic;

namespace SourceDataStruct.SourceModel
{
    public class OriginExcelInfo
    {
        #region ==
        private string _globalRowId = "rygid";
        public string GlobalRowId { get { return _globalRowId; } set { _globalRowId = value; } }
        private readonly List<SourceSheetInfo> _sourceSheetList = new List<SourceSheetInfo>();
        public List<SourceSheetInfo> SourceSheetList { get { return _sourceSheetList; } }
        #endregion
    }
    public class SourceSheetInfo
    {
        #region ==
        /// <summary>
        /// SheetId and RowStart stay -1 until a caller assigns them.
        /// </summary>
        private int _sheetId = -1; public int SheetId { get { return _sheetId; } set { _sheetId = value; } }
        private int _rowStart = -1; public int RowStart { get { return _rowStart; } set { _rowStart = value; } }
        /// <summary>
        /// Unlike ConstCols and ConstValues, which start as empty lists, KeysList is null until it
        /// is set, so readers must check for null.
        /// </summary>
        private List<int> _keysList;
        public List<int> KeysList { get { return _keysList; } set { _keysList = value; } }
        private List<int> _constCols = new List<int>(); public List<int> ConstCols { get { return _constCols; } set { _constCols = value; } }
        /// <summary>
        /// Nothing in this class ties ConstValues' length to ConstCols'.
        /// </summary>
        private List<string> _constValues = new List<string>(); public List<string> ConstValues { get { return _constValues; } set { _constValues = value; } }
        #endregion
    }
}
