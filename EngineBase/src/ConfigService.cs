/*
 * Gives the rest of the program static access to one configuration service. Nearly every property,
 * method and event here looks up IConfigService through ServiceSingleton and hands the read, write
 * or call to it, so what is stored and how it behaves belongs to the registered implementation.
 * Nothing is cached in this class; the lookup is repeated on every access. Only AppName,
 * IsShowDocViewClosingTip and CurrentProductName bypass the service: the first reads the running
 * process, and the other two live in static fields here.
 */
using ICSharpCode.Core;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;

namespace EngineBase
{
    public class ConfigService
    {
        /// <summary>
        /// The service is looked up again each time rather than kept in a field, so every member
        /// below reaches whatever instance ServiceSingleton returns at that moment. A get followed
        /// by a set on the same property does two separate lookups.
        /// </summary>
        public static IConfigService Service
        {
            get { return ServiceSingleton.GetRequiredService<IConfigService>(true); }
        }
        /// <summary>
        /// Read-only here, unlike IsAPPPreviewActivated below, which also has a setter; changing
        /// the activation state has to go through the service itself.
        /// </summary>
        public static bool SystemActivated
        {
            get { return Service.SystemActivated; }
        }
        public static bool IsAPPPreviewActivated
        {
            get { return Service.IsAPPPreviewActivated; }
            set { Service.IsAPPPreviewActivated = value; }
        }
        /// <summary>
        /// ConfigureDirectory and ConfigXmlFileFullPath have no setters, so this class can only
        /// report where configuration lives, never move it.
        /// </summary>
        public static string ConfigureDirectory
        {
            get { return Service.ConfigureDirectory; }
        }
        public static string ConfigXmlFileFullPath
        {
            get { return Service.ConfigXmlFileFullPath; }
        }

        public static LanguageType DisplayLanguage
        {
            get { return Service.DisplayLanguage; }
            set { Service.DisplayLanguage = value; }
        }

        /// <summary>
        /// The log, temp and work directories each come with their own SystemConfigDirectoryType
        /// property. They are separate service members, so setting a path does not change its
        /// config type from here, and the reverse holds too.
        /// </summary>
        public static string LogDirectory
        {
            get { return Service.LogDirectory; }
            set { Service.LogDirectory = value; }
        }

        public static SystemConfigDirectoryType LogDirectoryConfigType
        {
            get { return Service.LogDirectoryConfigType; }
            set { Service.LogDirectoryConfigType = value; }
        }

        /// <summary>
        /// Passes to a service member with this exact spelling, so renaming it means changing the
        /// interface as well.
        /// </summary>
        public static SystemMemoryModel MeoryReleaseType
        {
            get { return Service.MeoryReleaseType; }
            set { Service.MeoryReleaseType = value; }
        }

        public static string TempDirectory
        {
            get { return Service.TempDirectory; }
            set { Service.TempDirectory = value; }
        }

        public static SystemConfigDirectoryType TempDirectoryConfigType
        {
            get { return Service.TempDirectoryConfigType; }
            set { Service.TempDirectoryConfigType = value; }
        }

        public static string WorkDirectory
        {
            get { return Service.WorkDirectory; }
            set { Service.WorkDirectory = value; }
        }

        public static SystemConfigDirectoryType WorkDirectoryConfigType
        {
            get { return Service.WorkDirectoryConfigType; }
            set { Service.WorkDirectoryConfigType = value; }
        }

        /// <summary>
        /// The result is a non-generic ArrayList, so callers must cast each element themselves; the
        /// service decides the element type.
        /// </summary>
        public static ArrayList ReadXmlInfo(string path)
        {
            return Service.ReadXmlInfo(path);
        }

        /// <summary>
        /// When xmlHeadeName is left out, "ConfigureInfo" is passed on. SaveToXmlFile(path, pair)
        /// and SaveToXmlFile(path, pair, "ConfigureInfo") are therefore the same call, and another
        /// value is needed only for a file with a different head name.
        /// </summary>
        public static void SaveToXmlFile(string path, keyValuePair newKeyValue, string xmlHeadeName = "ConfigureInfo")
        {
            Service.SaveToXmlFile(path, newKeyValue, xmlHeadeName);
        }

        public static void RemoveXmlInfoByKey(string path, string key)
        {
            Service.RemoveXmlInfoByKey(path, key);
        }

        /// <summary>
        /// notOnlyErroInfo is false unless the caller says otherwise; the default is applied here,
        /// and its meaning is left to the service.
        /// </summary>
        public static void SaveToLogFile(string info, bool notOnlyErroInfo = false)
        {
            Service.SaveToLogFile(info, notOnlyErroInfo);
        }

        public static ThemeType SystemTheme
        {
            get { return Service.SystemTheme; }
            set { Service.SystemTheme = value; }
        }
        public static ContextMenuType ShowContextMenuType
        {
            get { return Service.ShowContextMenuType; }
            set { Service.ShowContextMenuType = value; }
        }

        public static bool IsSaveErroToLog
        {
            get { return Service.IsSaveErroToLog; }
            set { Service.IsSaveErroToLog = value; }
        }

        public static bool IsSaveHistoryContent
        {
            get { return Service.IsSaveHistoryContent; }
            set { Service.IsSaveHistoryContent = value; }
        }

        public static bool IsAutoSendErroToUs
        {
            get { return Service.IsAutoSendErroToUs; }
            set { Service.IsAutoSendErroToUs = value; }
        }

        public static bool IsCreateDesktopShortcut
        {
            get { return Service.IsCreateDesktopShortcut; }
            set { Service.IsCreateDesktopShortcut = value; }
        }

        public static bool IsCreatStartMenuShortcut
        {
            get { return Service.IsCreatStartMenuShortcut; }
            set { Service.IsCreatStartMenuShortcut = value; }
        }

        public static bool IsAlwaysTopMost
        {
            get { return Service.IsAlwaysTopMost; }
            set { Service.IsAlwaysTopMost = value; }
        }

        public static bool IsPinToTaskBar
        {
            get { return Service.IsPinToTaskBar; }
            set { Service.IsPinToTaskBar = value; }
        }

        public static bool IsEndableDWM
        {
            get { return Service.IsEndableDWM; }
            set { Service.IsEndableDWM = value; }
        }

        public static bool IsAPPClosed
        {
            get { return Service.IsAPPClosed; }
            set { Service.IsAPPClosed = value; }
        }

        public static SystemRestartType APPRestartType
        {
            get { return Service.APPRestartType; }
            set { Service.APPRestartType = value; }
        }

        public static SystemStartType AppStartType
        {
            get { return Service.AppStartType; }
            set { Service.AppStartType = value; }
        }

        public static bool IsAPPTrialActivated
        {
            get { return Service.IsAPPTrialActivated; }
            set { Service.IsAPPTrialActivated = value; }
        }

        /// <summary>
        /// Passed through as a plain int with no range or sign check in this class, so any limit on
        /// the trial count is up to the service.
        /// </summary>
        public static int APPTrialCount
        {
            get { return Service.APPTrialCount; }
            set { Service.APPTrialCount = value; }
        }

        /// <summary>
        /// Like APPTrialCount, neither this count nor the double interval below is checked here. A
        /// zero or negative value reaches the service unchanged.
        /// </summary>
        public static int MaxHistorySaveCount
        {
            get { return Service.MaxHistorySaveCount; }
            set { Service.MaxHistorySaveCount = value; }
        }

        public static double AutoSaveTimeInterval
        {
            get { return Service.AutoSaveTimeInterval; }
            set { Service.AutoSaveTimeInterval = value; }
        }

        public static bool IsAPPShowModelsSelctedView
        {
            get { return Service.IsAPPShowModelsSelctedView; }
            set { Service.IsAPPShowModelsSelctedView = value; }
        }
        public static bool IsAPPRegiterFileTypes
        {
            get { return Service.IsAPPRegiterFileTypes; }
            set { Service.IsAPPRegiterFileTypes = value; }
        }

        public static bool IsAPPRunSingleInstance
        {
            get { return Service.IsAPPRunSingleInstance; }
            set { Service.IsAPPRunSingleInstance = value; }
        }

        /// <summary>
        /// The public name differs from the service member notdoLogicalCheckOnFillAttri that it
        /// forwards to, so searching for one name will not find the other.
        /// </summary>
        public static bool NotDoLogicalCheckOnFill
        {
            get { return Service.notdoLogicalCheckOnFillAttri; }
            set { Service.notdoLogicalCheckOnFillAttri = value; }
        }

        public static string LastLayoutLoaded
        {
            get { return Service.LastLayoutLoaded; }
            set { Service.LastLayoutLoaded = value; }
        }
        public static string CustomLayoutDescribe
        {
            get { return Service.CustomLayoutDescribe; }
            set { Service.CustomLayoutDescribe = value; }
        }

        /// <summary>
        /// Has only a getter, so the property itself cannot be replaced from here. The returned
        /// ObservableCollection can still be changed through its own Add and Remove and raises
        /// change notifications for any subscribers.
        /// </summary>
        public static ObservableCollection<TypeCanbeOpened> CanbeOpenedDataTypeList
        {
            get { return Service.CanbeOpenedDataTypeList; }
        }

        /// <summary>
        /// Takes no argument, and LastDataFilterString has no setter. The filter text is therefore
        /// captured and stored entirely inside the service, and this class cannot set it directly.
        /// </summary>
        public static void SaveDataFilterString()
        {
            Service.SaveDataFilterString();
        }

        public static string LastDataFilterString
        {
            get { return Service.LastDataFilterString; }
        }

        public static string AppBaseDirectory
        {
            get { return Service.AppBaseDirectory; }
        }

        /// <summary>
        /// 当前程序的进程名（单实例检查按此名查找已运行的进程）
        /// </summary>
        public static string AppName
        {
            // Calls Process.GetCurrentProcess on every read with no caching. The value is the
            // executable's process name, so renaming the executable changes it.
            get { return System.Diagnostics.Process.GetCurrentProcess().ProcessName; }
        }

        /// <summary>
        /// The custom add and remove accessors store nothing here; handlers go straight onto the
        /// service's ThemeTypeChanged event. The service therefore holds the references, and a
        /// handler is released only by unsubscribing with -=.
        /// </summary>
        public static event ThemeTypeChangedEventHandle ThemeTypeChanged
        {
            add { Service.ThemeTypeChanged += value; }
            remove { Service.ThemeTypeChanged -= value; }
        }

        #region 运行时许可证配置及事件
        public static AeRuntimeLicenseLevel AeRuntimeLevel
        {
            get { return Service.AeRuntimeLevel; }
            set { Service.AeRuntimeLevel = value; }
        }
        /// <summary>
        /// Works like ThemeTypeChanged: subscriptions live on the service's AeRuntimeLevelChanged
        /// event, not in this class.
        /// </summary>
        public static event AeRuntimeLevelChangedEventHandle AeRuntimeLevelChanged
        {
            add { Service.AeRuntimeLevelChanged += value; }
            remove { Service.AeRuntimeLevelChanged -= value; }
        }
        #endregion

        #region 程序退出及显示程序运行配置
        /// <summary>
        /// 是否显示项目视图最后一个视图关闭的退出程序提示信息
        /// </summary>
        private static bool _isShowDocViewClosingTip = true;
        /// <summary>
        /// Unlike the settings above, this flag is kept in a static field and never passed to the
        /// service. It starts at true in every process and is not stored through the service.
        /// </summary>
        public static bool IsShowDocViewClosingTip
        {
            get { return _isShowDocViewClosingTip; }
            set { _isShowDocViewClosingTip = value; }
        }

        private static string _currentPrjName = "TELSAVEL";
        /// <summary>
        /// This name is held here rather than in the service, so it falls back to "TELSAVEL" whenever
        /// the process starts. Assign it before any code reads it.
        /// </summary>
        public static string CurrentProductName
        {
            get { return _currentPrjName; }
            set { _currentPrjName = value; }
        }
        #endregion
    }
}
