namespace SourceDataStruct
{
    /// <summary>
    /// Value transforms of the Excel import: a rule column's proMethod names a public static
    /// method here that takes the cell text and returns the value to store. The shipped
    /// Template/ExcelTrans.xml names none.
    /// </summary>
    public static class BaseProcess
    {
    }
}
