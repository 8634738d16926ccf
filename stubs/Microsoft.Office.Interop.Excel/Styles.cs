// Part of the stand-in for Excel (Microsoft.Office.Interop.Excel): Excel formats each cell on its
// own, an .xls holds a limited number of cell styles, so cells with the same format share one
// NPOI style.
using System.Collections.Generic;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    internal struct StyleSpec
    {
        public HorizontalAlignment HAlign;
        public VerticalAlignment VAlign;
        public short Rotation;
        public bool Bold;
        public short Size;
        public short Format;
        public int Color;
        public bool HasColor;
    }

    internal class CellStyles
    {
        private HSSFWorkbook m_Book;
        private Dictionary<StyleSpec, ICellStyle> m_Styles = new Dictionary<StyleSpec, ICellStyle>();
        private Dictionary<short, StyleSpec> m_Specs = new Dictionary<short, StyleSpec>();
        private Dictionary<string, IFont> m_Fonts = new Dictionary<string, IFont>();

        public CellStyles(HSSFWorkbook book)
        {
            m_Book = book;
        }

        public StyleSpec SpecOf(ICellStyle style)
        {
            StyleSpec spec;
            // A style that was not made here gives a default spec, so changing one format on such
            // a cell drops its other formatting, where Excel would keep the cell's other formats.
            if (style != null && m_Specs.TryGetValue(style.Index, out spec)) return spec;
            spec = new StyleSpec();
            spec.VAlign = VerticalAlignment.Bottom;
            return spec;
        }

        public ICellStyle Get(StyleSpec spec)
        {
            ICellStyle style;
            if (m_Styles.TryGetValue(spec, out style)) return style;
            style = m_Book.CreateCellStyle();
            style.Alignment = spec.HAlign;
            style.VerticalAlignment = spec.VAlign;
            style.Rotation = spec.Rotation;
            style.DataFormat = spec.Format;
            if (spec.Bold || spec.Size > 0) style.SetFont(GetFont(spec.Bold, spec.Size));
            if (spec.HasColor)
            {
                HSSFColor color = m_Book.GetCustomPalette().FindSimilarColor((byte)(spec.Color & 0xFF), (byte)((spec.Color >> 8) & 0xFF), (byte)((spec.Color >> 16) & 0xFF));
                style.FillForegroundColor = color.Indexed;
                style.FillPattern = FillPattern.SolidForeground;
            }
            m_Styles[spec] = style;
            m_Specs[style.Index] = spec;
            return style;
        }

        private IFont GetFont(bool bold, short size)
        {
            string key = bold + "/" + size;
            IFont font;
            if (m_Fonts.TryGetValue(key, out font)) return font;
            font = m_Book.CreateFont();
            font.IsBold = bold;
            if (size > 0) font.FontHeightInPoints = size;
            m_Fonts[key] = font;
            return font;
        }
    }
}
