/*
 * Downloads a Baidu static-image pyramid covering the region, running as the task body. DoDownload
 * clears the parent folder and finds the level at which the region's longer side fits one image.
 * It then pushes the end corner out to whole image steps, adds every level's tile count to the
 * total, queues levels from that coarsest one down to level 0, and writes a JSON config.
 * DownLoadPerLevel and CountPerLevelTile walk the same grid, so the total matches the items
 * queued. The downloads run on pool threads, so DoDownload returns once tiles are queued, not once
 * they finish.
 */
using System;
using System.Runtime.Serialization.Json;

namespace RasterTransAddin.WebTileMap
{
    public class BaiduOfflineStaticMapCls : AbstractOfflineStaticMapCls, IStaticMapPreProcess
    {
        private String m_connFormat = "http://api.map.baidu.com/staticimage?center={0},{1}&width={2}&height={3}&zoom={4}";

        /// <summary>
        /// Degrees covered by one pixel at level 0; each level up doubles it.
        /// </summary>
        protected double m_DegreeLongPerMeter = 0.000008990000424091704;
        protected double m_DegreeLatiPerMeter = 0.000007470000127796084;

        char[] m_SplitStrArr = ";".ToCharArray();

        public BaiduOfflineStaticMapCls()
        {
            m_ImgWid = m_ImgHei = 512;
            m_downMapType = "BD";
            m_zipBaseName = "OfflineMap_" + m_downMapType;
            TaskName = @"百度离线地图下载";
        }

        protected override void StartThread(object taskInfoObj)
        {
            DoDownload();
        }

        public void DoDownload()
        {
            int curLev = 0;
            double lonMid = m_endCenterlong - m_startCenterlong;
            double latMid = m_startCenterlati - m_endCenterlati;
            // Each run starts from an empty output folder.
            if (System.IO.Directory.Exists(m_ParentDirStr))
                System.IO.Directory.Delete(m_ParentDirStr, true);
            
            System.Threading.Thread.Sleep(400);
            setTotal(0);
            setPerNum(0);
            ClearDownloadList();
            // With the default region, the longitude span 0.02776 exceeds the latitude span
            // 0.01883. That gives 0.02776 / 0.00000899 ≈ 3088 pixels at level 0, 1544 at level 1,
            // 772 at level 2 and 386 at level 3, so curLev stops at 3.
            if (lonMid > latMid)
            {
                while (lonMid / (Math.Pow(m_powBottom, curLev) * m_DegreeLongPerMeter) > m_ImgWid)
                    curLev++;
            }
            else
            {
                while (latMid / (Math.Pow(m_powBottom, curLev) * m_DegreeLatiPerMeter) > m_ImgHei)
                    curLev++;
            }

            double m_temLong = Math.Pow(m_powBottom, curLev) * m_DegreeLatiPerMeter * m_ImgWid;
            double m_temLati = Math.Pow(m_powBottom, curLev) * m_DegreeLatiPerMeter * m_ImgHei;

            // Starting from the north-west corner, the end corner is stepped east and south in
            // whole-image steps of the chosen level until it reaches or passes the requested end.
            m_redjustEndLong = m_startCenterlong; m_redjustEndLati = m_startCenterlati;
            while (m_redjustEndLong < m_endCenterlong)
                m_redjustEndLong += m_temLong;
            while (m_redjustEndLati > m_endCenterlati)
                m_redjustEndLati -= m_temLati;

            // Repeats the same level walk so that every level from 0 up to the chosen one adds its
            // tile count to the total before any download starts, e.g. levels 0 to 3 in the
            // example above.
            curLev = 0;
            if (lonMid > latMid)
            {
                while (lonMid / (Math.Pow(m_powBottom, curLev) * m_DegreeLongPerMeter) > m_ImgWid)
                {
                    CountPerLevelTile(true, curLev);
                    curLev++;
                }
            }
            else
            {
                while (latMid / (Math.Pow(m_powBottom, curLev) * m_DegreeLatiPerMeter) > m_ImgHei)
                {
                    CountPerLevelTile(true, curLev);
                    curLev++;
                }
            }
            CountPerLevelTile(true, curLev);
            // Downloads run from the coarsest level down to 0; a cancel stops the run before the
            // next level.
            while (curLev > -1 && !isBreak())
                DownLoadPerLevel(curLev--);

            // The config records the north-west corner and the tile size; it is written as soon as
            // all levels are queued.
            TileMapInfoCls tileMapInfo = new TileMapInfoCls();
            tileMapInfo.Type = m_downMapType;
            tileMapInfo.LeftCenterlong = m_startCenterlong;
            tileMapInfo.TopCenterLati = m_startCenterlati;
            tileMapInfo.Width = m_ImgWid;
            tileMapInfo.Height = m_ImgHei;

            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TileMapInfoCls));
            System.IO.FileInfo fi = new System.IO.FileInfo(m_ParentDirStr + "config");
            using (System.IO.FileStream fs = fi.Create())
            {
                ser.WriteObject(fs, tileMapInfo);
                fs.Close();
            }

            if (getCurrentStep() < 100)
                notifyProgressChanged(100);
        }

        private void DownLoadPerLevel(int curLevelRevese)
        {
            String perLevTotal = CountPerLevelTile(false, curLevelRevese);

            // Each level gets a folder named level_rows_columns, built from CountPerLevelTile's
            // result.
            String perLevelFolder = m_ParentDirStr + curLevelRevese + "_" + perLevTotal + "\\";
            if (System.IO.Directory.Exists(perLevelFolder))
                System.IO.Directory.Delete(perLevelFolder, true);
            System.IO.Directory.CreateDirectory(perLevelFolder);
            // Level 0 maps to zoom 18 (m_totalLevel) and each higher level to one zoom less, so
            // level 3 requests zoom 15.
            int perLevnum = m_totalLevel - curLevelRevese;

            // Each request is m_bottomMargine rows taller than a tile; readjustImage crops it back
            // to the top m_ImgWid × m_ImgHei.
            int tileActualHei = m_ImgHei + m_bottomMargine;              //图片拼好以后有效图片部分

            String m_targetConn = "";

            int x_step = 0;                                             //横向位置标记

            double curLong = m_startCenterlong;                                       //角落图片初始经度
            double curLati = m_startCenterlati;                                       //角落图片初始纬度
            // Tile centers are one image apart: the degrees per pixel at this level times the
            // image size.
            double temLati = m_DegreeLatiPerMeter * Math.Pow(m_powBottom, curLevelRevese);      //每一行中两张图片之间间距
            double temLong = m_DegreeLongPerMeter * Math.Pow(m_powBottom, curLevelRevese);      //每一行中两张图片之间间距

            double m_endLong = m_redjustEndLong, m_endLati = m_redjustEndLati;

            double temCurLati = curLati - temLati * m_ImgHei * x_step;
            do
            {
                double temLoopLong = curLong;
                temCurLati = curLati - temLati * m_ImgHei * x_step;
                int y_step = 0;
                do
                {
                    if (isBreak())
                        return;
                    // Invariant culture keeps '.' as the decimal mark in the coordinates, whatever
                    // the machine locale.
                    m_targetConn = String.Format(System.Globalization.CultureInfo.InvariantCulture, m_connFormat, temLoopLong, temCurLati, m_ImgWid, tileActualHei, perLevnum);
                    AddDownloadFile(m_zipBaseName + @"\" + curLevelRevese + "_" + perLevTotal + @"\" + x_step + "_" + y_step);
                    // The work item string is "url;folder" plus "row_column", split on ';' by
                    // DownLoadImg; x_step counts rows southward and y_step counts columns
                    // eastward.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DownLoadImg), m_targetConn + ";" + perLevelFolder + x_step + "_" + y_step);
                    temLoopLong += temLong * m_ImgWid;
                    y_step++;
                }
                while (temLoopLong < m_endLong);
                x_step++;
            }
            while (temCurLati > m_endLati);
        }

        /// <summary>
        /// Keeps only the top m_ImgWid × m_ImgHei of the taller image, dropping the bottom margin.
        /// </summary>
        protected override System.Drawing.Bitmap readjustImage(System.Drawing.Bitmap origImg)
        {
            return CuBitMap(origImg, 0, 0, m_ImgWid, m_ImgHei);
        }

        /// <summary>
        /// Walks the same rows and columns as DownLoadPerLevel without queueing anything and
        /// returns "rows_columns"; with countTotal set it adds rows × columns to the total. Every
        /// row starts at the same longitude, so the last row's column count holds for all rows.
        /// </summary>
        private String CountPerLevelTile(bool countTotal, int levNum)
        {
            double curLevLong = m_startCenterlong;                                       //角落图片初始经度
            double curLevLati = m_startCenterlati;                                       //角落图片初始纬度
            double temLevLati = m_DegreeLatiPerMeter * Math.Pow(m_powBottom, levNum);      //每一行中两张图片之间间距
            double temLevLong = m_DegreeLongPerMeter * Math.Pow(m_powBottom, levNum);      //每一行中两张图片之间间距

            double m_levEndLong = m_redjustEndLong, m_levEndLati = m_redjustEndLati;

            int levXStep = 0;
            int levRowTotal = 0;
            double TemCurLevLati = curLevLati - temLevLati * m_ImgHei * levXStep;

            do
            {
                levRowTotal = 0;
                double levTemLoopLong = curLevLong;
                TemCurLevLati = curLevLati - temLevLati * m_ImgHei * levXStep;
                do
                {
                    levTemLoopLong += temLevLong * m_ImgWid;
                    levRowTotal++;
                }
                while (levTemLoopLong < m_levEndLong);
                levXStep++;
            }
            while (TemCurLevLati > m_levEndLati);
            if (countTotal)
                setTotal(getTotal() + levRowTotal * levXStep);
            return levXStep + "_" + levRowTotal;
        }
    }
}
