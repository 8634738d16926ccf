/*
 * Declares the configuration the program reads and sets: working, log and temp directories each
 * paired with a SystemConfigDirectoryType, display and theme choices, start-up, shortcut and trial
 * flags, helpers for key-value XML files, and two change events. IWindowLocation holds the
 * placement of the main window.
 */
using System.Collections;
using System.Collections.ObjectModel;
using ICSharpCode.Core;

namespace EngineBase
{
    /// <summary>
    /// 系统配置服务：ConfigService 转发的全部成员，由 ConfigServiceWrapper 实现
    /// </summary>
    public interface IConfigService
    {
        /// <summary>
        /// Read-only here, unlike IsAPPPreviewActivated and IsAPPTrialActivated, which callers can
        /// set.
        /// </summary>
        bool SystemActivated { get; }
        bool IsAPPPreviewActivated { get; set; }
        string ConfigureDirectory { get; }
        string ConfigXmlFileFullPath { get; }
        LanguageType DisplayLanguage { get; set; }
        string LogDirectory { get; set; }
        /// <summary>
        /// Each of the log, temp and work directories has a matching ConfigType property alongside
        /// it.
        /// </summary>
        SystemConfigDirectoryType LogDirectoryConfigType { get; set; }
        SystemMemoryModel MeoryReleaseType { get; set; }
        string TempDirectory { get; set; }
        SystemConfigDirectoryType TempDirectoryConfigType { get; set; }
        string WorkDirectory { get; set; }
        SystemConfigDirectoryType WorkDirectoryConfigType { get; set; }
        /// <summary>
        /// Returns an untyped ArrayList, so callers must cast each item; SaveToXmlFile takes one
        /// keyValuePair and a head name that defaults to ConfigureInfo.
        /// </summary>
        ArrayList ReadXmlInfo(string path);
        void SaveToXmlFile(string path, keyValuePair newKeyValue, string xmlHeadeName = "ConfigureInfo");
        void RemoveXmlInfoByKey(string path, string key);
        void SaveToLogFile(string logInfo, bool notOnlyErroInfo = false);
        ThemeType SystemTheme { get; set; }
        ContextMenuType ShowContextMenuType { get; set; }
        bool IsSaveErroToLog { get; set; }
        bool IsSaveHistoryContent { get; set; }
        bool IsAutoSendErroToUs { get; set; }
        bool IsCreateDesktopShortcut { get; set; }
        bool IsCreatStartMenuShortcut { get; set; }
        bool IsAlwaysTopMost { get; set; }
        bool IsPinToTaskBar { get; set; }
        bool IsEndableDWM { get; set; }
        bool IsAPPClosed { get; set; }
        SystemRestartType APPRestartType { get; set; }
        SystemStartType AppStartType { get; set; }
        bool IsAPPTrialActivated { get; set; }
        int APPTrialCount { get; set; }
        int MaxHistorySaveCount { get; set; }
        double AutoSaveTimeInterval { get; set; }
        bool IsAPPShowModelsSelctedView { get; set; }
        bool IsAPPRegiterFileTypes { get; set; }
        bool IsAPPRunSingleInstance { get; set; }
        bool notdoLogicalCheckOnFillAttri { get; set; }
        string LastLayoutLoaded { get; set; }
        string CustomLayoutDescribe { get; set; }
        /// <summary>
        /// Get-only, so callers change its items rather than replace it; as an ObservableCollection
        /// it notifies bound views of each change.
        /// </summary>
        ObservableCollection<TypeCanbeOpened> CanbeOpenedDataTypeList { get; }
        void SaveDataFilterString();
        /// <summary>
        /// Read-only here, which leaves SaveDataFilterString as the only member of this interface
        /// that deals with storing the filter.
        /// </summary>
        string LastDataFilterString { get; }
        string AppBaseDirectory { get; }
        event ThemeTypeChangedEventHandle ThemeTypeChanged;
        AeRuntimeLicenseLevel AeRuntimeLevel { get; set; }
        event AeRuntimeLevelChangedEventHandle AeRuntimeLevelChanged;
    }

    /// <summary>
    /// 主窗体位置信息的保存与读取
    /// </summary>
    public interface IWindowLocation
    {
        /// <summary>
        /// The types match Window.Top, Left, Width, Height and WindowState, so values copy straight
        /// to and from a WPF Window.
        /// </summary>
        double Top { get; set; }
        double Left { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        System.Windows.WindowState WinState { get; set; }
    }
}
