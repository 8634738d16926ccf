// Stand-in for Excel's Worksheet, Range, Font and Interior (Microsoft.Office.Interop.Excel, a host
// program): rows and columns count from 1 as in Excel and are handed on to an NPOI sheet.
using System;
using System.Collections.Generic;
using System.Globalization;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal Workbook Book;
        internal ISheet Sheet;
        private HashSet<int> m_FitColumns = new HashSet<int>();
        private bool m_FitAll;

        internal Worksheet(Workbook book, ISheet sheet)
        {
            Book = book;
            Sheet = sheet;
        }

        /// <summary>
        /// Every cell of the sheet; formats set on it reach the cells that hold something.
        /// </summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, Range.MaxRows, Range.MaxColumns, true); }
        }

        /// <summary>
        /// The smallest range holding both corners; each is a Range or an address like "A1".
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            Range first = ToRange(Cell1);
            Range second = Cell2 == null || Cell2 == Type.Missing ? first : ToRange(Cell2);
            return new Range(this, Math.Min(first.Row, second.Row), Math.Min(first.Column, second.Column),
                Math.Max(first.LastRow, second.LastRow), Math.Max(first.LastColumn, second.LastColumn), false);
        }

        private Range ToRange(object cell)
        {
            Range range = cell as Range;
            if (range != null) return range;
            CellRangeAddress address = CellRangeAddress.ValueOf((string)cell);
            return new Range(this, address.FirstRow + 1, address.FirstColumn + 1, address.LastRow + 1, address.LastColumn + 1, false);
        }

        /// <summary>
        /// AutoFit is done when the workbook is saved, once all values are in.
        /// </summary>
        internal void AddFitColumns(int first, int last, bool all)
        {
            if (all) m_FitAll = true;
            else for (int c = first; c <= last; c++) m_FitColumns.Add(c - 1);
        }

        internal void FitColumns()
        {
            if (m_FitAll)
            {
                for (int r = Sheet.FirstRowNum; r <= Sheet.LastRowNum; r++)
                {
                    IRow row = Sheet.GetRow(r);
                    if (row != null) for (int c = 0; c < row.LastCellNum; c++) m_FitColumns.Add(c);
                }
            }
            foreach (int c in m_FitColumns) Sheet.AutoSizeColumn(c);
        }
    }

    public class Range
    {
        internal const int MaxRows = 65536;
        internal const int MaxColumns = 256;
        private Worksheet m_Sheet;
        private int m_Row, m_Column, m_LastRow, m_LastColumn;
        private bool m_Whole;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn, bool whole)
        {
            m_Sheet = sheet;
            m_Row = row;
            m_Column = column;
            m_LastRow = lastRow;
            m_LastColumn = lastColumn;
            m_Whole = whole;
        }

        public int Row
        {
            get { return m_Row; }
        }

        public int Column
        {
            get { return m_Column; }
        }

        internal int LastRow
        {
            get { return m_LastRow; }
        }

        internal int LastColumn
        {
            get { return m_LastColumn; }
        }

        /// <summary>
        /// The cell at (RowIndex, ColumnIndex) counted from this range's top-left cell; setting it
        /// sets that cell's value.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = m_Row + Convert.ToInt32(RowIndex) - 1;
                int c = m_Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(m_Sheet, r, c, r, c, false);
            }
            set { ((Range)this[RowIndex, ColumnIndex]).Value2 = value; }
        }

        public Range Cells
        {
            get { return this; }
        }

        public Range EntireColumn
        {
            // As with Cells, formats set on a whole column reach only the cells that exist at that
            // moment, and cells written later stay plain, unlike Excel's column formats, so values
            // must be written before the column is formatted.
            get { return new Range(m_Sheet, 1, m_Column, MaxRows, m_LastColumn, true); }
        }

        /// <summary>
        /// Gets the top-left cell's value (a double, string or bool; null when empty). Setting
        /// writes every cell; text that reads as a number is stored as a number, as Excel does.
        /// </summary>
        public object Value2
        {
            // Excel gives a two-dimensional array for a range of more than one cell, and a
            // formula's result for a formula cell. Here only the top-left value comes back, and a
            // formula cell gives null.
            get
            {
                IRow row = m_Sheet.Sheet.GetRow(m_Row - 1);
                ICell cell = row == null ? null : row.GetCell(m_Column - 1);
                if (cell == null) return null;
                switch (cell.CellType)
                {
                    case CellType.Numeric: return cell.NumericCellValue;
                    case CellType.String: return cell.StringCellValue;
                    case CellType.Boolean: return cell.BooleanCellValue;
                    default: return null;
                }
            }
            set
            {
                foreach (ICell cell in GetCells(true))
                {
                    double number;
                    string text = value as string;
                    if (value == null) cell.SetCellType(CellType.Blank);
                    else if (value is bool) cell.SetCellValue((bool)value);
                    else if (value is DateTime) cell.SetCellValue((DateTime)value);
                    else if (text == null) cell.SetCellValue(Convert.ToDouble(value));
                    else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)) cell.SetCellValue(number);
                    else cell.SetCellValue(text);
                }
            }
        }

        public object NumberFormat
        {
            // This format property and those after it only take a setter here, while Excel's can
            // also be read back.
            set
            {
                short format = m_Sheet.Book.Book.CreateDataFormat().GetFormat((string)value);
                Restyle(s => { s.Format = format; return s; });
            }
        }

        public object HorizontalAlignment
        {
            set
            {
                HorizontalAlignment align;
                switch ((XlHAlign)Convert.ToInt32(value))
                {
                    case XlHAlign.xlHAlignCenter: align = NPOI.SS.UserModel.HorizontalAlignment.Center; break;
                    case XlHAlign.xlHAlignLeft: align = NPOI.SS.UserModel.HorizontalAlignment.Left; break;
                    case XlHAlign.xlHAlignRight: align = NPOI.SS.UserModel.HorizontalAlignment.Right; break;
                    // Any other value, such as Excel's justify or fill, falls back to General
                    // here, whereas Excel applies it.
                    default: align = NPOI.SS.UserModel.HorizontalAlignment.General; break;
                }
                Restyle(s => { s.HAlign = align; return s; });
            }
        }

        public object VerticalAlignment
        {
            set
            {
                VerticalAlignment align;
                switch ((XlVAlign)Convert.ToInt32(value))
                {
                    case XlVAlign.xlVAlignCenter: align = NPOI.SS.UserModel.VerticalAlignment.Center; break;
                    case XlVAlign.xlVAlignTop: align = NPOI.SS.UserModel.VerticalAlignment.Top; break;
                    default: align = NPOI.SS.UserModel.VerticalAlignment.Bottom; break;
                }
                Restyle(s => { s.VAlign = align; return s; });
            }
        }

        /// <summary>
        /// xlVertical stacks the letters (rotation 255 in an .xls), xlUpward and xlDownward turn
        /// the text by 90 degrees.
        /// </summary>
        public object Orientation
        {
            set
            {
                short rotation;
                switch ((XlOrientation)Convert.ToInt32(value))
                {
                    case XlOrientation.xlVertical: rotation = 255; break;
                    case XlOrientation.xlUpward: rotation = 90; break;
                    case XlOrientation.xlDownward: rotation = -90; break;
                    // Excel also takes a whole number of degrees from -90 to 90. Here any number
                    // other than the three constants gives no rotation.
                    default: rotation = 0; break;
                }
                Restyle(s => { s.Rotation = rotation; return s; });
            }
        }

        /// <summary>
        /// Merges the range, together with any merged area it overlaps; one cell is left alone.
        /// </summary>
        public object MergeCells
        {
            set
            {
                // Setting false does nothing here, while in Excel it unmerges the range. A
                // whole-sheet or whole-column range is also left unmerged.
                if (m_Whole || !Convert.ToBoolean(value) || (m_Row == m_LastRow && m_Column == m_LastColumn)) return;
                ISheet sheet = m_Sheet.Sheet;
                CellRangeAddress area = new CellRangeAddress(m_Row - 1, m_LastRow - 1, m_Column - 1, m_LastColumn - 1);
                for (int i = sheet.NumMergedRegions - 1; i >= 0; i--)
                {
                    CellRangeAddress old = sheet.GetMergedRegion(i);
                    if (old.FirstRow > area.LastRow || old.LastRow < area.FirstRow || old.FirstColumn > area.LastColumn || old.LastColumn < area.FirstColumn) continue;
                    area = new CellRangeAddress(Math.Min(old.FirstRow, area.FirstRow), Math.Max(old.LastRow, area.LastRow),
                        Math.Min(old.FirstColumn, area.FirstColumn), Math.Max(old.LastColumn, area.LastColumn));
                    sheet.RemoveMergedRegion(i);
                }
                sheet.AddMergedRegion(area);
            }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public object AutoFit()
        {
            m_Sheet.AddFitColumns(m_Column, m_LastColumn, m_Whole && m_Column == 1 && m_LastColumn == MaxColumns);
            return true;
        }

        internal IEnumerable<object> Values()
        {
            foreach (ICell cell in GetCells(false))
                if (cell.CellType == CellType.Numeric) yield return cell.NumericCellValue;
        }

        internal void Restyle(Func<StyleSpec, StyleSpec> change)
        {
            foreach (ICell cell in GetCells(!m_Whole))
                cell.CellStyle = m_Sheet.Book.Styles.Get(change(m_Sheet.Book.Styles.SpecOf(cell.CellStyle)));
        }

        /// <summary>
        /// The cells of the range; create = false (or a whole-sheet or whole-column range) gives
        /// only the cells that exist.
        /// </summary>
        private List<ICell> GetCells(bool create)
        {
            List<ICell> cells = new List<ICell>();
            ISheet sheet = m_Sheet.Sheet;
            create = create && !m_Whole;
            int lastRow = Math.Min(m_LastRow - 1, create ? m_LastRow - 1 : sheet.LastRowNum);
            for (int r = m_Row - 1; r <= lastRow; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null && !create) continue;
                if (row == null) row = sheet.CreateRow(r);
                for (int c = m_Column - 1; c <= m_LastColumn - 1; c++)
                {
                    if (!create && c >= row.LastCellNum) break;
                    ICell cell = row.GetCell(c);
                    if (cell == null && create) cell = row.CreateCell(c);
                    if (cell != null) cells.Add(cell);
                }
            }
            return cells;
        }
    }

    public class Font
    {
        private Range m_Range;

        internal Font(Range range)
        {
            m_Range = range;
        }

        public object Bold
        {
            set { m_Range.Restyle(s => { s.Bold = Convert.ToBoolean(value); return s; }); }
        }

        public object Size
        {
            // Excel allows fractional sizes such as 10.5, but Convert.ToInt16 rounds them to a
            // whole point here.
            set { m_Range.Restyle(s => { s.Size = Convert.ToInt16(value); return s; }); }
        }
    }

    public class Interior
    {
        private Range m_Range;

        internal Interior(Range range)
        {
            m_Range = range;
        }

        /// <summary>
        /// An Excel colour number (red + green * 256 + blue * 65536), shown as the nearest colour
        /// of the .xls palette in a solid fill.
        /// </summary>
        public object Color
        {
            set { m_Range.Restyle(s => { s.Color = Convert.ToInt32(value) & 0xFFFFFF; s.HasColor = true; return s; }); }
        }
    }
}
