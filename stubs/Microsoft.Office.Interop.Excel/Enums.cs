// Stand-in for Excel's Xl* enumerations (Microsoft.Office.Interop.Excel), with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152
    }

    public enum XlVAlign
    {
        xlVAlignCenter = -4108,
        xlVAlignTop = -4160
    }

    public enum XlOrientation
    {
        xlDownward = -4170,
        xlUpward = -4171,
        xlVertical = -4166
    }
}
