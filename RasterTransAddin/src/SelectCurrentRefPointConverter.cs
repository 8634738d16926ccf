/*
 * Turns a nullable bool binding value into one of two display strings for WPF. Only true gives the
 * connected text. ConvertBack returns null, so the binding works one way only.
 */
using System;
using System.Windows.Data;

namespace RasterTransAddin
{
    public class SelectCurrentRefPointConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing to bool? keeps a null source as null, so null falls into the not-connected
            // branch below together with false.
            var ImportValue = (Nullable<bool>)value;
            if (!(ImportValue.HasValue && ImportValue == true))
                return "无连接";
            
                return ImportValue.Value == true ? "已连接" : "无连接";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
