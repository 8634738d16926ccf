using System;

using EngineBase.Services;
using ICSharpCode.Core;
using EngineBase.GUI;
using System.Windows;
using AndroidAssistant.View;
using System.Threading;
using System.Windows.Interop;
using System.IO;
using System.Management;
using System.Collections.Generic;


namespace AndroidAssistant.Command
{
    /// <summary>
    /// Polls for a supported tablet or a removable drive on two thread-pool timers and hands each
    /// result to the UI thread. One shared instance is reached through Instance.
    /// </summary>
    public class StartMonitorCommand : AbstractCommand
    {
        /// <summary>
        /// The add-in tree creates this command at start (/Workspace/Autostart); that first
        /// instance becomes Instance, so the monitor it runs is the one the code reads.
        /// </summary>
        public StartMonitorCommand()
        {
            if (_instance == null)
                _instance = this;
        }


        public static StartMonitorCommand Instance
        {
            get {
                if (_instance == null)
                    _instance = new StartMonitorCommand();
                return _instance;

            }
        }
        /// <summary>
        /// Both timers tick every 5 s. _linkStateTimer starts after 6 s and runs until Stop. _connectTimer starts
        /// after 8 s and is dropped once a connection is made. MenuCommands calls this only while
        /// IsMonitor is false.
        /// </summary>
        public override void Run()
        {
            IsMonitor = true;
            _connectTimer = new Timer(new TimerCallback(OnConnectTimer), this, 8000, 5000);
            _linkStateTimer = new Timer(new TimerCallback(OnLinkStateTimer), this, 6000, 5000);
        }
        /// <summary>
        /// Runs on a thread-pool thread. The work is marshalled to the UI thread because
        /// LinkAndroid and the browser window are touched. Nothing happens before the workbench
        /// exists.
        /// </summary>
        protected void OnConnectTimer(object state)
        {
            if (WorkbenchSingleton.Workbench == null)
                return;
            WorkbenchSingleton.SafeThreadCall((Action)(() =>
                {
                    // With auto-run off this timer does nothing, but OnLinkStateTimer still reports
                    // the link state.
                    if (AndroidFilesBrowserWin.Instance.IsAutoRun==false)
                        return;
                    bool isLink = IsLink();
                    if (isLink)
                    {
                        MenuCommands.LinkAndroid();
                        // Once connected, this timer is disposed so the connect attempt is not
                        // repeated every 5 s. OnLinkStateTimer keeps polling.
                        if (PcAdrdCommHelper.IsConnectedAndroid)
                        {
                            if (_connectTimer != null) {
                                _connectTimer.Dispose();
                                _connectTimer = null;

                            }
                        }
                    }
                    else
                    {
                        // Clearing the flag makes the next IsLink run the full device scan instead
                        // of returning early.
                        PcAdrdCommHelper.IsConnectedAndroid = false;
                    }
                           
                }
            ));

        }
        /// <summary>
        /// Runs whatever IsAutoRun is. It raises AndroidLink on every tick, linked or not, so
        /// subscribers get the state every 5 s.
        /// </summary>
        protected void OnLinkStateTimer(object state)
        {
            if (WorkbenchSingleton.Workbench == null)
                return;
            WorkbenchSingleton.SafeThreadCall((Action)(() =>
            {               
                bool isLink = IsLink();
                if (!isLink)
                    PcAdrdCommHelper.IsConnectedAndroid = false;
                else
                {
                    // When a device is seen and no connect timer exists, one is scheduled again with its first
                    // tick after 15 s, so a device seen after a disconnect gets connected.
                    if (_connectTimer == null)
                        _connectTimer = new Timer(new TimerCallback(OnConnectTimer), this, 15000, 5000);
                }
                    Instance.CallAndroidLink(isLink);
            }
            ));

        }
        /// <summary>
        /// Disposes both timers and does nothing when monitoring is not running. LinkAndroid then
        /// returns early until Run is called again.
        /// </summary>
        public void Stop()
        {           
            if (IsMonitor)
            {
                if (_connectTimer != null)
                {
                    _connectTimer.Dispose();
                    _connectTimer = null;
                }
                if (_linkStateTimer != null)
                {
                    _linkStateTimer.Dispose();
                    _linkStateTimer = null;
                }              
                IsMonitor = false;
            }
        }
        private Timer _connectTimer = null;
        private Timer _linkStateTimer = null;
        bool _isMonitor;
        public bool IsMonitor
        {
            get { return _isMonitor; }
            set { _isMonitor = value; }
        }

        private Window _window = null;

        public event AndroidLinkHandler AndroidLink;
        public void CallAndroidLink(bool link)
        {
            if (AndroidLink != null)
                AndroidLink(this, new AndroidLinkArgs(link));
        }
        /// <summary>
        /// Times are in milliseconds, as Timer.Change takes them. Only the connect timer is
        /// affected.
        /// </summary>
        public void ChangedTimer(long dueTime, long period)
        {
            _connectTimer.Change(dueTime, period);

        }

        #region 判断是否连接
        /// <summary>
        /// While a connection is recorded this returns true without scanning. Otherwise the order
        /// decides ConnectedType: a supported tablet among Plug and Play devices wins, then a
        /// removable drive whose root exists, then any removable drive letter. _flag remembers
        /// which of these matched last. When the match changes, or nothing matches,
        /// IsForceDislinkAndroid is cleared, so a user disconnect holds only while the same kind of
        /// device stays attached. Because _flag starts at 0, the first tablet match does not clear
        /// it.
        /// </summary>
        public static bool IsLink()
        {
            if (PcAdrdCommHelper.IsConnectedAndroid)
                return true;
            ManagementObjectSearcher searcherupan = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");

            
            ManagementObjectCollection queryresult = searcherupan.Get();
            object name, description;
            foreach (ManagementObject mo in queryresult)
            {
                name = mo["Name"];
                // The Description property, not Name, is checked against the supported list.
                // Missing values become "", so IsSurpportPad never gets null.
                description = mo["Description"];

                string sname = name == null ? "" : name.ToString();
                string sdescription = description == null ? "" : description.ToString();

                if (PadSurpportHelper.Helper.IsSurpportPad(sdescription))
                {
                    if (_flag != 0) {
                        PcAdrdCommHelper.IsForceDislinkAndroid = false;
                    }
                    _flag = 0;
                    PcAdrdCommHelper.ConnectedType = AndroidConnectedType.MTP;
                    return true;
                }
            }

            DriveInfo[] driverinfoarray = DriveInfo.GetDrives();
            List<string> removableDrivers = new List<string>();
            foreach (DriveInfo a in driverinfoarray)
            {
                if (a.DriveType == DriveType.Removable)
                {
                    removableDrivers.Add(a.RootDirectory.FullName);
                }
            }
            bool existExportedData = false;
            foreach (string directory in removableDrivers)
            {
                // Directory.Exists is false for a removable drive letter whose root cannot be
                // read. Only a readable root counts as removable storage.
                if (System.IO.Directory.Exists(directory))
                {
                    existExportedData = true;
                    break;
                }
            }
            if (existExportedData)
            {
                PcAdrdCommHelper.ConnectedType = AndroidConnectedType.Removable;
                if (_flag != 2)
                {
                    PcAdrdCommHelper.IsForceDislinkAndroid = false;
                }
                _flag = 2;
                return true;
            }
            else
            {
                // A removable drive letter with no readable root is still treated as a tablet
                // connection over MTP.
                if (removableDrivers.Count > 0)
                {
                    PcAdrdCommHelper.ConnectedType = AndroidConnectedType.MTP;
                    if (_flag != 1)
                    {
                        PcAdrdCommHelper.IsForceDislinkAndroid = false;
                    }
                    _flag = 1;
                    return true;
                }
                    
                else
                {
                    // Nothing found, so a user disconnect is forgotten and the next attached
                    // device connects again.
                    PcAdrdCommHelper.IsForceDislinkAndroid = false;
                    return false;
                }

            }
        
        }


        static StartMonitorCommand _instance = null;
        /// <summary>
        /// 0 means a supported tablet was found, 1 a removable letter without a readable root, 2 a
        /// readable removable drive.
        /// </summary>
        static int _flag = 0;
        #endregion

        #region Removable

        /// /<summary>
        ///  用来初始化，必须在窗口显示后调用
        ///  /
        ///  /
        ///  参数 指定的窗口
        ///  /
        [System.Obsolete]
        public void InitRemovableMonitor(Window window)
        {
            this._window = window;
            // FromVisual returns null until the window has a native handle, and then no hook is
            // added. That is why this must run after the window is shown.
            HwndSource source = PresentationSource.FromVisual(window) as HwndSource;
            if (source != null)
            {
                source.AddHook(new HwndSourceHook(WndProc));
            }
            DriveInfo[] drivers = System.IO.DriveInfo.GetDrives();
            foreach (DriveInfo driver in drivers)
            {//一般情况下适配器、网络、无盘、光盘为这四种，其中RAM Disk／Temporary Storage为Fixed类型，但暂用不到        

                if (driver.DriveType == System.IO.DriveType.Fixed)
                    continue;
            }
        }

        /// /<summary>
        ///  监视Windows消息
        ///  /
        [System.Obsolete]
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // handled is never set and IntPtr.Zero is returned, so every message still reaches the
            // window's normal processing. Any exception is shown in a message box instead of
            // leaving the window procedure.
            try
            {
                switch (msg)
                {
                    // hwnd 窗口的句柄，指那个窗口接收到设备改变的消息。
                    // msg 特定的消息码 这里就应该为WM_DEVICECHANGE，其他消息则忽略。
                    // wParam 描述设备改变消息的类型，常用的有DBT_DEVICEARRIVAL（设备加入消息）
                    // lParam 用于描述改变设备的信息，常用的是其类型为DEV_BROADCAST_HDR结构的指针，
                    //            DEV_BROADCAST_HDR结构用于向系统或应用程序发送设备信息。
                    //            如果不关心具体的设备信息的话，不用对它做任何操作。
                    // 这里hwnd、lParam没有做任何处理。
                    case WM_DEVICECHANGE:
                        {
                            // Every WM_DEVICECHANGE is logged with its wParam code, including
                            // codes not handled below.
                            SD.Log.Info(wParam.ToString());
                            switch (wParam.ToInt32())
                            {
                                case DBT_DEVICEARRIVAL:
                                    {
                                        DriveInfo[] drivers = System.IO.DriveInfo.GetDrives();
                                        foreach (DriveInfo driver in drivers)
                                        {//一般情况下适配器、网络、无盘、光盘为这四种，其中RAM Disk／Temporary Storage为Fixed类型，但暂用不到
                                           

                                            if (driver.DriveType == System.IO.DriveType.Fixed)
                                                continue;
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }

                            switch (wParam.ToInt32())
                            {
                                // (wParam)值的意义：
                                // DBT_CONFIGCHANGECANCELED A request to change the current configuration (dock or undock) has been canceled.
                                case DBT_CONFIGCHANGECANCELED:
                                    {

                                        break;
                                    }
                                // DBT_CONFIGCHANGED The current configuration has changed, due to a dock or undock.
                                case DBT_CONFIGCHANGED:
                                    {
                                        break;
                                    }
                                // DBT_CUSTOMEVENT A custom event has occurred. 
                                case DBT_CUSTOMEVENT:
                                    {

                                        break;
                                    }
                                // DBT_DEVICEQUERYREMOVE Permission is requested to remove a device or piece of media. 
                                //                                                      Any application can deny this request and cancel the removal.
                                case DBT_DEVICEQUERYREMOVE:
                                    {

                                        break;
                                    }
                                // DBT_DEVICEQUERYREMOVEFAILED Request to remove a device or piece of media has been canceled.
                                case DBT_DEVICEQUERYREMOVEFAILED:
                                    {

                                        break;
                                    }
                                // DBT_DEVICEREMOVECOMPLETE A device or piece of media has been removed. 
                                case DBT_DEVICEREMOVECOMPLETE:
                                    {
                                        DriveInfo[] drivers = System.IO.DriveInfo.GetDrives();
                                        foreach (DriveInfo driver in drivers)
                                        {//一般情况下适配器、网络、无盘、光盘为这四种，其中RAM Disk／Temporary Storage为Fixed类型，但暂用不到

                                            
                                             if (driver.DriveType == System.IO.DriveType.Fixed)
                                                continue;

                                        }

                                        break;
                                    }
                                // DBT_DEVICEREMOVEPENDING A device or piece of media is about to be removed. 
                                // Cannot be denied.
                                case DBT_DEVICEREMOVEPENDING:
                                    {

                                        break;
                                    }
                                // DBT_DEVICETYPESPECIFIC A device-specific event has occurred.
                                case DBT_DEVICETYPESPECIFIC:
                                    {

                                        break;
                                    }
                                // DBT_DEVNODES_CHANGED A device has been added to or removed from the system. 
                                case DBT_DEVNODES_CHANGED:
                                    {

                                        break;
                                    }
                                // DBT_QUERYCHANGECONFIG Permission is requested to change the current configuration (dock or undock).
                                case DBT_QUERYCHANGECONFIG:
                                    {

                                        break;
                                    }
                                // DBT_USERDEFINED The meaning of this message is user-defined. 
                                case DBT_USERDEFINED:
                                    {

                                        break;
                                    }
                            }
                            break;
                        }

                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// These are the Win32 WM_DEVICECHANGE message number and the DBT_* wParam codes.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x219;      // 设备改变 
        public const int DBT_DEVICEARRIVAL = 0x8000;  // 设备加入 
        public const int DBT_CONFIGCHANGECANCELED = 0x0019; // A request to change the current configuration (dock or undock) has been canceled.
        public const int DBT_CONFIGCHANGED = 0x0018; // The current configuration has changed, due to a dock or undock.
        public const int DBT_CUSTOMEVENT = 0x8006; // A custom event has occurred. 
        public const int DBT_DEVICEQUERYREMOVE = 0x8001; // Permission is requested to remove a device or piece of media. 
        //                                                      Any application can deny this request and cancel the removal.
        public const int DBT_DEVICEQUERYREMOVEFAILED = 0x8002; // Request to remove a device or piece of media has been canceled.
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004; // A device or piece of media has been removed. 
        public const int DBT_DEVICEREMOVEPENDING = 0x8003; // A device or piece of media is about to be removed. 
        // Cannot be denied.
        public const int DBT_DEVICETYPESPECIFIC = 0x8005; // A device-specific event has occurred.
        public const int DBT_DEVNODES_CHANGED = 0x0007; //  A device has been added to or removed from the system. 
        public const int DBT_QUERYCHANGECONFIG = 0x0017; //  Permission is requested to change the current configuration (dock or undock).
        public const int DBT_USERDEFINED = 0xFFFF; //  The meaning of this message is user-defined. 
        #endregion
    }
}
