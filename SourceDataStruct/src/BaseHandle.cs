using System.Linq;
using NPOI.SS.UserModel;

namespace SourceDataStruct
{
    /// <summary>
    /// Helpers of the Excel import: column letters and numbers (zero-based, A = 0), empty rows,
    /// and code patterns.
    /// </summary>
    public static class BaseHandle
    {
        // 0 gives "A", 25 "Z", 26 "AA".
        public static string Num_to_letter(int num)
        {
            string letters = "";
            for (num++; num > 0; num = (num - 1) / 26)
                letters = (char)('A' + (num - 1) % 26) + letters;
            return letters;
        }

        // "A" gives 0, "Z" 25, "AA" 26.
        public static int Letter_to_num(string letters)
        {
            int num = 0;
            foreach (char c in letters.Trim().ToUpper())
                num = num * 26 + (c - 'A' + 1);
            return num - 1;
        }

        // A missing row, or one whose cells hold only blanks, is empty.
        public static bool IsEmptyRow(IRow row)
        {
            return row == null || row.Cells.All(cell => cell.ToString().Trim() == "");
        }

        // The value written over the start of the pattern: pattern "000000", value "1101" gives
        // "110100". A value as long as the pattern or longer is kept as it is.
        public static string OverrideOriginStr(string pattern, string value)
        {
            if (value.Length >= pattern.Length)
                return value;
            return value + pattern.Substring(value.Length);
        }
    }
}
