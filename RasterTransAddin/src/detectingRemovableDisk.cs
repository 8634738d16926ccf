/*
 * Watches for an Android device or removable drive and reports where mobile project data can be
 * found. MonitorRemovableVolume is a lazily created single instance, and InitialWpfWindows must
 * run first because the link handler, the timer tick and WndProc all use the timer it creates. A
 * link signal starts a half-second timer whose tick asks the device browser for root and project
 * folders; a non-empty result raises connectedDirectHandle and stops the timer. WndProc reacts to
 * device arrival and removal messages by refreshing the drive list, restarting or stopping the
 * timer and raising disConnectHandle. PathItem and PathItems carry the found folders, matched by
 * FullPath.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using AndroidAssistant.View;
using System.Windows.Interop;
using System.IO;
using System.Windows.Threading;
using EngineBase.Services.Log;
using AndroidAssistant.Command;
using System.ComponentModel;
using AndroidAssistant;
using System.Management;

namespace RasterTransAddin
{
    public class MonitorRemovableVolume : INotifyPropertyChanged
    {
        /// <summary>
        /// Values of the Win32 WM_DEVICECHANGE message and its DBT_ event codes, compared against
        /// msg and wParam in WndProc.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_CONFIGCHANGECANCELED = 0x0019;
        public const int DBT_CONFIGCHANGED = 0x0018;
        public const int DBT_CUSTOMEVENT = 0x8006;
        public const int DBT_DEVICEQUERYREMOVE = 0x8001;
        public const int DBT_DEVICEQUERYREMOVEFAILED = 0x8002;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const int DBT_DEVICEREMOVEPENDING = 0x8003;
        public const int DBT_DEVICETYPESPECIFIC = 0x8005;
        public const int DBT_DEVNODES_CHANGED = 0x0007;
        public const int DBT_QUERYCHANGECONFIG = 0x0017;
        public const int DBT_USERDEFINED = 0xFFFF;

        /// <summary>
        /// Folder names FindPath looks for: topPath directly under the root, then subPath anywhere
        /// below it.
        /// </summary>
        private const string topPath = "地灾调查";
        private const string subPath = "调查工程";

        public event PropertyChangedEventHandler PropertyChanged;
        private static MonitorRemovableVolume m_instance;
        /// <summary>
        /// The instance is created on first read, and every later read returns that same instance;
        /// the constructor is private.
        /// </summary>
        public static MonitorRemovableVolume GetInstance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new MonitorRemovableVolume();
                return m_instance;
            }
        }

        public IntPtr AdrdDataIntptr = IntPtr.Zero;

        public String AdrdDirName { get; set; }//ANDROID用户工程路径

        public List<string> FileCollection = new List<string>();

        public string Driveinfor { get; set; }

        

        /// <summary>
        /// Read once when the single instance is built, so later changes to
        /// ConfigService.TempDirectory are not picked up here.
        /// </summary>
        public string TempDataPath = EngineBase.ConfigService.TempDirectory;

        private int _ejectVolume = 0;
        public int EjectVolume
        {
            get { return _ejectVolume; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _ejectVolume = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("EjectVolume"));
                }

            }
        }

        private Window m_window = null;

        /// <summary>
        /// 设备可拆卸事件
        /// </summary>
        public event DisConnectMobileDrive disConnectHandle;
        /// <summary>
        /// 数据文件夹出现事件
        /// </summary>
        public event ConnectMobileDataDirectoryHandle connectedDirectHandle;
        /// <summary>
        /// The same PathItems object is kept for the life of the instance and is cleared at the
        /// start of every tick.
        /// </summary>
        private PathItems _findMobileDataDir = new PathItems();//找到的移动端下载数据的路径
        /// <summary>
        /// Non-fixed drives seen at the last refresh; WndProc uses its count to decide whether a
        /// device is still attached.
        /// </summary>
        private readonly List<DriveInfo> _removableDriveInfoLis = new List<DriveInfo>();//可移动设备列表

        public static object ConectionLock = new object();
        /// <summary>
        /// Set to true by a tick that finds any folder and to false by a removal message;
        /// IsConnected exposes it read-only.
        /// </summary>
        private bool _isConnected ;//是否连接了Andrid设备
        public bool IsConnected { get { return  _isConnected; } }  
        /// <summary>
        /// Keeps repeated link signals from starting the timer again; it is cleared once a tick
        /// finds data.
        /// </summary>
        private bool _startMonitor = false;
        private DispatcherTimer m_dispatchTimer;//计时器

        private MonitorRemovableVolume()
        {
        }

        /// <summary>
        /// Must be called before any link signal or device message is handled. Setting IsEnabled to
        /// true starts the timer at once, so ticks begin even before a link signal. Each call
        /// builds a new timer and adds another link subscription.
        /// </summary>
        public void InitialWpfWindows(Window window)
        {
            m_window = window;
            m_dispatchTimer = new System.Windows.Threading.DispatcherTimer();
            m_dispatchTimer.Interval = TimeSpan.FromSeconds(0.5);//0.5秒检测一次
            m_dispatchTimer.Tick += new EventHandler(m_dispatchTimer_Tick);
            m_dispatchTimer.IsEnabled = true;

            //监听安卓设备的链接请求应答信号
            StartMonitorCommand.Instance.AndroidLink += new AndroidLinkHandler(AndroidLinkInstance_AndroidLink);
        }

        /// <summary>
        /// A link signal starts the timer once, until a tick finds data. An unlink signal raises
        /// disConnectHandle with true without touching the timer or _isConnected.
        /// </summary>
        private void AndroidLinkInstance_AndroidLink(object sender, AndroidLinkArgs e)
        {
            if (e.IsLink)
            {
                //设备已连接后，启动计时器检测设备
                if (!_startMonitor)
                {
                    m_dispatchTimer.Start();
                    _startMonitor = true;
                }
            }
            else
            {
                disConnectHandle(this, true);
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread every half second while the timer is enabled. Device root
        /// folders are added with Flag 1 and project folders with Flag 0, and a null or empty list
        /// from the browser adds nothing. When StartMonitorCommand.IsLink() is false, nothing is
        /// added and the tick only refreshes the drive list.
        /// </summary>
        private void m_dispatchTimer_Tick(object sender, EventArgs e)
        {
            MobileDataDir.Clear();
            //android设备连接后，调用服务接口，检测仪通过Android接口检测是否有Android
            lock (_removableDriveInfoLis)
            {
                if (StartMonitorCommand.IsLink())
                {
                    // When the assistant is not yet connected, LinkAndroid(true) is called first;
                    // the scan that follows is the same in both branches.
                    if(!AndroidAssistant.PcAdrdCommHelper.IsConnectedAndroid)//安卓仪未连接
                    {
                        
                        MenuCommands.LinkAndroid(true);//连接安卓仪

                        //扫描设备
                        var basePathlis = AndroidFilesBrowserWin.Instance.GetAndroidRmpBaseDirectorys();//扫描设备根目录                      
                        if (basePathlis != null && basePathlis.Count > 0)
                        {
                            foreach (var item in basePathlis)
                            {
                                string fullPath = item;//设备根目录
                                MobileDataDir.Add(new PathItem() { Flag = 1, FullPath = fullPath });
                            }
                        }

                        var pathlis = AndroidFilesBrowserWin.Instance.GetAndroidRmpDirectorys();//扫描设备工程路径                        
                        if (pathlis != null && pathlis.Count > 0)
                        {
                            foreach (var item in pathlis)
                            {
                                string fullPath = item;//设备工程路径
                                MobileDataDir.Add(new PathItem() { Flag = 0, FullPath = fullPath });
                            }
                        }
                    }
                    else//安卓仪已连接
                    {
                        
                        //扫描设备
                        var basePathlis = AndroidFilesBrowserWin.Instance.GetAndroidRmpBaseDirectorys();//扫描设备根目录
                        if (basePathlis != null && basePathlis.Count > 0)
                        {
                            foreach (var item in basePathlis)
                            {
                                string fullPath = item;//设备根目录
                                MobileDataDir.Add(new PathItem() { Flag = 1, FullPath = fullPath });
                            }
                        }
                        var pathlis = AndroidFilesBrowserWin.Instance.GetAndroidRmpDirectorys();//扫描设备工程路径
                        
                        if (pathlis != null && pathlis.Count > 0)
                        {
                            foreach (var item in pathlis)
                            {
                                string fullPath = item;//设备工程路径
                                MobileDataDir.Add(new PathItem() { Flag = 0, FullPath = fullPath });
                            }
                        }
                    }
                }

            }

            // Any folder found, root or project, counts as connected. For example, one root and
            // two project folders give a Count of 3, so handlers receive all three entries and the
            // timer stops.
            _isConnected = MobileDataDir.Count > 0;

            // Handlers get the live list, which the next tick clears. Handlers that keep entries
            // past that point need their own copies, for example through PathItem.Clone.
            if (_isConnected)
            {
                if (connectedDirectHandle != null)
                    connectedDirectHandle(this, MobileDataDir);

                m_dispatchTimer.Stop();
                _startMonitor = false;
            }
            else
            {
                // Here only DriveType.Removable drives are listed, while WndProc keeps every
                // non-fixed drive, such as optical or network drives.
                DriveInfo[] infolist = DriveInfo.GetDrives();
                _removableDriveInfoLis.Clear();
                foreach (DriveInfo drive in infolist)
                {
                    if (drive.DriveType == DriveType.Removable)
                    {
                        EngineBase.Services.SD.Log.Info(drive.Name + "-" + drive.DriveType);
                        _removableDriveInfoLis.Add(drive);
                    }
                }
            }
        }

        /// <summary>
        /// Matches the HwndSourceHook signature. handled is never set and IntPtr.Zero is always
        /// returned, so the message also reaches other hooks. Any exception is shown in a message
        /// box instead of propagating.
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                //插入USB(类型7的)或者是安卓移动设别（类型4,6）
                if (msg == WM_DEVICECHANGE)
                {
                    EngineBase.Services.SD.Log.Info(wParam.ToString());
                    // For WM_DEVICECHANGE the event code is in wParam; lParam is not read.
                    switch (wParam.ToInt32())
                    {
                        //安卓设备插入拔出有 未知 USB插入拔出都有
                        case WM_DEVICECHANGE:
                            break;
                        //连接USB设备或者是移动安卓设备,并且连接进来的不是固定磁盘，不是安卓提供的固定磁盘
                        //失败不处理
                        case DBT_DEVICEARRIVAL:
                            // On arrival the non-fixed drive list is rebuilt and the timer is
                            // started if it was off, so the next tick rescans for project folders.
                            DriveInfo[] drivelis = DriveInfo.GetDrives();
                            _removableDriveInfoLis.Clear();
                            if (!m_dispatchTimer.IsEnabled)
                                m_dispatchTimer.Start();
                            foreach (var item in drivelis)//刷新一次盘列表
                            {
                                if (item.DriveType != DriveType.Fixed)
                                {
                                    EngineBase.Services.SD.Log.Info(item.Name + "-" + item.DriveType);
                                    _removableDriveInfoLis.Add(item);
                                }
                            }
                            //android设备连接后，计时器可能没有激活
                            if (!_isConnected && m_dispatchTimer.IsEnabled)
                                m_dispatchTimer.Start();
                            break;
                        case DBT_CONFIGCHANGECANCELED:
                            break;
                        case DBT_CONFIGCHANGED:
                            break;
                        case DBT_CUSTOMEVENT:
                            break;
                        case DBT_DEVICEQUERYREMOVE:
                            break;
                        case DBT_DEVICEQUERYREMOVEFAILED:
                            break;
                        case DBT_DEVICEREMOVECOMPLETE:
                            // After a removal the list is rebuilt first, so its count reflects
                            // only what is still attached.
                            DriveInfo[] drivelis3 = DriveInfo.GetDrives();
                            _removableDriveInfoLis.Clear();
                            foreach (var item in drivelis3)//刷新一次盘列表
                            {
                                if (item.DriveType != DriveType.Fixed)
                                {
                                    EngineBase.Services.SD.Log.Info(item.Name + "-" + item.DriveType);
                                    _removableDriveInfoLis.Add(item);
                                }
                            }

                            // With the timer running, remaining non-fixed drives keep the scan
                            // going; if none are left, the scan stops and true is reported.
                            if (m_dispatchTimer.IsEnabled)
                            {
                                //也有可能有其他固定磁盘断开的信号到达，所以此处断开操作需要等判读移动设备是否已断开
                                if (_removableDriveInfoLis.Count > 0)
                                {
                                    if (!_isConnected)
                                        m_dispatchTimer.Start();
                                }
                                else
                                {
                                    _isConnected = false;
                                    m_dispatchTimer.Stop();

                                    disConnectHandle(this, true);
                                }


                            }
                            else
                            {
                                // With the timer stopped, as after a successful scan, the
                                // connected state is cleared. If one non-fixed drive is still
                                // listed, the scan restarts and false is reported; if none are
                                // left, true is reported.
                                _isConnected = false;
                                if (_removableDriveInfoLis.Count > 0)
                                {
                                    m_dispatchTimer.Start();
                                    disConnectHandle(this, false);
                                }
                                else
                                    disConnectHandle(this, true);
                            }
                            break;
                        case DBT_DEVICEREMOVEPENDING:
                            break;
                        case DBT_DEVICETYPESPECIFIC:
                            break;
                        case DBT_DEVNODES_CHANGED:
                            break;
                        case DBT_QUERYCHANGECONFIG:
                            break;
                        case DBT_USERDEFINED:
                            break;
                        default:
                            break;
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Returns the full path of the first subPath folder under the first topPath folder at the
        /// drive root, matched by name, or "" when the root or either folder is missing. The
        /// recursive search throws if it meets a folder it cannot read, and that exception reaches
        /// the caller.
        /// </summary>
        public string FindPath(DriveInfo drivInfo)
        {
            
            string wantedDirPath = "";
            DirectoryInfo rootDir = drivInfo.RootDirectory;
            if (rootDir.Exists)
            {
                DirectoryInfo[] topDirs = rootDir.GetDirectories(topPath, SearchOption.TopDirectoryOnly);
                if (topDirs.Length > 0)
                {
                    DirectoryInfo topDir = topDirs[0];
                    DirectoryInfo[] subDirs = topDir.GetDirectories(subPath, SearchOption.AllDirectories);
                    if (subDirs.Length > 0)
                    {
                        DirectoryInfo subDir = subDirs[0];
                        wantedDirPath = subDir.FullName;
                    }
                }
            }
            return wantedDirPath;
        }
        /// <summary>
        /// Runs the same search from any directory path instead of a drive root; a path that does
        /// not exist returns "".
        /// </summary>
        public string FindPath(string pathNode)
        {
            string wantedDirPath = "";
            DirectoryInfo rootDir = new DirectoryInfo(pathNode);
            if (rootDir.Exists)
            {
                DirectoryInfo[] topDirs = rootDir.GetDirectories(topPath, SearchOption.TopDirectoryOnly);
                if (topDirs.Length > 0)
                {
                    DirectoryInfo topDir = topDirs[0];
                    DirectoryInfo[] subDirs = topDir.GetDirectories(subPath, SearchOption.AllDirectories);
                    if (subDirs.Length > 0)
                    {
                        DirectoryInfo subDir = subDirs[0];
                        wantedDirPath = subDir.FullName;
                    }
                }
            }
            return wantedDirPath;
        }

        /// <summary>
        /// 拿到mtp设备（例如手机通过 MTP 方式，或者电脑驱动）
        /// </summary>
        /// <returns></returns>
        public string GetPortableDevice()
        {
            // Queries WMI for every CIM_LogicalDevice and keeps those whose Description equals one
            // fixed literal, appending each Name followed by an empty line; with no match the
            // result is "". Convert.ToString turns a null property into "", so such devices are
            // simply skipped.
            StringBuilder SB = new StringBuilder();
            ManagementObjectSearcher MOS = new ManagementObjectSearcher("SELECT * FROM CIM_LogicalDevice");
            foreach (ManagementObject s in MOS.Get())
            {
                if (Convert.ToString(s["Description"]).ToString() == "SM-T700")
                {
                    SB.AppendLine(Convert.ToString(s["Name"]));
                    SB.AppendLine("");
                }
            }
            return SB.ToString();
        }


        /// <summary>
        /// 移动端数据路径
        /// </summary>
        public string MobileDataCatalog { get; set; }

        /// <summary>
        /// The setter is private, so callers share the single live list.
        /// </summary>
        public PathItems MobileDataDir
        {
            get { return _findMobileDataDir; }
            private set { _findMobileDataDir = value; }
        }
    }


    /// <summary>
    /// 数据路径
    /// </summary>
    public class PathItem
    {
        /// <summary>
        /// 全路径
        /// </summary>
        public string FullPath { get; set; }
        /// <summary>
        /// 标识。 （设备）根目录--1  （设备数据）工程文件夹--0 
        /// </summary>
        public int  Flag { get; set; }

        /// <summary>
        /// Shallow copy of both properties, unaffected by later changes to the source item.
        /// </summary>
        public PathItem Clone()
        {
            return new PathItem() { FullPath = this.FullPath,Flag = this.Flag};
        }

        /// <summary>
        /// Falls back to the type name when FullPath is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(FullPath))
                return FullPath;
            return base.ToString();
        }
    }

    public class PathItems : List<PathItem>
    {
        /// <summary>
        /// Matches on FullPath alone with an ordinal, case-sensitive comparison; Flag is ignored,
        /// and a null item throws.
        /// </summary>
        public bool ContaionsItem(PathItem item)
        {
            foreach (var pitem in this)
            {
                if (item.FullPath == pitem.FullPath)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Index of the first entry with the same FullPath, or -1 when none matches.
        /// </summary>
        public int IndexOfItem(PathItem item)
        {
            for (int i = 0; i < this.Count; i++)
            {
                PathItem curItem = this[i];
                if (item.FullPath == curItem.FullPath)
                {
                    return i;
                }
            }
            return -1;
        }


        /// <summary>
        /// Checks in one direction only: true when every item of obj has a FullPath match here, so
        /// extra items in this list are allowed. For example, this {A, B} against obj {A} gives
        /// true, against {A, C} gives false, and against an empty PathItems gives true. null or any
        /// other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is PathItems)
            {
                PathItems pathitems = obj as PathItems;
                foreach (var item in pathitems)
                {
                    if (!ContaionsItem(item))
                        return false;
                }
            }
            else
                return false;
            return true;
        }
    }
}
