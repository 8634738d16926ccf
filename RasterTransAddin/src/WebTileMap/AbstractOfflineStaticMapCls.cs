/*
 * Base task for offline map downloads. Subclasses set a region, store the expected tile count with
 * setTotal, and queue "url;targetPath" strings onto the thread pool through DownLoadImg. Each work
 * item fetches the image, passes it through the overridable readjustImage, saves it with
 * m_FileExtStr appended, and then calls notifyProgressChanged(-1). That call raises the finished
 * count under m_lockObj and fires m_progressChanged, whose built-in handler turns the count into
 * ProcessStep. cancel sets a volatile flag that download loops poll through isBreak.
 */
using EngineBase.Services;
using System;
using System.Collections.Generic;

namespace RasterTransAddin.WebTileMap
{
    public class AbstractOfflineStaticMapCls : EngineBaseTaskClass
    {
        protected const String M_BaseDirName = "OfflineMap";

        protected int m_Dpi = 96; //目前是百度地图的分辨率， 此地图标准为96DPI

        protected String m_FileExtStr = "";

        public event DownLoadProgressChanged m_progressChanged;

        /// <summary>
        /// Volatile so that a cancel set from another thread is seen by running loops without a
        /// lock.
        /// </summary>
        private volatile bool m_isBreak = false;
        /// <summary>
        /// m_bottomMargine is extra height that a subclass adds to each request and then crops
        /// away.
        /// </summary>
        protected int m_ImgWid = 512, m_ImgHei = 512, m_bottomMargine = 35;

        /// <summary>
        /// Start is the north-west corner and end is the south-east corner, matching the order in
        /// which setRegion writes them.
        /// </summary>
        protected double m_startCenterlong = 108.9000015258789, m_startCenterlati = 34.238830566406250;

        protected double m_endCenterlong = 108.92776489257812, m_endCenterlati = 34.220001220703125;

        protected double m_redjustEndLong = 108.92776489257812, m_redjustEndLati = 34.220001220703125;

        protected int m_totalLevel = 18;                 //级数
        protected int m_powBottom = 2;                   //二的底数

        /// <summary>
        /// m_totalNum is the tile count expected for a run and m_num is the count finished so far;
        /// pool threads write both, hence volatile.
        /// </summary>
        protected volatile int m_totalNum = 0;

        protected volatile int m_num = 0;
        /// <summary>
        /// Number of progress reports already raised; it trails m_num so each finished tile is
        /// reported once.
        /// </summary>
        private volatile int m_curPrecent = 0;

        protected string m_ParentDirStr = @"E:/loadImg/";
        protected string m_zipBaseName = "OfflineMap";
        private string m_zipExt = ".zip";
        public int m_zipOrder = 1;
        private long m_maxZipSize = 1800L * 1024 * 1024;
        private string m_upperDir = @"E:/";

        public AbstractOfflineStaticMapCls()
            : base()
        {
            TaskRunType = TaskItemRunTypeEnum.None;
            _taskInfo = m_ParentDirStr;

            // SetMaxThreads is process-wide: it caps the pool at 40 worker and 40 completion-port
            // threads, which bounds how many tile requests run at once.
            System.Threading.ThreadPool.SetMaxThreads(40, 40);
            // Registered first, so ProcessStep is updated before any handlers added later through
            // addProgress.
            m_progressChanged += new DownLoadProgressChanged(AbstractOfflineStaticMapCls_m_progressChanged);
        }

        public void addProgress(DownLoadProgressChanged progressChanged)
        {
            m_progressChanged += progressChanged;
        }

        /// <summary>
        /// percentage is a finished-tile count, not a percent: 30 of 120 tiles gives ProcessStep
        /// 25. It is pinned to 100 once the count reaches the total. After a failed tile or a cancel
        /// it stays -1 or -2, which is reported once.
        /// </summary>
        void AbstractOfflineStaticMapCls_m_progressChanged(int percentage)
        {
            Console.WriteLine("当前步骤：" + percentage + "/" + getTotal());
            if (ProcessStep < 0)
                return;
            ProcessStep = (int)Math.Round((double)percentage / getTotal() * 100);
            if (percentage >= getTotal())
            {
                ProcessStep = 100;                
            }
        }

        /// <summary>
        /// Maps a min/max box onto the corners, with start taking maxLati and end taking minLati:
        /// setRegion(108.90, 34.22, 108.93, 34.24) gives start (108.90, 34.24) and end (108.93,
        /// 34.22).
        /// </summary>
        public void setRegion(double minLong, double minLati, double maxLong, double maxLati)
        {
            m_startCenterlong = minLong; m_startCenterlati = maxLati;
            m_endCenterlong = maxLong; m_endCenterlati = minLati;
        }

        public string ParentDirectory
        {
            get { return m_ParentDirStr; }
            // The path is expected to end with a separator, since subclasses append file names to
            // it. GetParent of "E:/loadImg/" is the folder "E:\loadImg" itself, so its Parent,
            // "E:\", becomes m_upperDir.
            set { m_ParentDirStr = value; System.IO.DirectoryInfo theDirectory = System.IO.Directory.GetParent(m_ParentDirStr); m_upperDir = theDirectory.Parent.FullName; }
        }

        public string getBaseDirName()
        {
            return m_zipBaseName;
        }
        /// <summary>
        /// Relative names of every tile queued in the current run; ClearDownloadList empties it at
        /// the start of a run.
        /// </summary>
        private List<String> m_allPicFiles = new List<String>();
        protected void AddDownloadFile(String picFile)
        {
            m_allPicFiles.Add(picFile);
        }
        protected void ClearDownloadList()
        {
            m_allPicFiles.Clear();
        }

        protected override void SecondThread(object secondInfoObj)
        {
            // The completion tip is shown only when the start task has completed and the status is
            // Terminated.
            if (_startTask.IsCompleted && _taskStatus == TaskItemStatusEnum.Terminated)
                NotifyMessageTipService.Tip("下载成功", "离线地图下载完成");
        }

        protected String m_downMapType = "GT";
        public String getMapType()
        {
            return m_downMapType;
        }

        public int getTotal()
        {
            return m_totalNum;
        }

        protected void setTotal(int total)
        {
            m_totalNum = total;
        }

        protected int getPerNum()
        {
            return m_num;
        }

        protected void setPerNum(int num)
        {
            m_num = num;
        }

        protected bool isBreak()
        {
            return m_isBreak;
        }

        public void cancel()
        {
            m_isBreak = true;
        }

        public int getCurrentStep()
        {
            return m_curPrecent;
        }

        /// <summary>
        /// Guards the finished count, the report counter and the failure mark, which pool threads
        /// update concurrently.
        /// </summary>
        object m_lockObj = new Object();

        protected void DownLoadImg(object param)
        {
            // Items that do not split into exactly two parts are skipped and never counted toward
            // progress.
            String[] info = param.ToString().Split(';');
            if (info.Length == 2)
            {
                DownLoadImgOper(info[0], info[1]);
            }
        }

        /// <summary>
        /// Runs on a pool thread. Timeouts (10 s), bad images and write errors mark the task as
        /// failed (ProcessStep -1), and the finally block still counts the tile, so every queued
        /// item advances progress exactly once.
        /// </summary>
        protected void DownLoadImgOper(String urlStr, String targetFile)
        {
            System.Drawing.Bitmap orgBmp = null;
            String imgFilePath = targetFile + m_FileExtStr;
            try
            {
                System.Uri uri = new System.Uri(urlStr);
                System.Net.HttpWebRequest httpWebRequest;
                httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
                httpWebRequest.Timeout = 10 * 1000;
                httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; QQWubi 133; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; CIBA; InfoPath.2)";

                using (System.Net.WebResponse myResponse = httpWebRequest.GetResponse())
                {
                    using (System.IO.Stream stream = myResponse.GetResponseStream())
                    {
                        // readjustImage may return orgBmp itself (the Mercator override) or a new
                        // bitmap (clone or crop); the result is disposed here and orgBmp again in
                        // finally. If the crop returns null, Save throws and the tile counts as
                        // failed.
                        orgBmp = new System.Drawing.Bitmap(stream);
                        System.Drawing.Bitmap bitmap = readjustImage(orgBmp);
                        bitmap.Save(imgFilePath);
                        bitmap.Dispose();
                    }
                }
                httpWebRequest.Abort();
            }
            catch (Exception excp)
            {
                String errorMsg = excp.Message;
                lock (m_lockObj)
                {
                    // Checked under the lock so that a failure only moves a non-negative step to
                    // -1 and never overwrites an earlier -1 or -2.
                    if (ProcessStep >= 0)
                        ProcessStep = -1;
                }
            }
            finally
            {
                if (orgBmp != null)
                    orgBmp.Dispose();
                // Called in finally so that failed tiles also advance the count; otherwise
                // progress could never reach the total.
                notifyProgressChanged(-1);
            }
        }

        protected void notifyProgressChanged(int precent)
        {
            // Only -1 has any effect; any other value, such as the 100 passed at the end of a
            // Baidu run, changes nothing.
            if (precent == -1)
            {
                lock (m_lockObj)
                {
                    m_num++;
                    int muArr = getPerNum();
                    // Handlers run inside the lock, so they see counts one at a time in increasing
                    // order, e.g. 1, 2, 3 as three tiles finish.
                    if (m_progressChanged != null && m_curPrecent < muArr)
                    {
                        m_curPrecent++;
                        m_progressChanged(muArr);
                    }
                }
            }
        }

        /// <summary>
        /// Cloning gives the caller a separate bitmap, so the result and the original can be
        /// disposed independently.
        /// </summary>
        protected virtual System.Drawing.Bitmap readjustImage(System.Drawing.Bitmap origImg)
        {
            return (System.Drawing.Bitmap)origImg.Clone(); ;
        }

        /// <summary>
        /// Crops a rectangle into a new 24bpp bitmap, clamping width and height to the image edges;
        /// a 512×547 image cropped at (0,0) to 512×512 loses its bottom 35 rows. A null image, a
        /// start past either edge, or a drawing exception gives null.
        /// </summary>
        public static System.Drawing.Bitmap CuBitMap(System.Drawing.Bitmap b, int StartX, int StartY, int iWidth, int iHeight)//对图片进行裁剪
        {
            if (b == null)
            {
                return null;
            }
            else
            {
                int w = b.Width;
                int h = b.Height;
                if (StartX >= w || StartY >= h)
                {
                    return null;
                }
                else
                {
                    if (StartX + iWidth > w)
                    {
                        iWidth = w - StartX;
                    }
                    if (StartY + iHeight > h)
                    {
                        iHeight = h - StartY;
                    }
                    try
                    {
                        System.Drawing.Bitmap bmpOut = new System.Drawing.Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpOut);
                        g.DrawImage(b, new System.Drawing.Rectangle(0, 0, iWidth, iHeight), new System.Drawing.Rectangle(StartX, StartY, iWidth, iHeight), System.Drawing.GraphicsUnit.Pixel);
                        g.Dispose();
                        return bmpOut;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

        }

        /// <summary>
        /// Deletes the files directly in dir and empties each subfolder through ClearFolder; dir
        /// and its first-level subfolders remain, now empty.
        /// </summary>
        public static void DeleteFolder1(string dir)
        {
            foreach (string d in System.IO.Directory.GetFileSystemEntries(dir))
            {
                if (System.IO.File.Exists(d))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(d);
                    // The read-only flag is detected from the attribute text and replaced by
                    // Normal so that File.Delete can remove the file.
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = System.IO.FileAttributes.Normal;
                    System.IO.File.Delete(d); //直接删除其中的文件   
                }
                else
                {
                    ClearFolder(d);        //递归删除子文件  
                    continue;
                }
            }
        }

        /// <summary>
        /// Recursively deletes every file and nested folder under dir while keeping dir itself.
        /// </summary>
        public static void ClearFolder(string dir)
        {
            foreach (string d in System.IO.Directory.GetFileSystemEntries(dir))
            {
                if (System.IO.File.Exists(d))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(d);
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = System.IO.FileAttributes.Normal;
                    System.IO.File.Delete(d); //直接删除其中的文件   
                }
                else
                {
                    System.IO.DirectoryInfo d1 = new System.IO.DirectoryInfo(d);
                    // Non-empty folders are emptied first because Directory.Delete without the
                    // recursive flag removes only empty folders.
                    if (d1.GetFileSystemInfos().Length != 0)
                    {
                        ClearFolder(d1.FullName);////递归删除子文件夹
                    }
                    System.IO.Directory.Delete(d);
                    continue;
                }
            }
        }

    }
}
