/*
 * Downloads web map tiles covering a Mercator region into one folder per level, then writes a JSON
 * config describing the snapped extent. setLayerStyle, or setGoogleType through MapTypeHandle,
 * picks the URL template, the server rotation and the zip base name. DoDownload works out how many
 * levels are needed and snaps the upper-left corner to a tile grid; for any layer code other than
 * "oco" it also asks GpsCorrect.InverseTran for a grid offset. CountPerLevelTile adds up the tiles
 * for every level first, then DownLoadPerLevel queues one thread-pool item per tile, from the
 * highest level index down to 0. m_upperLeft and m_upperStartY must be set by DoDownload before
 * either tile method runs, and m_perSerNum keeps rotating across levels.
 */
using System;
using System.IO;
using System.Threading;

namespace RasterTransAddin.WebTileMap
{
    public class GoogleOfflineStaticMapCls : AbstractMercatMapCls, IStaticMapPreProcess, IGoogleMapOptions
    {
        /// <summary>
        /// Tiles are 256 by 256 pixels and the source starts as "GT" with layer code "y"; the zip
        /// base name stays M_BaseDirName until setLayerStyle runs.
        /// </summary>
        public GoogleOfflineStaticMapCls()
        {
            m_ImgHei = m_ImgWid = 256;
            this.m_downMapType = "GT";
            m_zipBaseName = M_BaseDirName;
            base.TaskName = "谷歌离线地图下载";
        }

        /// <summary>
        /// 开线程下载
        /// </summary>
        /// <param name="taskInfoObj"></param>
        protected override void StartThread(object taskInfoObj)
        {
            // The task argument is ignored; every setting comes from fields assigned before the
            // thread starts.
            DoDownload();
        }

        /// <summary>
        /// Layer code put into the GT template; DoDownload also tests it for "oco", and
        /// getGoogleType reads it back.
        /// </summary>
        protected string m_lyrs = "y";
        private string m_connFormat = "http://mt{0}.google.cn/vt/lyrs={1}@258000000&hl=zh-CN&gl=CN&src=app&x={2}&y={3}&z={4}";
        /// <summary>
        /// Next server number: it goes up by one per tile and returns to 0 once it passes
        /// m_maxSerNum, so GT uses server numbers 0 to 3.
        /// </summary>
        private int m_perSerNum = 0;
        private int m_maxSerNum = 3;

        public void setLayerStyle(string _Lyrs)
        {
            m_lyrs = _Lyrs;
            // Only "oco" uses the outdoor source; any other code restores the GT source. "oco"
            // sets type "OC" and three servers a/b/c, and uses a
            // template whose placeholders are server, style, zoom, column, row.
            if (m_lyrs.Equals("oco"))
            {
                m_downMapType = "OC";
                m_maxSerNum = 2;
                m_connFormat = "https://{0}.tile.thunderforest.com/{1}/{2}/{3}/{4}.png";
            }
            else
            {
                m_downMapType = "GT";
                m_maxSerNum = 3;
                m_connFormat = "http://mt{0}.google.cn/vt/lyrs={1}@258000000&hl=zh-CN&gl=CN&src=app&x={2}&y={3}&z={4}";
            }
            // For example "oco" gives "OfflineMap_OC_oco" and "m" gives "OfflineMap_GT_m"; this
            // name starts every path passed to AddDownloadFile.
            m_zipBaseName = "OfflineMap_" + this.m_downMapType + "_" + m_lyrs;
        }

        public void DoDownload()
        {
            // Any earlier download in the parent folder is cleared before new level folders are
            // made.
            if (Directory.Exists(this.m_ParentDirStr))
                AbstractOfflineStaticMapCls.ClearFolder(this.m_ParentDirStr);
            setMecratorRegion();
            Int32 drawLayerNum = 0;

            //按照长宽哪个比较大来循环每一层的英里数
            double vertical = m_pixRighX - m_pixLeftX;
            double horizontal = m_pixEndY - m_pixStartY;
            setTotal(0);
            this.setPerNum(0);
            ClearDownloadList();//清空之前的下载列表
            // Finds the first level index whose tile covers the larger span. With M_LastPix1M
            // times 256 equal to 100, m_powBottom 2 and a span of 350, the tests give 100, 200 and
            // 400, so the loop stops at 2. It only ends if the product grows, which needs
            // m_powBottom above 1.
            if (vertical > horizontal)
            {
                while (M_LastPix1M * Math.Pow(m_powBottom, drawLayerNum) * m_ImgWid < vertical)
                {
                    drawLayerNum++;
                }
            }
            else
            {
                while (M_LastPix1M * Math.Pow(m_powBottom, drawLayerNum) * m_ImgHei < horizontal)
                {
                    drawLayerNum++;
                }
            }
            // Kept so the count pass can tell which level is the last one; that level gets a
            // single unexpanded tile.
            Int32 comeBackForLevel = drawLayerNum;
            float urlheight = m_totalLevel - drawLayerNum - 1;
            // MaxHeight is the grid cell size at level urlheight: M_MaxBound divided by
            // m_powBottom raised to urlheight.
            double MaxHeight = M_MaxBound / Math.Pow(m_powBottom, urlheight);
            double tempY = MaxHeight / 256;
            // M_MaxBound / MaxHeight equals m_powBottom raised to urlheight, so leftx is
            // (M_MaxBound + m_leftMercX) / MaxHeight, the left edge counted in cells from the left
            // bound; topy counts cells down from the top bound.
            double leftx = Math.Pow(m_powBottom, urlheight) + m_leftMercX / MaxHeight;
            double topy = ((M_MaxBound - m_topMercY) / MaxHeight);
            // The int casts drop the fractions, so for non-negative values the corner snaps to the
            // cell boundary at or before the region's corner.
            int leftNum = (int)leftx;
            int topNum = (int)topy;
            this.m_upperLeft = leftNum * MaxHeight;
            this.m_upperStartY = topNum * MaxHeight;
            /*****
             * GT模式下，需要对墨卡托坐标进行纠正坐标转换操作，采用网站参数提交的方式进行转换
             * 具体转换方式：首先将m_upperLeft等左上起始位置的3857下的投影坐标转换为WGS84下的经纬度：
             * X=m_upperLeft - M_MaxBound;  Y=M_MaxBound-m_upperStartY，执行转换后得到纠正坐标;
             * 然后再按照wgs84转换为3857，求出边界的偏移量。
             */
            double rxStartGridOrgY = 0.0, ryLeftGridOrgX = 0.0;
            // Both offsets stay 0 for "oco" or when the lookup fails, and the written extent then
            // uses the uncorrected grid.
            if (!m_lyrs.Equals("oco"))
            {
                double xMerCartorX = this.m_upperLeft - M_MaxBound;
                double yMerCartorY = M_MaxBound - this.m_upperStartY;
                //墨卡托转经纬度
                double lon = 0.0, lat = 0.0;
                MercatorToWGS84(xMerCartorX, yMerCartorY, ref lon, ref lat);
                double correctWgsX = 0.0, correctWgsY = 0.0;
                bool re = GpsCorrect.InverseTran(lon, lat, ref correctWgsX, ref correctWgsY);
                if (re)
                {
                    double x1 = 0.0, y1 = 0.0;
                    WGS84ToMercator(correctWgsX, correctWgsY, ref x1, ref y1);
                    // Each offset is the corrected corner minus the uncorrected one, measured in
                    // the same left-origin, top-down frame as m_upperLeft and m_upperStartY.
                    ryLeftGridOrgX = x1 + M_MaxBound - this.m_upperLeft;
                    rxStartGridOrgY = (M_MaxBound - y1) - this.m_upperStartY;
                }
            }

            //求出索引值，并进行地址的保存
            drawLayerNum = 0;
            if (vertical > horizontal)
            {
                while (M_LastPix1M * Math.Pow(m_powBottom, drawLayerNum) * m_ImgWid < vertical)
                {
                    // Inside this loop drawLayerNum is always below comeBackForLevel, so every
                    // level counted here is expanded; only the call after the loop counts an
                    // unexpanded level.
                    CountPerLevelTile(true, drawLayerNum, comeBackForLevel == drawLayerNum ? false : true);
                    drawLayerNum++;
                }
            }
            else
            {
                while (M_LastPix1M * Math.Pow(m_powBottom, drawLayerNum) * m_ImgHei < horizontal)
                {
                    CountPerLevelTile(true, drawLayerNum, comeBackForLevel == drawLayerNum ? false : true);
                    drawLayerNum++;
                }
            }
            // The final index equals comeBackForLevel. It is counted with one tile and downloaded
            // first; the post-decrement then walks down to level 0 with expanded bounds and stops
            // early once isBreak() returns true.
            CountPerLevelTile(true, drawLayerNum, false);
            DownLoadPerLevel(drawLayerNum--, false);
            while (drawLayerNum > -1 && !isBreak())
                DownLoadPerLevel(drawLayerNum--, true);

            // The left and top of the written extent are the snapped corner, shifted by the
            // correction offsets and moved back to a Mercator origin at the centre.
            double leftLongi = this.m_upperLeft - M_MaxBound + ryLeftGridOrgX;
            double topLati = M_MaxBound - (this.m_upperStartY + rxStartGridOrgY);
            double rightLongi = this.m_pixRighX - M_MaxBound + ryLeftGridOrgX;
            double bottomLati = M_MaxBound - (this.m_pixEndY + rxStartGridOrgY);
            double subLeftLong = 0.0, subTopLati = 0.0;
            this.MercatorToWGS84(leftLongi, topLati, ref subLeftLong, ref subTopLati);
            TileMapInfoCls jsonInfo = new TileMapInfoCls()
            {
                Type = this.m_downMapType,
                LeftCenterlong = leftLongi,
                TopCenterLati = topLati,
                StartLeftX = Math.Round(m_startCenterlong, 6),
                StartTopY = Math.Round(m_startCenterlati, 6),
                Width = m_ImgWid,
                Height = m_ImgHei,
                RighX = Math.Round(m_endCenterlong, 6),
                EndY = Math.Round(m_endCenterlati, 6)
            };
            // The config file is created, or overwritten, at m_ParentDirStr with "config" appended
            // directly, and the finally block disposes the stream even if serialization throws.
            System.Runtime.Serialization.Json.DataContractJsonSerializer configJsonSerializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TileMapInfoCls));
            var fileInfo = new FileInfo(this.m_ParentDirStr + "config");
            var jsonFileStream = fileInfo.Create();
            try
            {
                configJsonSerializer.WriteObject(jsonFileStream, jsonInfo);
                jsonFileStream.Close();
            }
            finally
            {
                if (jsonFileStream != null)
                    jsonFileStream.Dispose();
            }
        }

        /// <param name="curLevelRevese">反序数量</param>
        void DownLoadPerLevel(int curLevelRevese, bool expend = false)
        {
            // Passing isSetTotal false returns the same rows_columns label without changing the
            // total, so each folder name matches the counted size.
            string str = CountPerLevelTile(false, curLevelRevese, expend);
            string dirPath = this.m_ParentDirStr + curLevelRevese + "_" + str + "\\";
            // An existing folder for this level and size is deleted with its contents before any
            // tiles are queued.
            if (Directory.Exists(dirPath)) Directory.Delete(dirPath, true);
            Directory.CreateDirectory(dirPath);
            int rowX = 0, colY = 0;
            double rowPix = M_LastPix1M * Math.Pow(m_powBottom, curLevelRevese); //比如19级下的193.01256630386752
            double colPix = M_LastPix1M * Math.Pow(m_powBottom, curLevelRevese);
            double squrMadeWidth = rowPix * m_ImgWid;//比如19级得到的真实墨卡托宽度256*193，总共50432
            double squrMadeHeight = colPix * m_ImgHei; //得到真实墨卡托高度，有效高度是自顶向下，用50432
            double rightX = 0;
            double endY = 0;
            // Expanded levels reach one tile beyond the region's right and bottom edges; an
            // unexpanded level stops after one tile from the snapped corner.
            if (expend)
            {
                rightX = this.m_pixRighX + squrMadeWidth;
                endY = this.m_pixEndY + squrMadeHeight;
            }
            else
            {
                rightX = this.m_upperLeft + squrMadeWidth; //比如最左边的起始，加上50432，就得到墨卡托位置
                endY = this.m_upperStartY + squrMadeHeight;
            }
            double firstRelX = this.m_upperLeft + rowX * squrMadeWidth;//比如19级下，计算出来，记录表格的宽度，和左上位置距离相差多少，求出在数组中距离位置
            double firstRelY = this.m_upperStartY + colY * squrMadeHeight;
            // Larger level indexes mean bigger tiles, so the zoom placed in the URL is
            // m_totalLevel minus the index.
            int currRevLv = m_totalLevel - curLevelRevese;
            string url = "";
            int rowNum = 0;
            int colNum = 0;
            do
            {
                rowX = 0;
                do
                {
                    // Stopping returns at once; work items that were already queued are not
                    // withdrawn.
                    if (isBreak())
                        return;
                    firstRelX = this.m_upperLeft + rowX * squrMadeWidth;
                    // rowNum and colNum are grid indexes counted from the left and top bounds: the
                    // tile corner divided by the tile size, rounded to remove floating error.
                    rowNum = (int)Math.Round(firstRelX / squrMadeWidth);
                    colNum = (int)Math.Round(firstRelY / squrMadeHeight);

                    // The GT branch fills in server, layer code, column, row and zoom; the other
                    // branch fills in a server letter, a fixed style, zoom, column and row.
                    if (("GT").Equals(this.m_downMapType))
                    {
                        url = string.Format(m_connFormat, m_perSerNum++, m_lyrs, rowNum, colNum, currRevLv);
                    }
                    else
                    {
                        url = string.Format(m_connFormat, MapTypeHandle.GetABCServer(m_perSerNum++), "outdoors", currRevLv, rowNum, colNum);
                    }
                    // With m_maxSerNum at 2 the letters cycle a, b, c; GT's limit of 3 cycles the
                    // numbers 0 to 3.
                    if (m_perSerNum > m_maxSerNum) m_perSerNum = 0;

                    // The zip entry and the local file share the name row_column under the level
                    // folder, and the work item's argument joins the URL and the file path with
                    // ';'.
                    AddDownloadFile(this.m_zipBaseName + "\\" + curLevelRevese + "_" + str + "\\" + colY + "_" + rowX);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(DownLoadImg), url + ";" + dirPath + colY + "_" + rowX);      // 这里的格式很重要，在下载的地方要分解
                    rowX++;
                    firstRelX = this.m_upperLeft + rowX * squrMadeWidth;
                }
                while (firstRelX < rightX);
                ++colY;
                firstRelY = this.m_upperStartY + colY * squrMadeHeight;//m_upperStartY是从上往下走得纬度
            }
            while (firstRelY < endY);
        }

        /// <summary>
        /// 计算每一层的，边界矩形区域的瓦片数量
        /// </summary>
        /// <param name="isSetTotal"></param>
        /// <param name="levNum"></param>
        /// <returns></returns>
        private string CountPerLevelTile(bool isSetTotal, int levNum, bool expend)
        {
            //现将左上角的像素转化为墨卡托投影，确定左上角距离墨卡托左上角的距离，进而计算出下载的位置
            double rowPix = M_LastPix1M * Math.Pow(m_powBottom, levNum); //比如19级下的193.01256630386752
            double colPix = M_LastPix1M * Math.Pow(m_powBottom, levNum);
            double squrMadeWidth = rowPix*m_ImgWid;//比如19级得到的真实墨卡托宽度256*193，总共50432
            double squrMadeHeight = colPix * m_ImgHei; //得到真实墨卡托高度，有效高度是自顶向下，用50432
            double rightX=0.0;
            double endY = 0.0;
            if (expend)
            {
                rightX = this.m_pixRighX + squrMadeWidth;
                endY = this.m_pixEndY + squrMadeHeight;
            }
            else
            {
                rightX = this.m_upperLeft + squrMadeWidth; //比如最左边的起始，加上50432，就得到墨卡托位置
                endY = this.m_upperStartY + squrMadeHeight;
            }
            int rowX = 0, colY = 0;
            double firstRelX = this.m_upperLeft + (rowX) * squrMadeWidth;//比如19级下，计算出来，记录表格的宽度，和左上位置距离相差多少，求出在数组中距离位置
            double firstRelY = this.m_upperStartY + (colY) * squrMadeHeight;
            do
            {
                rowX = 0;
                do
                {
                    // Both loops run at least once, so every level counts at least one row and one
                    // column. For example, if the region is 2.5 tiles wide from m_upperLeft and
                    // expend is set, rightX lies 3.5 tiles out and rowX stops at 4.
                    rowX++;
                    firstRelX = this.m_upperLeft + (rowX) * squrMadeWidth;
                } while (firstRelX < rightX);
                ++colY;
                firstRelY = this.m_upperStartY + (colY) * squrMadeHeight;//m_upperStartY是从上往下走得纬度
            }
            while (firstRelY < endY);
            // The total grows by rows times columns; the returned label is rows_columns, such as
            // "3_4".
            if (isSetTotal)
                setTotal(this.getTotal() + rowX * colY);
            return colY + "_" + rowX;
        }

        #region IGoogleMapOptions 成员

        public void setGoogleType(GMapType gMapTy)
        {
            // An unlisted type exports "", which is stored as the layer code with the GT source.
            setLayerStyle(MapTypeHandle.exportByType(gMapTy));
        }

        public GMapType getGoogleType()
        {
            // A code that matches none of the five gives GMapType.Invaild.
            return MapTypeHandle.importByString(this.m_lyrs);
        }

        #endregion
    }

    /// <summary>
    /// 地图类型切换处理
    /// </summary>
    public static class MapTypeHandle
    {
        public static GMapType importByString(string strCode)
        {
            // Matching is exact and case-sensitive; any other string, null included, returns
            // Invaild.
            GMapType res = GMapType.Invaild;
            if (("m").Equals(strCode))
            {
                res = GMapType.RoadMap;
            }
            else if (("p").Equals(strCode))
            {
                res = GMapType.LabRelief;
            }
            else if (("s").Equals(strCode))
            {
                res = GMapType.RemoteSensing;
            }
            else if (("y").Equals(strCode))
            {
                res = GMapType.LabRSImage;
            }
            else if (("oco").Equals(strCode))
            {
                res = GMapType.OpenCycOutdoor;
            }
            return res;
        }

        public static string exportByType(GMapType ty)
        {
            // Invaild and any unlisted value give an empty code.
            string strCode = "";
            switch (ty)
            {
                case GMapType.RoadMap:
                    strCode = "m";
                    break;
                case GMapType.LabRelief:
                    strCode = "p";
                    break;
                case GMapType.RemoteSensing:
                    strCode = "s";
                    break;
                case GMapType.LabRSImage:
                    strCode = "y";
                    break;
                case GMapType.OpenCycOutdoor:
                    strCode = "oco";
                    break;
            }
            return strCode;
        }
        public static String GetEnumName(Enum en)
        {
            Type temType = en.GetType();

            // The first member named after the value is checked for a DescriptionAttribute:
            // LabRSImage and OpenCycOutdoor return their text, while RoadMap returns an empty
            // string.
            System.Reflection.MemberInfo[] memberInfos = temType.GetMember(en.ToString());

            if (memberInfos != null && memberInfos.Length > 0)
            {
                object[] attrs = memberInfos[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
                }
            }
            return "";
        }

        public static string GetABCServer(int serNo)
        {
            string res = "";
            // 0, 1 and 2 map to a, b and c; any other number falls back to a.
            switch (serNo)
            {
                case 0:
                    res = "a";
                    break;
                case 1:
                    res = "b";
                    break;
                case 2:
                    res = "c";
                    break;
                default:
                    res = "a";
                    break;

            }//end switch

            return res;
        }
    }

}//end namespace
