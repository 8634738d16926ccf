/*
 * Lists the data types an open-file dialog can offer and turns a type, its name or its extension
 * into a dialog filter string. The string constructor tests every enum value both by name and by
 * the extension that Extension gives it, so "txt" and "Text" both give Text. ToFilterString then
 * builds the filter from that same extension, so names and patterns stay consistent.
 */
using System;

namespace EngineBase
{
    /// <summary>
    /// 可打开的数据类型
    /// </summary>
    public enum TypeCanbeOpened
    {
        All,
        Shp,
        Img,
        Mxd,
        Mxt,
        Jpg,
        Tif,
        Tiff,
        Bmp,
        Png,
        Gif,
        Dbf,
        Mdb,
        Gdb,
        Lyr,
        Text,
        Excel
    }

    /// <summary>
    /// 可打开数据类型与打开文件过滤字符串之间的转换。
    /// 类型名（如 "Shp"）与扩展名（如 "shp"、"txt"、"*"）都可转换为类型。
    /// </summary>
    public class TypeCanbeOpenedCls : IDisposable
    {
        private TypeCanbeOpened _type;

        public TypeCanbeOpenedCls(TypeCanbeOpened type)
        {
            _type = type;
        }

        /// <param name="typeOrExtension">类型名或扩展名，不认识的按 All</param>
        public TypeCanbeOpenedCls(string typeOrExtension)
        {
            string str = (typeOrExtension ?? "").Trim();
            // All is the result whenever nothing matches, including for null or blank input.
            _type = TypeCanbeOpened.All;
            foreach (TypeCanbeOpened one in Enum.GetValues(typeof(TypeCanbeOpened)))
            {
                // Values are tried in declaration order and the first match wins; for example
                // "tif" matches Tif by name, and "xls" matches Excel by extension.
                if (string.Equals(one.ToString(), str, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Extension(one), str, StringComparison.OrdinalIgnoreCase))
                {
                    _type = one;
                    break;
                }
            }
        }

        /// <summary>
        /// 转换得到的类型
        /// </summary>
        public TypeCanbeOpened TurnStringToTypeCanbeOpened
        {
            get { return _type; }
        }

        /// <summary>
        /// 过滤字符串 "说明|模式"，如 "Shp文件(*.shp)|*.shp"
        /// </summary>
        public string ToFilterString()
        {
            if (_type == TypeCanbeOpened.All)
                return "所有格式文件(*.*)|*.*";
            string pattern = "*." + Extension(_type);
            // For Text the pattern is "*.txt", which gives "Text文件(*.txt)|*.txt".
            return _type.ToString() + "文件(" + pattern + ")|" + pattern;
        }

        private static string Extension(TypeCanbeOpened type)
        {
            switch (type)
            {
                case TypeCanbeOpened.All:
                    return "*";
                case TypeCanbeOpened.Text:
                    return "txt";
                case TypeCanbeOpened.Excel:
                    return "xls";
                default:
                    // Every other value uses its own name in lower case, so Tiff gives "tiff" and
                    // Gdb gives "gdb".
                    return type.ToString().ToLower();
            }
        }

        /// <summary>
        /// The class holds nothing to release, so Dispose does nothing; it exists so the object can
        /// sit in a using block.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
