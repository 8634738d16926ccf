/*
 * Converts between plain WGS84 coordinates and the shifted GCJ02 coordinates used by some web
 * maps, in two separate ways. InverseTran sends a longitude and latitude to a web service and
 * reads the first two numbers of its JSON-like reply as the corrected position. transform computes
 * the forward shift locally from two series expansions and converts them to degrees with the
 * static ellipsoid constants. The two paths share no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace RasterTransAddin.WebTileMap
{
    /// <summary>
	/// 网站地图坐标系统：WGS84 => GCJ02火星坐标系 
	/// </summary>
    public class GpsCorrect
    {
        #region 调用链接方式

        /// <summary>
        /// The two placeholders take longitude, then latitude; formatting with the invariant
        /// culture keeps the decimal separator a dot.
        /// </summary>
        static string M_urlFormat = @"http://api.zdoz.net/gcj2wgs.aspx?lng={0}&lat={1}";
        /// <summary>
        /// Matches "key":"text" pairs or "key":number pairs, where the number may have a minus sign
        /// and a fraction.
        /// </summary>
        static string M_regFormat = "(\\\"(.*?)\\\":\\\"(.*?)\\\")|(\\\"(.*?)\\\":(-?\\d+)(\\.\\d+)?)";
        /// <summary>
        /// Returns true after setting both ref values from the first two matched values. Any
        /// exception returns false, including a timeout after 8000 ms, a quoted value that
        /// double.Parse rejects, or fewer than two matches.
        /// </summary>
        public static bool InverseTran(double log, double lat, ref double correctWgsX, ref double correctWgsY)
        {

            try
            {
                string url = string.Format(System.Globalization.CultureInfo.InvariantCulture, M_urlFormat, log, lat);
                Uri uri = new Uri(url);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                webRequest.Timeout = 8000;
                webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; QQWubi 133; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; CIBA; InfoPath.2)"; ;
                using (WebResponse response = webRequest.GetResponse())
                {

                    using (Stream s = response.GetResponseStream())
                    {
                        // A single Read of at most 256 bytes is taken, and the trailing zero bytes
                        // of the unused buffer are trimmed off before matching.
                        byte[] a = new byte[256];
                        s.Read(a, 0, a.Length);
                        string code = Encoding.Default.GetString(a);
                        string readyToParse = code.Trim(new char[] { '\0' });
                        List<double> jsonList = new List<double>();
                        MatchCollection mc = Regex.Matches(readyToParse, M_regFormat);
                        foreach (Match match in mc)
                        {
                            string jsonStr = match.Value;
                            int index = jsonStr.IndexOf(':');
                            if (index > -1)
                            {
                                string sbDoubleStr = jsonStr.Substring(index + 1);
                                jsonList.Add(double.Parse(sbDoubleStr, System.Globalization.CultureInfo.InvariantCulture));
                            }
                        }
                        correctWgsX = jsonList[0];
                        correctWgsY = jsonList[1];
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 本地计算方法WGS84→GCJ02坐标系(地球-》火星)
        /// <summary>
        /// a is used as the semi-major axis and ee as the squared eccentricity in the
        /// radius-of-curvature terms below.
        /// </summary>
        static double a = 6378245.0;
        static double ee = 0.00669342162296594323;

        /// <summary>
        /// 转换类，输入地球坐标，然后转换为火星坐标
        /// </summary>
        /// <param name="wgLat"></param>
        /// <param name="wgLon"></param>
        /// <param name="latlng"></param>
        public static void transform(double wgLat, double wgLon, ref double[] latlng)
        {
            // latlng must hold at least two entries and receives latitude at index 0 and longitude
            // at index 1; a point outside the box is copied unchanged.
            if (outOfChina(wgLat, wgLon))
            {
                latlng[0] = wgLat;
                latlng[1] = wgLon;
            }
            else
            {
                // Both series are taken about longitude 105 and latitude 35. At exactly that point
                // every sine is zero, so transformLat gives -100 and transformLon gives 300.
                double dLat = transformLat(wgLon - 105.0, wgLat - 35.0);
                double dLon = transformLon(wgLon - 105.0, wgLat - 35.0);
                double radLat = wgLat / 180.0 * Math.PI;
                double magic = Math.Sin(radLat);
                magic = 1 - ee * magic * magic;
                double sqrtMagic = Math.Sqrt(magic);
                // The series values are treated as metres and turned into degrees by dividing by
                // the meridian radius a(1-ee)/magic^1.5 or by the parallel radius
                // a/sqrt(magic)·cos(lat), then scaling by 180/π. For the point above this gives
                // about -0.0009 degrees of latitude and +0.0033 degrees of longitude.
                dLat = (dLat * 180.0) / ((a * (1 - ee)) / (magic * sqrtMagic) * Math.PI);
                dLon = (dLon * 180.0) / (a / sqrtMagic * Math.Cos(radLat) * Math.PI);
                latlng[0] = wgLat + dLat;
                latlng[1] = wgLon + dLon;
            }
        }
        /// <summary>
        /// 判断是否超出中国国界范围
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        private static bool outOfChina(double lat, double lon)
        {
            // A point beyond these longitude or latitude limits counts as outside and is left
            // unshifted.
            if (lon < 72.004 || lon > 137.8347)
                return true;
            if (lat < 0.8293 || lat > 55.8271)
                return true;
            return false;
        }

        /// <summary>
        /// 纬度转换公式
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double transformLat(double x, double y)
        {
            // A polynomial plus sine terms in the longitude offset x and the latitude offset y;
            // Abs keeps the square root defined west of 105.
            double ret = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(y * Math.PI) + 40.0 * Math.Sin(y / 3.0 * Math.PI)) * 2.0 / 3.0;
            ret += (160.0 * Math.Sin(y / 12.0 * Math.PI) + 320 * Math.Sin(y * Math.PI / 30.0)) * 2.0 / 3.0;
            return ret;
        }

        /// <summary>
        /// 经度转换公式
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double transformLon(double x, double y)
        {
            // Same form as the latitude series with different coefficients; its last two sine
            // groups depend only on x.
            double ret = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(x * Math.PI) + 40.0 * Math.Sin(x / 3.0 * Math.PI)) * 2.0 / 3.0;
            ret += (150.0 * Math.Sin(x / 12.0 * Math.PI) + 300.0 * Math.Sin(x / 30.0 * Math.PI)) * 2.0 / 3.0;
            return ret;
        }
        #endregion
    }//end class
}
