/*
 * Starts the application and handles the single-instance case. When only one copy is allowed and
 * another copy is already running, the command-line arguments can be forwarded to the running
 * copies in a WM_COPYDATA message instead of starting a new copy. A normal start goes through
 * RunSplashScreenExe, which shows the splash form and calls Run. Run checks the environment,
 * initializes services, resources, add-ins and the licence, then builds the workbench in
 * InitializeApplication and enters the WPF message loop. Progress text and the final close request
 * reach the splash window through WM_COPYDATA. Main's finally block closes the "SysTray" window on
 * every way out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Services;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ICSharpCode.Core;
using System.Resources;
using System.ComponentModel.Design;
using EngineBase;
using EngineBase.Commands;
using EngineBase.Controls;
using EngineBase.Encryption;
using EngineBase.Features.OtherManager;
using EngineBase.GUI;
using EngineBase.Logging;
using EngineBase.Services;
using EngineBase.Util.LoadHistoryToolBar;
using StartupApp.Splash;
using Timer = System.Timers.Timer;
using System.Configuration;
using EngineBase.GUI.Commands;
using EngineBase.Shell;
using EngineBase.Shell.Commands;
using EngineBase.Shell.FuncWrapper;
using StartupApp;

namespace StartupApp
{
    /// <summary>
    ///     程序入口类
    /// </summary>
    public static class Start
    {
        #region 私有变量等
        /// <summary>
        /// 启动时的命令行参数
        /// </summary>
        private static string[] commandLineArgs = null;

        /// <summary>
        ///     日志
        /// </summary>
        private static ILoggingService _log;

        private static bool _temIsRunSingleInstance = false;

        /// <summary>
        /// Set in Main and read again in InitializeApplication for the start type, so Main must
        /// assign it before Run is reached.
        /// </summary>
        private static IConfigService _config;

        /// <summary>
        /// dwData code sent with the forwarded "[OpenDataByArgs][...]" message to the other running
        /// copies.
        /// </summary>
        private const int OpenDataTaskType = 6;

        /// <summary>
        /// dwData code that tells the splash window to close once the workbench is ready.
        /// </summary>
        private const int CloseSplashTaskType = 3;

        /// <summary>
        /// dwData code that marks progress text for the splash window in SetLogToSplashScreen.
        /// </summary>
        private const int SplashLogTaskType = 6;

        /// <summary>
        /// 启动时的命令行参数
        /// </summary>
        public static string[] CommandLineArgs
        {
            // Returns null until Main stores args in its first statement.
            get { return commandLineArgs; }
        }

        /// <summary>
        /// 仅当调试器未攀附和没有在命令行中提供时使用异常窗口打开
        /// </summary>
        private static bool UseExceptionBox
        {
            get
            {
                if (Debugger.IsAttached)
                    return false;
                foreach (var arg in commandLineArgs)
                    if (arg.Contains("noExceptionBox"))
                        return false;

                return true;
            }
        }
        #endregion
        /// <summary>
        ///     系统主入口函数
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Stored first, because CommandLineArgs, the forwarding branch and the splash form all
            // read this field.
            commandLineArgs = args;
            // A console logger, so messages can be written before the configuration and the core
            // services exist.
            _log = new TextWriterLoggingService(Console.Out);

            #region 加载更新日志

            // Builds one update-log entry with a single content item and saves it on every launch,
            // in the order add, UpdateId, save.
            var log = new UpdateLog
            {
                Id = 1,
                UpdateDate = "2016年9月1日",
                TestPeople = "Alice & Bob",
                SubmitPeople = "Carol",
            };
            log.Contents.Add(new UpdateContent()
            {
                Id = 1,
                Name = "优化连接助手功能，当平板软件未启动时，尝试连接一次失败后，不再继续连接，如需要连接需进入连接助手手动连接",
                Description = ""
            });
            UpdateLogHelper.Helper.AddUpdateLog(log);
            UpdateLogHelper.Helper.Logs.UpdateId();
            UpdateLogHelper.Helper.SaveLogs();

            #endregion

            //设置当前产品名称
            ConfigService.CurrentProductName = "DZDC";
            ConfigService.IsShowDocViewClosingTip = false;
            // A separate wrapper from _config; only its IsSaveErroToLog flag is set here.
            var config = new ConfigServiceWrapper();
            config.IsSaveErroToLog = false;
            try
            {
                _log.Info("程序开始");
                _config = new ConfigServiceWrapper();

                // GetProcessesByName also returns this process, so fewer than two matches means no
                // other copy is running. For example, one match starts normally and two matches go
                // to the else branch.
                if (_config.IsAPPRunSingleInstance)
                {
                    Process[] temp = Process.GetProcessesByName(ConfigService.AppName);
                    if (temp == null || temp.Length < 2)
                    {
                        RunSplashScreenExe();
                    }
                    else
                    {
                        // If another copy is running and no arguments were given, nothing is
                        // started and Main goes straight to finally.
                        if (CommandLineArgs != null && CommandLineArgs.Length > 0)
                        {
                            // Yes starts a full new copy despite the setting. No forwards the
                            // serialized arguments to the running copies, and this process then
                            // ends.
                            if (WpfMessageBox.ShowQuestionEx(
                                "当前系统设置为仅允许单个实例运行，是否强制在新的实例程序中打开数据？", "询问", true).Value)
                                RunSplashScreenExe();
                            else
                            {
                                //对参数的处理
                                string argsSerializable = BinarySerializable.Serialize(CommandLineArgs, true);

                                // The payload is bracketed so the receiver can split it on '[' and
                                // ']'.
                                string task = "[OpenDataByArgs][" + argsSerializable + "]";
                                //发送消息
                                byte[] sarr = System.Text.Encoding.Default.GetBytes(task);
                                int len = sarr.Length;
                                COPYDATASTRUCT cds;
                                cds.dwData = (IntPtr)OpenDataTaskType;
                                cds.lpData = task;
                                // cbData counts the bytes in the Default encoding plus one for a
                                // terminator. For example, a 20-byte payload gives cbData 21.
                                cds.cbData = len + 1;
                                //1:获取句柄 ,发送消息
                                for (int i = 0; i < temp.Length; i++)
                                {
                                    int handle = temp[i].MainWindowHandle.ToInt32();
                                    Win32API.SendMessageToSpecificWindow(handle, ref cds, false, (int)Win32API.WM.WM_COPYDATA, 0);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RunSplashScreenExe();
                }
            }
            catch (Exception ex)
            {
                // Any failure while starting is shown as an error, and then the finally block
                // runs.
                WpfMessageBox.SafeThreadShowError(ex.ToString(), "发生了未处理的异常,将退出当前系统", null);
            }
            finally
            {
                try
                {
                    // Runs on every exit path of Main, including after the application loop in
                    // InitializeApplication returns, and sends WM_CLOSE to the window found as
                    // "SysTray".
                    int handle = Win32API.GetSpecificOpenedWindowHandle("SysTray");
                    Win32API.SendMessage((IntPtr)handle, (int)Win32API.WM.WM_CLOSE, 0, 0);
                }
                catch (Exception ex)
                {
                    WpfMessageBox.ShowException(ex, "出错了");
                }
            }
        }

        private static void RunSplashScreen()
        {
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
            bool noLogo = false;
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            SplashScreenWpf.SetCommandLineArgs(commandLineArgs);

            foreach (var parameter in SplashScreenWpf.GetParameterList())
            {
                if ("nologo".Equals(parameter, StringComparison.OrdinalIgnoreCase))
                    noLogo = true;
            }
            if (!noLogo)
            {
                if (SplashScreenWpf.SplashScreen == null || (SplashScreenWpf.SplashScreen.DialogResult.HasValue))
                {
                    SplashScreenWpf.SplashScreen = new SplashScreenWpf();
                    SplashScreenWpf.SplashScreen.Loaded += SplashScreen_Loaded;
                    SplashScreenWpf.SplashScreen.ShowDialog();
                }
            }
        }

        private static void SplashScreen_Loaded(object sender, RoutedEventArgs e)
        {
            //启动异步的执行
            AsynUIService.AddTask(new SplashScreenAsynTask(CommandLineArgs));
        }





        /// <summary>
        ///     程序运行
        /// </summary>
        private static void Run()
        {
            SetLogToSplashScreen("正在检查运行环境...");
            // Returns early, with nothing initialized, if the runtime is too old.
            if (!CheckEnvironment())
                return;
            SetLogToSplashScreen("正在初始化...");
            // SD must be initialized before ServiceSingleton.ServiceProvider is read on the next
            // line.
            SD.InitializeForUnitTests();
            // The cast gives null when the provider is not a container, so the database service is
            // added only when both checks pass.
            System.ComponentModel.Design.IServiceContainer container = ServiceSingleton.ServiceProvider as System.ComponentModel.Design.IServiceContainer;

            if (ServiceSingleton.ServiceProvider != null && container != null)
            {
                container.AddService(typeof(IDatabaseServiceContainer), new DatabasePetaPocoService());
            }
            SetLogToSplashScreen("正在初始资源...");
            // Core services and add-ins are started here, before the licence setup and before the
            // workbench is created.
            LoadResources();

            LoadRegistrayFile.GetGuestUser();
            LoadRegistrayFile.Flag = 999;
            LoadRegistrayFile.LoadLicFile("");
            ConfigService.IsAPPPreviewActivated = false;

            SetLogToSplashScreen("正在初始化视图...");
            InitializeApplication();
        }

        private static bool CheckEnvironment()
        {
            // Environment.Version is the CLR version. For example, 4.0.30319 passes and any 2.x
            // fails with a warning.
            if (Environment.Version < new Version(4, 0, 0))
            {
                WpfMessageBox.SafeThreadShowWarning("本系统需要 .NET 4.0. 当前的.net版本为: " + Environment.Version,
                    "Demo_Engine");
                return false;
            }

            // DoNotVerify returns the Windows folder path without checking that it exists. WINDIR
            // is overwritten for this process only when it differs from that path.
            string expectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows,
                Environment.SpecialFolderOption.DoNotVerify);
            if (Environment.GetEnvironmentVariable("WINDIR") != expectedPath)
            {
                Environment.SetEnvironmentVariable("WINDIR", expectedPath);
            }
            return true;
        }

        private static void LoadResources()
        {
            try
            {
                // Setting the console encoding can throw IOException, which is ignored so startup
                // continues.
                Console.OutputEncoding = Encoding.Default;
            }
            catch (IOException) { }
            LoggingService.Info("Application start");
            _log.Info("Application start");
            SetLogToSplashScreen("Application start");
            Assembly exe = typeof(Start).Assembly;

            // Later paths such as "data" and "AddIns" are built from this root, so it must be set
            // before they are used.
            FileUtility.ApplicationRootPath = Path.GetDirectoryName(exe.Location);

            _log.Info("Starting core services...");
            LoggingService.Info("Starting core services...");
            SetLogToSplashScreen("Starting core services...");

            var startup = new CoreStartup("StartupApp");

            // The settingsPath app setting overrides the default. When it is missing or empty, the
            // folder becomes ApplicationData\GARDEDOR.
            string appDataDir = ConfigurationManager.AppSettings["settingsPath"];

            if (string.IsNullOrEmpty(appDataDir))
            {
                appDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GARDEDOR");
            }

            // Property storage uses appDataDir together with the "data" folder under the
            // application root, with the name "AppProperties".
            var properties = new EngineBase.Services.PropertyService(DirectoryName.Create(appDataDir),
                DirectoryName.Create(Path.Combine(FileUtility.ApplicationRootPath, "data")), "AppProperties");

            // The property service must be built before StartCoreServices, which receives it.
            startup.StartCoreServices(properties);

            MessageService.ProductName = "示例资源监测与管理基础平台";

            // Resource names come from the assembly name. For an assembly named StartupApp this
            // gives StartupApp.StringResources, StartupApp.StringResources_en for English, and
            // StartupApp.ImageResources.
            ResourceService.RegisterNeutralStrings(new
                ResourceManager(exe.GetName().Name + ".StringResources", exe));
            ResourceService.RegisterStrings(exe.GetName().Name + ".StringResources_en", exe, LanguageType.English, true);
            ResourceService.RegisterNeutralImages(new ResourceManager(exe.GetName().Name + ".ImageResources",
                exe));

            // Connects the core command wrapper to WPF, so that command conditions are
            // re-evaluated whenever CommandManager raises RequerySuggested.
            CommandWrapper.LinkCommandCreator = link => new EngineBase.Commands.LinkCommand(link);
            CommandWrapper.RegisterConditionRequerySuggestedHandler = eh => CommandManager.RequerySuggested += eh;
            CommandWrapper.UnregisterConditionRequerySuggestedHandler = eh => CommandManager.RequerySuggested -= eh;
            _log.Info("Looking for AddIns...");
            LoggingService.Info("Looking for AddIns...");
            SetLogToSplashScreen("Looking for AddIns...");
            // Add-ins are collected from the AddIns folder, from AddIns.xml and from the user
            // folders in the config directory. RunInitialization comes last and loads everything
            // registered so far.
            startup.AddAddInsFromDirectory(Path.Combine(FileUtility.ApplicationRootPath, "AddIns"));
            startup.ConfigureExternalAddIns(Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "AddIns.xml"));
            startup.ConfigureUserAddIns(Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "AddInInstallTemp"), Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "AddIns"));
            _log.Info("Loading AddInTree...");
            LoggingService.Info("Loading AddInTree...");
            SetLogToSplashScreen("Loading AddInTree...");
            startup.RunInitialization();
        }

        /// <summary>
        ///     界面工程初始化
        /// </summary>
        private static void InitializeApplication()
        {
            _log.Info("Initializing Workbench...");
            LoggingService.Info("Initializing Workbench...");
            SetLogToSplashScreen("Initializing Workbench...");

            // MainWindow is read after this call and depends on the workbench being initialized
            // here.
            WorkbenchSingleton.InitializeWorkbench(AppMainWindowStyles.FluentMainWindow);

            try
            {
                _log.Info("Running application...");
                LoggingService.Info("Running application...");
                SetLogToSplashScreen("Running application...");
                ConfigService.AeRuntimeLevel = AeRuntimeLicenseLevel.None;
                Window mainWindow = WorkbenchSingleton.MainWindow;
                mainWindow.Closing += win_Closing;
                // The window's PropertyChanged event also carries text commands, which
                // Start_PropertyChanged parses from PropertyName.
                if (mainWindow is INotifyPropertyChanged child)
                    child.PropertyChanged += Start_PropertyChanged;

                mainWindow.UpdateLayout();
                _log.Info("Initializing SystemTray...");
                LoggingService.Info("Initializing SystemTray...");
                SetLogToSplashScreen("Initializing SystemTray...");
                //如果不是只启动托盘，那么加载工具条
                if (_config.AppStartType != SystemStartType.TrayStart)
                {
                    ResourceService.CurrentLanguage = LanguageType.Chinese;
                    if (!Directory.Exists(ConfigService.AppBaseDirectory + "\\Bin\\Extern\\Config"))
                        Directory.CreateDirectory(ConfigService.AppBaseDirectory + "\\Bin\\Extern\\Config");

                    if (Directory.Exists(ConfigService.AppBaseDirectory + "\\DataDictionary\\NewVersion"))
                    {
                        // Each file in NewVersion overwrites the file of the same name in
                        // Bin\Extern\Config; subfolders are not copied.
                        IEnumerable<string> allFiles = Directory.EnumerateFiles(ConfigService.AppBaseDirectory + "\\DataDictionary\\NewVersion");
                        foreach (string file in allFiles)
                        {
                            string fileNmae = Path.GetFileName(file);
                            File.Copy(file, ConfigService.AppBaseDirectory + "\\Bin\\Extern\\Config\\" + fileNmae, true);
                        }
                    }

                    try
                    {
                        // Saved toolbars are added to the dock container. Any exception, including
                        // a null container, is swallowed, so restoring toolbars cannot stop
                        // startup.
                        List<ToolbarExClass> toolbars = LoadHistoryToolBarService.Toolbars;
                        foreach (ToolbarExClass bar in toolbars)
                        {
                            IAddToolBar containter = WorkbenchSingleton.Workbench.DockToolContainer as IAddToolBar;
                            containter.Add(bar.Bar.Dock, bar.Bar, false);
                        }
                    }
                    catch { }

                    FluentWorkbench.Instance.SetStatusDefaultInfo("示例监测单位");
                    WorkbenchSingleton.MainWindow.Activate();
                }

                // Disposes the WinForms splash form, then asks the window found as "SplashScreen"
                // to close through WM_COPYDATA.
                if (null != SplashScreenForm.SplashScreen)
                {
                    SplashScreenForm.SplashScreen.Dispose();
                }
                string task = string.Format("关闭启动界面");
                byte[] sarr = System.Text.Encoding.Default.GetBytes(task);
                int len = sarr.Length;

                COPYDATASTRUCT cds;
                cds.dwData = (IntPtr)CloseSplashTaskType;
                cds.lpData = task;
                cds.cbData = len + 1;
                EngineBase.Services.Win32API.SendMessageToSpecificWindow(Start.SplashScreenHandle(), ref cds, false, (int)EngineBase.Services.Win32API.WM.WM_COPYDATA, 0);
                //如果 只启动托盘程序
                if (_config.AppStartType == SystemStartType.TrayStart)
                {
                    int trayHandle = Win32API.GetSpecificOpenedWindowHandle("SysTray");
                    Win32API.SendMessage((IntPtr)trayHandle, (int)Win32API.WM.WM_CLOSE, 0, 0);
                    WorkbenchSingleton.MainAPP.Shutdown();
                }
                else
                    WorkbenchSingleton.MainAPP.Run(mainWindow);
            }
            catch (Exception ex)
            {
                // Stops any progress display before showing the error, so the message is not
                // hidden behind it.
                AsynProgressUIDisplay.StopProgressUI();
                WpfMessageBox.ShowException(ex, "系统出现严重错误");
            }
        }

       
        private static void win_Closing(object sender, CancelEventArgs e)
        {
        }

        private static void Start_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For example, "[6][OpenDataByArgs][data]" splits into "", "6", "", "OpenDataByArgs",
            // "", "data", "". That gives arr[1] "6", arr[3] the task name and arr[5] the payload,
            // with length 7.
            string[] arr = e.PropertyName.Split('[', ']');
            if (arr.Length > 1)
            {
                string typeStr = arr[1];
                switch (typeStr)
                {
                    case "6":
                        // Fewer than six parts means there is no payload segment, and the text is
                        // ignored.
                        if (arr.Length > 5)
                            DotheTask(arr[3], arr[5]);
                        break;
                    default:
                        break;
                }
            }
        }

        private static void DotheTask(string taskName, string taskInfo)
        {
            switch (taskName)
            {
                case "OpenDataByArgs":
                    string[] commandLineList = BinarySerializable.Desrialize<string[]>(taskInfo, true);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Checks the environment, shows the splash form unless "nologo" is given, then runs the
        /// whole application inside Run.
        /// </summary>
        static void RunSplashScreenExe()
        {
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
            bool noLogo = false;
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            SplashScreenForm.SetCommandLineArgs(commandLineArgs);
            // The "nologo" match ignores case, so "NoLogo" also hides the splash form.
            foreach (var parameter in SplashScreenForm.GetParameterList())
            {
                if ("nologo".Equals(parameter, StringComparison.OrdinalIgnoreCase))
                    noLogo = true;
            }
            // This check runs before the splash form appears, so a failed check returns without
            // showing it.
            if (!CheckEnvironment())
                return;
            if (!noLogo)
            {
                SplashScreenForm.ShowSplashScreen();
            }
            try
            {
                // Run blocks for the lifetime of the application; finally disposes the splash form
                // if it still exists.
                Run();
            }
            finally
            {
                if (SplashScreenForm.SplashScreen != null)
                {
                    SplashScreenForm.SplashScreen.Dispose();
                }
            }
        }

        /// <summary>
        /// 获取启动界面的句柄
        /// </summary>
        /// <returns></returns>
        static int SplashScreenHandle()
        {
            // Returns the handle of the window found as "SplashScreen", which receives the
            // progress and close messages.
            return EngineBase.Services.Win32API.GetSpecificOpenedWindowHandle("SplashScreen");
        }

        static void SetLogToSplashScreen(string mess)
        {
            // Each message is sent from its own task. Wait(1000) limits how long startup waits for
            // each send; after the timeout the task keeps running by itself.
            Task act = new Task(() =>
            {
                string task = mess;
                byte[] sarr = System.Text.Encoding.Default.GetBytes(task);
                int len = sarr.Length;

                COPYDATASTRUCT cds;
                cds.dwData = (IntPtr)SplashLogTaskType;
                cds.lpData = task;
                // As in Main, cbData is the encoded byte count plus one.
                cds.cbData = len + 1;
                EngineBase.Services.Win32API.SendMessageToSpecificWindow(Start.SplashScreenHandle(), ref cds, false, (int)EngineBase.Services.Win32API.WM.WM_COPYDATA, 0);
            });
            act.Start();
            act.Wait(1000);
        }
    }
}

/// <summary>
/// Build version constants. FullVersion is joined at compile time into "5.1.1.0001", and
/// VersionName stays null.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "5";
    public const string Minor = "1";
    public const string Build = "1";
    public const string Revision = "0001";
    public const string VersionName = null;
    public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
