/*
 * Converts bound values in both directions according to the converter parameter: "NUMBER" turns
 * the value's text into a double, and "STRING" turns it into its text. Convert and ConvertBack run
 * the same steps, so a round trip applies the same mapping twice.
 */
using System;
using System.Windows.Data;

namespace EngineBase.Controls
{
    public class FieldValueConvertor : IValueConverter
    {
         public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null values, and any parameter other than the two names, pass through unchanged.
            object ret = value;
            if (value != null)
            {
                string paraStr=parameter.ToString();
                switch(paraStr)
                {
                    case "NUMBER":
                        {
                            // Empty text maps to 0 instead of being parsed; for example, an empty
                            // string becomes 0 while "3.5" becomes 3.5.
                            if (!string.IsNullOrEmpty(value.ToString()))
                            {

                                // Text that is not a number makes double.Parse throw a
                                // FormatException, which is not caught here.
                                double temp = double.Parse(value.ToString());
                                ret = temp;
                            }
                            else
                                ret = 0;
                            break;
                        }
                    case "STRING":
                        {
                            string temp = value.ToString();
                            ret = temp;
                            break;
                        }
                }
            
            }



            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object ret = value;
            if (value != null)
            {
                string paraStr = parameter.ToString();
                switch (paraStr)
                {
                    case "NUMBER":
                        {
                            if (!string.IsNullOrEmpty(value.ToString()))
                            {

                                double temp = double.Parse(value.ToString());
                                ret = temp;
                            }
                            else
                                ret = 0;
                            break;
                        }
                    case "STRING":
                        {
                            string temp = value.ToString();
                            ret = temp;
                            break;
                        }
                }

            }



            return ret;
        }
    }
}
