// Stand-in for Excel's Application, Workbooks, Workbook, Sheets and WorksheetFunction
// (Microsoft.Office.Interop.Excel, a host program): workbooks are NPOI HSSF workbooks.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private Workbooks m_Workbooks;
        private WorksheetFunction m_Function = new WorksheetFunction();

        public Application()
        {
            m_Workbooks = new Workbooks();
        }

        public bool DisplayAlerts { get; set; }

        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get { return m_Workbooks; }
        }

        /// <summary>
        /// The sheets of the active (last added) workbook.
        /// </summary>
        public Sheets Sheets
        {
            get { return m_Workbooks[m_Workbooks.Count].Sheets; }
        }

        public WorksheetFunction WorksheetFunction
        {
            get { return m_Function; }
        }

        /// <summary>
        /// Ends Excel: its workbooks are dropped unsaved.
        /// </summary>
        public void Quit()
        {
            m_Workbooks = new Workbooks();
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        private List<Workbook> m_List = new List<Workbook>();

        public int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// 1-based, as in Excel.
        /// </summary>
        public Workbook this[object Index]
        {
            get { return m_List[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>
        /// A new workbook with one empty sheet, "Sheet1"; the template argument is not used.
        /// </summary>
        public Workbook Add(object Template)
        {
            Workbook book = new Workbook();
            m_List.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        internal HSSFWorkbook Book = new HSSFWorkbook();
        internal CellStyles Styles;
        private Sheets m_Sheets;

        public Workbook()
        {
            Styles = new CellStyles(Book);
            m_Sheets = new Sheets(this);
            m_Sheets.Add();
        }

        public Sheets Sheets
        {
            get { return m_Sheets; }
        }

        /// <summary>
        /// Writes the workbook as .xls; columns given to AutoFit are sized now.
        /// </summary>
        public void SaveCopyAs(object Filename)
        {
            foreach (Worksheet sheet in m_Sheets.List) sheet.FitColumns();
            using (FileStream file = new FileStream((string)Filename, FileMode.Create))
            {
                Book.Write(file);
            }
        }
    }

    public class Sheets
    {
        private Workbook m_Book;
        internal List<Worksheet> List = new List<Worksheet>();

        internal Sheets(Workbook book)
        {
            m_Book = book;
        }

        /// <summary>
        /// 1-based, as in Excel.
        /// </summary>
        public object this[object Index]
        {
            get { return List[Convert.ToInt32(Index) - 1]; }
        }

        internal Worksheet Add()
        {
            Worksheet sheet = new Worksheet(m_Book, m_Book.Book.CreateSheet("Sheet" + (List.Count + 1)));
            List.Add(sheet);
            return sheet;
        }
    }

    public class WorksheetFunction
    {
        /// <summary>
        /// Adds the numbers in the ranges and plain numbers given; text and empty cells count
        /// nothing.
        /// </summary>
        public double Sum(object Arg1, object Arg2, object Arg3, object Arg4, object Arg5, object Arg6, object Arg7, object Arg8, object Arg9, object Arg10,
            object Arg11, object Arg12, object Arg13, object Arg14, object Arg15, object Arg16, object Arg17, object Arg18, object Arg19, object Arg20,
            object Arg21, object Arg22, object Arg23, object Arg24, object Arg25, object Arg26, object Arg27, object Arg28, object Arg29, object Arg30)
        {
            double sum = 0;
            object[] args = { Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10, Arg11, Arg12, Arg13, Arg14, Arg15,
                Arg16, Arg17, Arg18, Arg19, Arg20, Arg21, Arg22, Arg23, Arg24, Arg25, Arg26, Arg27, Arg28, Arg29, Arg30 };
            foreach (object arg in args)
            {
                Range range = arg as Range;
                if (range != null)
                {
                    foreach (object value in range.Values())
                        if (value is double) sum += (double)value;
                }
                else if (arg is double || arg is int) sum += Convert.ToDouble(arg);
            }
            return sum;
        }
    }
}
