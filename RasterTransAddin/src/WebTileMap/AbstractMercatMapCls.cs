/*
 * Converts between WGS84 degrees and spherical Mercator meters, and turns the download region held
 * by the base class into Mercator and shifted coordinates. setMecratorRegion reads the start
 * (north-west) and end (south-east) corners that setRegion stores, so it must run after them. It
 * writes both the Mercator bounds and copies of them shifted by M_MaxBound. readjustImage is
 * overridden to hand back the downloaded bitmap itself instead of a clone.
 */
using System;

namespace RasterTransAddin.WebTileMap
{
    public  abstract class AbstractMercatMapCls:AbstractOfflineStaticMapCls
    {
        protected const double M_LastPix1M = 0.59716428337097168;
        //最大比例尺，每像素米距离
        protected const double M_MaxSaclePerPix = 156543.03125;
        protected const double M_HalfSize = 128.0;

        /// <summary>
        /// Half the Mercator world width in meters (π times 6378137), which is the X reached at
        /// longitude 180.
        /// </summary>
        protected const double M_MaxBound = 20037508.3427892;
        protected const double M_Deg2Rud = Math.PI / 180.0;

        ///地球长半轴
        protected const double M_EarthRudA = 6378137;
        ///地球长半轴的一半
        protected const double M_EarthRudB = 3189068.5;
        protected const double M_Rud2Deg = 180 / Math.PI;
        protected const double M_HalfPi = Math.PI / 2;

        protected double m_leftMercX;
        protected double m_rigtMercX;
        protected double m_topMercY;
        protected double m_btmMercY;

        protected double m_pixLeftX;
        protected double m_pixRighX;
        protected double m_pixEndY;
        protected double m_pixStartY;

        protected double m_upperLeft;
        protected double m_upperStartY;

        protected override System.Drawing.Bitmap readjustImage(System.Drawing.Bitmap origImg)
        {
            return origImg;
        }

        protected void setMecratorRegion()
        {
            WGS84ToMercator(m_startCenterlong, m_startCenterlati, ref m_leftMercX, ref m_topMercY);
            WGS84ToMercator(m_endCenterlong, m_endCenterlati, ref m_rigtMercX, ref m_btmMercY);
            // Shifting by M_MaxBound makes X run from 0 at longitude -180 eastward, and flips Y so
            // it runs from 0 at the northern Mercator limit southward; the top corner therefore
            // gives m_pixStartY and the bottom corner gives m_pixEndY.
            m_pixLeftX = m_leftMercX + M_MaxBound;
            m_pixEndY = M_MaxBound - m_btmMercY;
            m_pixRighX = m_rigtMercX + M_MaxBound;
            m_pixStartY = M_MaxBound - m_topMercY;
        }

        //Mercator 墨卡拖投影实现

        ///参数lon表示经度 , lat示纬度 , mercLong,mercLati分别表示坐标值
        protected void WGS84ToMercator(double lon, double lat, ref double mercLong, ref double mercLati)
        {
            // Out-of-range input returns without writing, so the ref arguments keep their previous
            // values.
            if (Math.Abs(lon) > 180 || Math.Abs(lat) > 90)
                return;
            double x = lon * M_Deg2Rud;
            double y = M_EarthRudA * x;
            double temp = lat * M_Deg2Rud;
            mercLong = y;
            // Example: lat 0 gives ln(1) = 0, and lon 180 gives 6378137·π ≈ 20037508.34, equal to
            // M_MaxBound.
            mercLati = M_EarthRudB * Math.Log((1.0 + Math.Sin(temp)) / (1.0 - Math.Sin(temp)));
        }

        //把投影的坐标转换为经纬度
        protected void MercatorToWGS84(double mercLong, double mercLati, ref double lon, ref double lat)
        {
            // Inputs outside ±M_MaxBound return early and leave lon and lat unchanged.
            if (Math.Abs(mercLong) > M_MaxBound || Math.Abs(mercLati) > M_MaxBound)
                return;
            double x = mercLong;
            double y = mercLati;
            double tempX = x / M_EarthRudA;//TEMP
            double tempLon = tempX * M_Rud2Deg;//TEMP
            // Wraps the longitude into [-180, 180): the bound check keeps tempLon near ±180, and
            // exactly 180 gives c = 1 and so -180.
            double c = Math.Floor((tempLon + 180) / 360);//TEMP
            double resuLon = tempLon - c * 360;//经度求出
            // Inverts the latitude formula above: y = 0 gives π/2 − 2·atan(1) = 0.
            double tempB = M_HalfPi - 2 * Math.Atan(Math.Exp(-1 * y / M_EarthRudA));//y/r -->y/eathRud
            double resuLat = tempB * M_Rud2Deg;//维度求出
            lon = resuLon;
            lat = resuLat;
        }

        protected AbstractMercatMapCls()
            : base()
        {
        }
    }
}
