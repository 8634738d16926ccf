/*
 * Builds the header of a statistical report in an Excel sheet. It can do this through Excel
 * Interop, which uses 1-based rows and columns, or through NPOI's HSSF model, which uses 0-based
 * ones. An export entry point first stores the title, the second header text and the row field
 * names in fields. It then writes the row field names across the header row and writes the column
 * tree recursively to their right. Each subtree returns its leaf count, which sets how wide its
 * parent cell is merged, while leaves are merged downward to a row derived from maxLevel. Last,
 * the entry point merges a title across the full width of the first row and puts the second text
 * in the second row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Drawing;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using Color = System.Drawing.Color;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;
using Region = NPOI.SS.Util.Region;

namespace StatisticReportLib
{
    class ExcelProcess
    {
        /// <summary>
        /// Holds the font created by the latest NPOIWriteExcel call. Each call replaces it with a
        /// new font added to the workbook.
        /// </summary>
        private HSSFFont pHSSFont;
        //参数
        private int maxLevel;//最大层数
        //行结构树形结构集合
        private List<string> rowFieldsLis;
        /// <summary>
        /// Title text. Depending on the overload, it goes into the merged first row or into the
        /// single cell of the second row.
        /// </summary>
        private string sheetName;
        /// <summary>
        /// Second header text. The first overload writes it to row 2, and the third overload uses
        /// it as the row 1 title.
        /// </summary>
        private string danwei;
        /// <summary>
        /// Writes a header with a column tree only. Column heads start at row 3, column 1. Their
        /// leaf count sets the width of both the merged title in row 1 and the merged danwei cell
        /// in row 2, and both get the same light orange fill. With three leaves, rows 1 and 2 each
        /// merge A to C. Row 2 is right aligned after the shared writer centred it.
        /// </summary>
        public void ExportExcel(TreeNodeCollection TC, int maxlevel, string shtName,string Danwei, ref Worksheet _Worksheet)
        {
            this.maxLevel = maxlevel;
            this.sheetName = shtName;
            this.danwei = Danwei;
            try
            {
                // Must run before the title, because the title width is the leaf count this call
                // returns.
                int columnCount = WriteColumnHeadCell(TC, 3, 1, ref _Worksheet);
                WriteExcel(1, 1, columnCount, sheetName, ref _Worksheet);
                _Worksheet.get_Range("A1", "A1").Font.Bold = true;
                _Worksheet.get_Range("A1", "A1").Font.Size = 20;
                _Worksheet.get_Range("A1", "A1").Cells.Interior.Color = Color.FromArgb(255, 204, 153).ToArgb();
                _Worksheet.get_Range("A1", "A1").EntireColumn.AutoFit();
                WriteExcel(2, 1, columnCount, danwei, ref _Worksheet);
                _Worksheet.get_Range("A2", "A2").Font.Bold = true;
                _Worksheet.get_Range("A2", "A2").Font.Size = 14;
                _Worksheet.get_Range("A2", "A2").Cells.Interior.Color = Color.FromArgb(255, 204, 153).ToArgb();
                _Worksheet.get_Range("A2", "A2").HorizontalAlignment = XlHAlign.xlHAlignRight;
            }
            catch (Exception ee)
            {
                MessageBox.Show("创建保存Excel文件出错!\r\n原因:" + ee.Message);
            }
        }
        /// <summary>
        /// Writes row fields on the left and the column tree to their right, all starting at row 3.
        /// WriteRowsHeadCell returns the next free column, so two row fields give rowCount 3, and
        /// column heads start in column 3. With four leaves, the title merges rowCount +
        /// columnCount - 1 = 6 columns (A to F). yearStr goes, right aligned, into the single row 2
        /// cell at the last of those columns (F).
        /// </summary>
        public void ExportExcel(TreeNodeCollection TC,string shtName,string yearStr, int in_maxLev, List<string> rowFieldStrLis, ref Worksheet _Worksheet)
        {
            this.sheetName = shtName;
            string danwei = yearStr;
            this.rowFieldsLis = rowFieldStrLis;
            maxLevel = in_maxLev;
            try
            {
                int rowCount = this.WriteRowsHeadCell(rowFieldsLis, 3, 1, ref _Worksheet);
                // Bolds only when at least one row field was written, covering columns 1 to
                // rowCount - 1 of row 3.
                if (rowCount > 1)
                    this.FontBoldExcelCells(3, 1, 3, rowCount - 1, ref _Worksheet);
                int columnCount = WriteColumnHeadCell(TC, 3, rowCount, ref _Worksheet);
                WriteExcel(1, 1, rowCount + columnCount-1, sheetName, ref _Worksheet);
                _Worksheet.get_Range("A1", "A1").Font.Bold = true;
                _Worksheet.get_Range("A1", "A1").Font.Size = 20;
                _Worksheet.get_Range("A1", "A1").Cells.Interior.Color = Color.FromArgb(255, 204, 153).ToArgb();
                WriteExcel(2, rowCount + columnCount - 1, 1, danwei, XlHAlign.xlHAlignRight, ref _Worksheet);
            }
            catch (Exception ee)
            {
                MessageBox.Show("创建保存Excel文件出错!\r\n原因:" + ee.Message);
            }
        }
        /// <summary>
        /// Uses the same layout as the overload above, but danwei becomes the row 1 title and
        /// shtName goes into the right-aligned cell at the end of row 2. This overload also stores
        /// maxlevel and autofits column A.
        /// </summary>
        public void ExportExcel(TreeNodeCollection TC, int maxlevel, string shtName, string Danwei,List<string> rowFieldStrLis, ref Worksheet _Worksheet)
        {
            this.maxLevel = maxlevel;
            this.sheetName = shtName;
            this.danwei = Danwei;
            this.rowFieldsLis = rowFieldStrLis;
            try
            {
                int rowCount = this.WriteRowsHeadCell(rowFieldsLis, 3, 1,ref  _Worksheet);
                if (rowCount > 1)
                    this.FontBoldExcelCells(3, 1, 3, rowCount - 1,ref  _Worksheet);
                int columnCount = WriteColumnHeadCell(TC, 3, rowCount, ref _Worksheet);
                WriteExcel(1, 1, rowCount + columnCount - 1, danwei, ref _Worksheet);
                _Worksheet.get_Range("A1", "A1").Font.Bold = true;
                _Worksheet.get_Range("A1", "A1").Font.Size = 20;
                _Worksheet.get_Range("A1", "A1").Cells.Interior.Color = Color.FromArgb(255, 204, 153).ToArgb();
                _Worksheet.get_Range("A1", "A1").EntireColumn.AutoFit();
                WriteExcel(2, rowCount + columnCount - 1, 1, sheetName, XlHAlign.xlHAlignRight, ref _Worksheet);
            }
            catch (Exception ee)
            {
                MessageBox.Show("创建保存Excel文件出错!\r\n原因:" + ee.Message);
            }
        }
        /// <summary>
        /// Writes each string into its own cell of one row, moving right. It returns the column
        /// after the last one written, which is the start column plus the list count. An empty list
        /// returns the start column unchanged.
        /// </summary>
        public int WriteRowsHeadCell(List<string> rowHeadLis, int writeRowIndx, int writeColumnindx,ref Worksheet _Worksheet)
        {
            foreach (string str in rowHeadLis)
            {
                Range _Range = null;
                _Range = (Range)_Worksheet.get_Range(_Worksheet.Cells[writeRowIndx, writeColumnindx],
                   _Worksheet.Cells[writeRowIndx, writeColumnindx]);
                WriteExcel(_Range, str, false, ref _Worksheet);
                writeColumnindx++;
            }
            return writeColumnindx;
        }
        /// <summary>
        /// Writes the column tree recursively. For each node, it first writes the node's children
        /// one row lower at the same column. Their returned leaf count becomes the width the node's
        /// own cell is merged across, and the column then advances by that width. An empty
        /// collection marks a leaf: the leaf cell is merged downward and reports width 1. Example:
        /// node A with leaf children B and C at row 3 gives B and C one column each in row 4,
        /// merges A over two columns in row 3, and returns 2.
        /// </summary>
        public int WriteColumnHeadCell(TreeNodeCollection rootNodes, int excelRow, int excelColumn, ref Worksheet _Worksheet)
        {

            #region 判断是否含有子节点
            int mergeCellCount = 1;//要合并的列
            if (rootNodes.Count < 1)
            {
                // excelRow is already one below the leaf, so excelRow - 1 is the leaf's own row.
                // The merge runs down to row maxLevel + 1, so maxLevel must be set before this
                // method runs.
                WriteExcelROW(excelRow - 1, excelColumn, mergeCellCount,maxLevel,ref _Worksheet);
                return mergeCellCount;
            }
            #endregion
            //写“列结构”
            int cellCountSum = 0;
            foreach (TreeNode td in rootNodes)
            {
                #region 写数据
                // Children must be written first, because their total width decides this node's
                // merge range.
                mergeCellCount = WriteColumnHeadCell(td.Nodes, excelRow + 1, excelColumn, ref _Worksheet);
                Range _Range = null;
                _Range = (Range)_Worksheet.get_Range(_Worksheet.Cells[excelRow, excelColumn],
                   _Worksheet.Cells[excelRow, excelColumn + mergeCellCount - 1]);
                if (mergeCellCount > 1)
                {
                    _Range.MergeCells = true;
                }
                WriteExcel(_Range, td.Text, false, ref _Worksheet);
                #endregion
                cellCountSum += mergeCellCount;
                excelColumn += mergeCellCount;
            }
            return cellCountSum;
        }
        /// <summary>
        /// Merges one column vertically, from excelRow down to row sd + 1, when the two corner cell
        /// objects differ.
        /// </summary>
        public void WriteExcelROW(int excelRow, int excelColumn, int cellCountSum, int sd, ref Worksheet _Worksheet)
        {
            Range _Range = null;
            object obj_Range1;
            object obj_Range2;
            obj_Range1 = _Worksheet.Cells[excelRow, excelColumn];
            obj_Range2 = _Worksheet.Cells[sd + 1, excelColumn];
            if (obj_Range1 != obj_Range2)
            {
                _Range = (Range)_Worksheet.get_Range(obj_Range1, obj_Range2);
                _Range.MergeCells = true;
            }
        }
        /// <summary>
        /// Merges cellCountSum cells of one row starting at excelColumn, centres them, writes the
        /// value into the top-left cell and autofits the columns. With cellCountSum 1, the range is
        /// just the start cell.
        /// </summary>
        public void WriteExcel(int excelRow, int excelColumn, int cellCountSum, string excelValue, ref Worksheet _Worksheet)
        {
            Range _Range = null;
            object obj_Range1;
            object obj_Range2;
            obj_Range1 = _Worksheet.Cells[excelRow, excelColumn];
            obj_Range2 = _Worksheet.Cells[excelRow, excelColumn + cellCountSum - 1];
            _Range = (Range)_Worksheet.get_Range(obj_Range1, obj_Range2);
            if (cellCountSum > 0)
            {
                _Range.MergeCells = true;
            }
            _Range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            _Range.VerticalAlignment = XlVAlign.xlVAlignCenter;
            _Worksheet.Cells[_Range.Row, _Range.Column] = excelValue;
            _Range.EntireColumn.AutoFit();
        }
        /// <summary>
        /// Works like the overload above, but applies the given horizontal alignment after writing.
        /// It leaves vertical alignment and column width unchanged.
        /// </summary>
        public void WriteExcel(int excelRow, int excelColumn, int cellCountSum, string excelValue, XlHAlign xlHailg, ref Worksheet _Worksheet)
        {
            Range _Range = null;
            object obj_Range1;
            object obj_Range2;
            obj_Range1 = _Worksheet.Cells[excelRow, excelColumn];
            obj_Range2 = _Worksheet.Cells[excelRow, excelColumn + cellCountSum - 1];
            _Range = (Range)_Worksheet.get_Range(obj_Range1, obj_Range2);
            if (cellCountSum > 0)
            {
                _Range.MergeCells = true;
            }
            _Worksheet.Cells[_Range.Row, _Range.Column] = excelValue;
            _Range.HorizontalAlignment = xlHailg;
        }
        /// <summary>
        /// Writes into the top-left cell of an existing range and centres the whole range. Vertical
        /// text is turned on only on request, and the row and column head writers pass false.
        /// </summary>
        public void WriteExcel(Range _Range, string excelValue, bool vertical, ref Worksheet _Worksheet)
        {
            _Range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            _Range.VerticalAlignment = XlVAlign.xlVAlignCenter;
            _Worksheet.Cells[_Range.Row, _Range.Column] = excelValue;
            if(vertical)
                _Range.Orientation = XlOrientation.xlVertical;//垂直方向书写
            _Range.EntireColumn.AutoFit();
        }
        /// <summary>
        /// Centres and bolds the inclusive rectangle between the two corner cells, then autofits
        /// its columns.
        /// </summary>
        public void FontBoldExcelCells(int rangeStartRow, int rangeStartColumn, int rangeStopRow, int rangeStopColumn, ref Worksheet _Worksheet)
        {
            Range _Range = null;
            object obj_Range1;
            object obj_Range2;
            obj_Range1 = _Worksheet.Cells[rangeStartRow, rangeStartColumn];
            obj_Range2 = _Worksheet.Cells[rangeStopRow, rangeStopColumn];
            _Range = (Range)_Worksheet.get_Range(obj_Range1, obj_Range2);
            _Range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            _Range.VerticalAlignment = XlVAlign.xlVAlignCenter;
            _Range.Font.Bold = true;
            _Range.EntireColumn.AutoFit();
        }


        #region 使用NPOI导出数据到Excel中
        /// <summary>
        /// Does the same row-field layout with NPOI and 0-based indices, so row 2 and column 0 here
        /// match row 3 and column 1 in the Interop overloads. With two row fields,
        /// NPOIWriteRowsHeadCell returns 2 and column heads start at column 2. With four leaves,
        /// the title region runs from column 0 to column 5.
        /// </summary>
        public void NPOIExportExcel(TreeNodeCollection TC, string shtName, string yearStr, int in_maxLev, List<string> rowFieldStrLis, ref HSSFSheet _Worksheet)
        {
            this.sheetName = shtName;
            string danwei = yearStr;
            this.rowFieldsLis = rowFieldStrLis;
            maxLevel = in_maxLev;
            try
            {
                int rowCount = this.NPOIWriteRowsHeadCell(rowFieldsLis, 2, 0, ref _Worksheet);
                if (rowCount > 1)
                    this.NPOIFontBoldExcelCells(2, 0, 2, rowCount - 1, ref _Worksheet);
                int columnCount = NPOIWriteColumnHeadCell(TC, 2, rowCount, ref _Worksheet);
                // Creates cell (0,0). The title style below is set on it afterwards, and that
                // lookup needs the row and cell this call creates.
                NPOIWriteExcel(0, 0, rowCount + columnCount - 1, sheetName, ref _Worksheet);

                //样式控制类
                HSSFFont font = _Worksheet.Workbook.CreateFont() as HSSFFont;
                font.Boldweight = (short)FontBoldWeight.Bold;
                font.FontHeightInPoints = 20;
                font.FontName = "宋体";
                HSSFCellStyle c = _Worksheet.Workbook.CreateCellStyle() as HSSFCellStyle;
                c.SetFont(font);
                c.FillForegroundColor = HSSFColor.SkyBlue.Index;
                c.FillPattern = FillPattern.Squares;
                c.FillBackgroundColor = HSSFColor.SkyBlue.Index;
                c.Alignment = HorizontalAlignment.Center;
                c.VerticalAlignment = VerticalAlignment.Center;
                //写入样式
                _Worksheet.GetRow(0).GetCell(0).CellStyle = c;
                // Writes one right-aligned cell in the second row at column rowCount + columnCount
                // - 1. In the example above, that is column 5.
                NPOIWriteExcel(1, rowCount + columnCount - 1, 1, danwei,
                    NPOI.SS.UserModel.HorizontalAlignment.Right, ref _Worksheet);
            }
            catch (Exception ee)
            {
                MessageBox.Show("创建保存Excel文件出错!\r\n原因:" + ee.Message);
            }
        }
        /// <summary>
        /// Writes the row field names into one row from the start column, each with a bold,
        /// centred, wrapping 11-point style. It returns the column after the last name, which
        /// equals the field count when starting at column 0.
        /// </summary>
        public int NPOIWriteRowsHeadCell(List<string> rowHeadLis, int writeRowIndx, int writeColumnindx, ref HSSFSheet _Worksheet)
        {
            //样式控制类
            HSSFFont font = _Worksheet.Workbook.CreateFont() as HSSFFont;
            font.Boldweight = (short)FontBoldWeight.Bold;
            font.FontHeightInPoints = 11;
            font.FontName = "宋体";
            HSSFCellStyle c = _Worksheet.Workbook.CreateCellStyle() as HSSFCellStyle;
            c.SetFont(font);
            c.Alignment = HorizontalAlignment.Center;
            c.VerticalAlignment = VerticalAlignment.Center;
            c.WrapText = true;//自动换行
            IRow Row = _Worksheet.GetRow(writeRowIndx);
            if (Row == null)
            {
                Row = _Worksheet.CreateRow(writeRowIndx);
            }
            foreach (string str in rowHeadLis)
            {
                #region try Cell 结合
                try
                {
                    // GetCell yields null for a cell that does not exist yet, so this call throws
                    // and the catch creates the cell instead.
                    Row.GetCell(writeColumnindx).SetCellValue(str);
                }
                catch
                {
                    Row.CreateCell(writeColumnindx).SetCellValue(str);
                }
                #endregion
                //写数据样式
                Row.GetCell(writeColumnindx).CellStyle = c;
                //设置行宽度自动，此函数执行效率太低
                _Worksheet.AutoSizeColumn(writeColumnindx);
                writeColumnindx++;
            }
            return writeColumnindx;
        }
        /// <summary>
        /// Gives every cell in the inclusive rectangle a new bold, centred style, creating any rows
        /// and cells that do not exist. This style replaces any earlier one on those cells, such as
        /// the wrapping style NPOIWriteRowsHeadCell set.
        /// </summary>
        public void NPOIFontBoldExcelCells(int rangeStartRow, int rangeStartColumn, int rangeStopRow, int rangeStopColumn, ref HSSFSheet _Worksheet)
        {
            //样式控制类
            HSSFCellStyle c = _Worksheet.Workbook.CreateCellStyle() as HSSFCellStyle;
            c.Alignment = HorizontalAlignment.Center;
            c.VerticalAlignment = VerticalAlignment.Center;
            HSSFFont font = _Worksheet.Workbook.CreateFont() as HSSFFont;
            font.Boldweight = (short)FontBoldWeight.Bold;
            font.FontName = "宋体";
            font.FontHeightInPoints = 11;
            c.SetFont(font);
            for (int y = rangeStartRow; y < rangeStopRow + 1; y++)
            {
                IRow Row = _Worksheet.GetRow(y);
                if (Row == null)
                {
                    Row = _Worksheet.CreateRow(y);
                }
                for (int x = rangeStartColumn; x < rangeStopColumn + 1; x++)
                {
                    #region try Cell 结合
                    try
                    {
                        Row.GetCell(x).CellStyle = c;
                    }
                    catch
                    {
                        Row.CreateCell(x).CellStyle = c;
                    }
                    #endregion
                    _Worksheet.AutoSizeColumn(x);
                }
            }
        }
        /// <summary>
        /// Uses the same recursion and return value as WriteColumnHeadCell. Each call, including
        /// the calls for leaves, adds a new font and style to the workbook. A leaf merges its
        /// column from its own row down to row maxLevel (0-based), unless it already sits on that
        /// row.
        /// </summary>
        public int NPOIWriteColumnHeadCell(TreeNodeCollection rootNodes, int excelRow, int excelColumn, ref HSSFSheet _Worksheet)
        {
            //样式控制类
            HSSFFont font = _Worksheet.Workbook.CreateFont() as HSSFFont;
            font.FontName = "宋体";
            font.FontHeightInPoints = 11;
            HSSFCellStyle c = _Worksheet.Workbook.CreateCellStyle() as HSSFCellStyle;
            c.SetFont(font);
            c.Alignment = HorizontalAlignment.Center;
            c.VerticalAlignment = VerticalAlignment.Center;
            #region 判断是否含有子节点
            int mergeCellCount = 1;//要合并的列
            if (rootNodes.Count < 1)
            {
                NPOIWriteExcelROW(excelRow - 1, excelColumn, mergeCellCount, maxLevel, ref _Worksheet);
                return mergeCellCount;
            }
            #endregion
            //写“列结构”
            int cellCountSum = 0;
            foreach (TreeNode td in rootNodes)
            {
                #region 回调函数
                mergeCellCount = NPOIWriteColumnHeadCell(td.Nodes, excelRow + 1, excelColumn, ref _Worksheet);
                #endregion
                #region 写数据Region
                // Region bounds are inclusive, so the last column is excelColumn + mergeCellCount
                // - 1. A width of 1 needs no merge.
                Region region = new Region(excelRow, excelColumn, excelRow, excelColumn + mergeCellCount - 1);
                if (mergeCellCount > 1)
                {
                    _Worksheet.AddMergedRegion(region);
                }
                IRow Row = _Worksheet.GetRow(excelRow);
                if (Row == null)
                {
                    Row = _Worksheet.CreateRow(excelRow);
                }
                #region try Cell 结合
                try
                {
                    Row.GetCell(excelColumn).SetCellValue(td.Text);
                    Row.GetCell(excelColumn).CellStyle = c;
                }
                catch
                {
                    Row.CreateCell(excelColumn).SetCellValue(td.Text);
                    Row.GetCell(excelColumn).CellStyle = c;
                }
                #endregion
                //设置行宽度自动，此函数执行效率太低
                _Worksheet.AutoSizeColumn(excelColumn);
                #endregion
                cellCountSum += mergeCellCount;
                excelColumn += mergeCellCount;
            }
            return cellCountSum;
        }
        /// <summary>
        /// Writes a centred 11-point value at the start of a one-row region and merges the region
        /// when cellCountSum is positive. The region ends at excelColumn + cellCountSum, so it
        /// spans cellCountSum + 1 columns. The title call with 5 therefore covers columns 0 to 5.
        /// </summary>
        public void NPOIWriteExcel(int excelRow, int excelColumn, int cellCountSum, string excelValue, ref HSSFSheet _Worksheet)
        {
            pHSSFont = _Worksheet.Workbook.CreateFont() as HSSFFont;
            pHSSFont.FontName = "宋体";
            pHSSFont.FontHeightInPoints = 11;
            HSSFCellStyle c = _Worksheet.Workbook.CreateCellStyle() as HSSFCellStyle;
            c.SetFont(pHSSFont);
            c.Alignment = HorizontalAlignment.Center;
            c.VerticalAlignment = VerticalAlignment.Center;
            Region region = new Region(excelRow, excelColumn, excelRow, excelColumn + cellCountSum);
            if (cellCountSum > 0)
            {
                _Worksheet.AddMergedRegion(region);
            }
            IRow Row = _Worksheet.GetRow(region.RowFrom);
            if (Row == null)
            {
                Row = _Worksheet.CreateRow(region.RowFrom);
            }
            #region try Cell 结合
            try
            {
                Row.GetCell(region.ColumnFrom).SetCellValue(excelValue);
                Row.GetCell(region.ColumnFrom).CellStyle = c;
            }
            catch
            {
                Row.CreateCell(region.ColumnFrom).SetCellValue(excelValue);
                Row.GetCell(region.ColumnFrom).CellStyle = c;
            }
            #endregion
            //设置行宽度自动，此函数执行效率太低
            _Worksheet.AutoSizeColumn(region.ColumnFrom, true);
        }
        /// <summary>
        /// Works like the overload above, except the region ends at excelColumn + cellCountSum - 1,
        /// so cellCountSum is the column count. The given horizontal alignment replaces centring,
        /// and vertical alignment is not set.
        /// </summary>
        public void NPOIWriteExcel(int excelRow, int excelColumn, int cellCountSum, string excelValue,
            HorizontalAlignment xlHailg, ref HSSFSheet _Worksheet)
        {
            pHSSFont = _Worksheet.Workbook.CreateFont() as HSSFFont;
            pHSSFont.FontName = "宋体";
            pHSSFont.FontHeightInPoints = 11;
            IRow Row = null;//创建行
            HSSFCellStyle c = _Worksheet.Workbook.CreateCellStyle() as HSSFCellStyle;
            c.SetFont(pHSSFont);
            c.Alignment = xlHailg;
            Region region = new Region(excelRow, excelColumn, excelRow, excelColumn + cellCountSum - 1);
            if (cellCountSum > 0)
            {
                _Worksheet.AddMergedRegion(region);
            }
            Row = _Worksheet.GetRow(region.RowFrom);
            if (Row == null)
            {
                Row = _Worksheet.CreateRow(region.RowFrom);
            }
            #region try Cell 结合
            try
            {
                Row.GetCell(region.ColumnFrom).SetCellValue(excelValue);
                Row.GetCell(region.ColumnFrom).CellStyle = c;
            }
            catch
            {
                Row.CreateCell(region.ColumnFrom).SetCellValue(excelValue);
                Row.GetCell(region.ColumnFrom).CellStyle = c;
            }
            #endregion
            //设置行宽度自动，此函数执行效率太低
            _Worksheet.AutoSizeColumn(region.ColumnFrom, true);
        }
        /// <summary>
        /// Writes the same value into every cell of the region, creating missing rows and cells,
        /// and gives them all one shared style. Rotation is set on that shared style object, so in
        /// vertical mode every cell of the region shows 90 degrees.
        /// </summary>
        public void NPOIWriteExcel(Region _Range, string excelValue, bool vertical, ref HSSFSheet _Worksheet)
        {
            pHSSFont = _Worksheet.Workbook.CreateFont() as HSSFFont;
            pHSSFont.FontName = "宋体";
            pHSSFont.FontHeightInPoints = 11;
            HSSFCellStyle c = _Worksheet.Workbook.CreateCellStyle() as HSSFCellStyle;
            c.SetFont(pHSSFont);
            c.Alignment = HorizontalAlignment.Center;
            c.VerticalAlignment = VerticalAlignment.Center;
            for (int y = _Range.RowFrom; y < _Range.RowTo+1;y++ )
            {
                for(int x=_Range.ColumnFrom;x<_Range.ColumnTo+1;x++)
                {
                    #region try Cell 结合
                    try
                    {
                        // Throws when the row or cell is missing. The catch then creates the row
                        // only if GetRow returned null.
                        _Worksheet.GetRow(y).GetCell(x).SetCellValue(excelValue);
                        _Worksheet.GetRow(y).GetCell(x).CellStyle = c;
                    }
                    catch
                    {
                        (_Worksheet.GetRow(y) ?? _Worksheet.CreateRow(y)).CreateCell(x).SetCellValue(excelValue);
                        _Worksheet.GetRow(y).GetCell(x).CellStyle = c;
                    }
                    #endregion
                    if (vertical) _Worksheet.GetRow(y).GetCell(x).CellStyle.Rotation = 90;
                }
            }
            for(int i=_Range.ColumnFrom;i<_Range.ColumnTo+1;i++)
            {
                _Worksheet.AutoSizeColumn(i);
            }
         }
        /// <summary>
        /// Merges one column from excelRow down to row sd. When the two rows are equal, there is
        /// nothing to merge.
        /// </summary>
        public void NPOIWriteExcelROW(int excelRow, int excelColumn, int cellCountSum, int sd, ref HSSFSheet _Worksheet)
        {
            if (excelRow != sd)
                _Worksheet.AddMergedRegion(new Region(excelRow, excelColumn, sd, excelColumn));
        }
        #endregion
    }
}
