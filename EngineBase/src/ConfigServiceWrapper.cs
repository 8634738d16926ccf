/*
 * Stores application settings as key/value pairs in one XML file and exposes each setting as a
 * typed property. Each getter calls ReadXmlInfo, which loads the file at ConfigXmlFileFullPath
 * plus ".xml" and decrypts every element's VALUE attribute, then scans the pairs for its own key
 * and parses the text. Each setter writes through SaveToXmlFile, which drops that key's element,
 * appends a fresh encrypted one and saves the whole file. Most parsed values are cached in static
 * fields shared by all instances, while window geometry and the two change events belong to each
 * instance. The directory settings also push their values into the shared ConfigDirectorySet, and
 * the theme and runtime-level setters raise events after saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using System.Xml;
using System.Security.AccessControl;
using EngineBase.Encryption;
using ICSharpCode.Core;

namespace EngineBase
{
    /// <summary>
    /// Implements IConfigService and IWindowLocation over the XML store. Because getters re-read
    /// the file on every access, a value changed by another instance shows up on the next read.
    /// Each access costs one file load plus one decryption per stored element.
    /// </summary>
    public class ConfigServiceWrapper : IConfigService, IWindowLocation
    {

        /// <summary>
        /// Per-instance cipher. ReadXmlInfo passes each stored VALUE through SKeyDecrypt, and
        /// SaveToXmlFile passes each new value through SKeyEncrypt, so the file holds only
        /// encrypted text. A value round-trips only while both calls use the same scheme.
        /// </summary>
        IStringEncryptionDecryption _stringEncryption = new StringEncryptionDecryption();
        /// <summary>
        /// 程序内存释放配置
        /// </summary>
        private static SystemMemoryModel _meoryReleaseType;
        /// <summary>
        /// 显示语言
        /// </summary>
        private static LanguageType _displayLanguage;
        /// <summary>
        /// 默认临时文件设置类型
        /// </summary>
        private static SystemConfigDirectoryType _tempDirectoryConfigType;
        /// <summary>
        /// 默认工作目录文件设置类型
        /// </summary>
        private static SystemConfigDirectoryType _workDirectoryConfigType;
        /// <summary>
        /// 默认日志文件设置类型
        /// </summary>
        private static SystemConfigDirectoryType _logDirectoryConfigType;
        #region 日志和错误信息
        /// <summary>
        /// 是否保存错误
        /// </summary>
        static private bool _isSaveErroToLog = true;
        /// <summary>
        /// 是否自动保存历史记录
        /// </summary>
        static private bool _isSaveHistoryContent = true;
        /// <summary>
        /// 是否自动发送错误信息
        /// </summary>
        static private bool _isAutoSendErroToUs = true;
        #endregion
        #region 主题设置
        /// <summary>
        /// 系统主题设置
        /// </summary>
        private static ThemeType _systemTheme;

        /// <summary>
        /// Theme stored under "SystemTheme". The setter writes ThemeType.ToString(), so
        /// ThemeType.Sliver is saved as "Sliver". The getter reads that back through the case that
        /// also accepts "Silver".
        /// </summary>
        public ThemeType SystemTheme
        {
            get
            {
                // Null means the file doesn't exist. An existing file that can't be read yields an
                // empty list, which the loop treats the same as a file without the key.
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    // Every element visited before the matching key resets the cache to Generic,
                    // so a missing key gives Generic. A present key with an unrecognised value
                    // keeps whatever the cache held at that moment.
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "SystemTheme")
                        {
                            // Matching is exact and case-sensitive, so "black" or " Blue" is not
                            // recognised and falls to the default branch.
                            switch (one.value)
                            {
                                case "Black":
                                    _systemTheme = ThemeType.Black;
                                    break;
                                case "Blue":
                                    _systemTheme = ThemeType.Blue;
                                    break;
                                case "Sliver": case "Silver":
                                    _systemTheme = ThemeType.Sliver;
                                    break;
                                case "Generic":
                                    _systemTheme = ThemeType.Generic;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _systemTheme = ThemeType.Generic;
                    }
                    newsList = null;
                }
                else
                    _systemTheme = ThemeType.Generic;
                return _systemTheme;
            }
            set
            {
                // The static cache changes before the save, so the in-memory value is updated even
                // when SaveToXmlFile swallows a write error.
                _systemTheme = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "SystemTheme", value = value.ToString() }, "ConfigureInfo");

                // Subscribers are raised only after SaveToXmlFile has returned, and they receive
                // the value just assigned.
                if (_themeTypeChanged != null)
                    _themeTypeChanged(this, new ThemeTypeChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Flag stored under "IsSaveErroToLog". A missing file or key gives true. The setter writes
        /// "True" or "False", and the getter upper-cases before matching, so "true", "True" and
        /// "TRUE" all read as true.
        /// </summary>
        public bool IsSaveErroToLog
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsSaveErroToLog")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isSaveErroToLog = true;
                                    break;
                                case "FALSE":
                                    _isSaveErroToLog = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isSaveErroToLog = true;
                    }
                    newsList = null;
                }
                else
                    _isSaveErroToLog = true;
                return _isSaveErroToLog;
            }
            set
            {
                // SaveToLogFile reads this property on every call, so setting it to false stops
                // ordinary log writes immediately unless that call passes notOnlyErroInfo.
                _isSaveErroToLog = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsSaveErroToLog", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Same read pattern as IsSaveErroToLog, with key "IsSaveHistoryContent". A missing file or
        /// key gives true.
        /// </summary>
        public bool IsSaveHistoryContent
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsSaveHistoryContent")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isSaveHistoryContent = true;
                                    break;
                                case "FALSE":
                                    _isSaveHistoryContent = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isSaveHistoryContent = true;
                    }
                    newsList = null;
                }
                else
                    _isSaveHistoryContent = true;
                return _isSaveHistoryContent;
            }
            set
            {
                _isSaveHistoryContent = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsSaveHistoryContent", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Key "IsAutoSendErroToUs". A missing file or key gives true, and any stored text other
        /// than a case-insensitive "true" or "false" is not recognised.
        /// </summary>
        public bool IsAutoSendErroToUs
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsAutoSendErroToUs")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isAutoSendErroToUs = true;
                                    break;
                                case "FALSE":
                                    _isAutoSendErroToUs = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isAutoSendErroToUs = true;
                    }
                    newsList = null;
                }
                else
                    _isAutoSendErroToUs = true;
                return _isAutoSendErroToUs;
            }
            set
            {
                _isAutoSendErroToUs = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsAutoSendErroToUs", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion
        #region 启动设置
        /// <summary>
        /// 是否创建桌面快捷方式
        /// </summary>
        static private bool _isCreateDesktopShortcut = true;
        /// <summary>
        /// 是否创建开始菜单快捷方式
        /// </summary>
        static private bool _isCreatStartMenuShortcut = true;
        /// <summary>
        /// 是否总在最前端显示
        /// </summary>
        static private bool _isAlwaysTopMost = false;
        /// <summary>
        /// 是否将该程序始终锁定到任务栏
        /// </summary>
        static private bool _isPinToTaskBar = true;
        /// <summary>
        /// Unlike most getters, this one resets the cache to Maximized on every read. A stored
        /// "Normal" gives Normal, while a missing file, a missing key, "Maximized", "Minimized" or
        /// any other text all give Maximized.
        /// </summary>
        public System.Windows.WindowState WinState
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                // Resetting here means a Normal value read earlier does not survive a later read
                // of a file that lacks the key.
                _winState = System.Windows.WindowState.Maximized;
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "WinState")
                        {
                            switch (one.value)
                            {
                                case "Normal":
                                    _winState = System.Windows.WindowState.Normal;
                                    break;
                            }

                            break;
                        }
                    }
                    newsList = null;
                }
                return _winState;
            }
            set
            {
                // Any WindowState is written by name. Because the getter maps only "Normal" back,
                // saving Minimized reads back as Maximized.
                _winState = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "WinState", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// The field is initialised to true, but a missing file or missing key sets it to false.
        /// Reading "IsCreateDesktopShortcut" as "True" from the file is how the getter returns
        /// true.
        /// </summary>
        public bool IsCreateDesktopShortcut
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsCreateDesktopShortcut")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isCreateDesktopShortcut = true;
                                    break;
                                case "FALSE":
                                    _isCreateDesktopShortcut = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isCreateDesktopShortcut = false;
                    }
                    newsList = null;
                }
                else
                    _isCreateDesktopShortcut = false;
                return _isCreateDesktopShortcut;
            }
            set
            {
                _isCreateDesktopShortcut = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsCreateDesktopShortcut", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Key "IsCreatStartMenuShortcut". As with the desktop shortcut, a missing file or key
        /// gives false despite the true initialiser.
        /// </summary>
        public bool IsCreatStartMenuShortcut
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsCreatStartMenuShortcut")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isCreatStartMenuShortcut = true;
                                    break;
                                case "FALSE":
                                    _isCreatStartMenuShortcut = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isCreatStartMenuShortcut = false;
                    }
                    newsList = null;
                }
                else
                    _isCreatStartMenuShortcut = false;
                return _isCreatStartMenuShortcut;
            }
            set
            {
                _isCreatStartMenuShortcut = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsCreatStartMenuShortcut", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Key "IsAlwaysTopMost". A missing file or key gives false, which matches the initialiser.
        /// </summary>
        public bool IsAlwaysTopMost
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsAlwaysTopMost")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isAlwaysTopMost = true;
                                    break;
                                case "FALSE":
                                    _isAlwaysTopMost = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isAlwaysTopMost = false;
                    }
                    newsList = null;
                }
                else
                    _isAlwaysTopMost = false;
                return _isAlwaysTopMost;
            }
            set
            {
                _isAlwaysTopMost = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsAlwaysTopMost", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Key "IsPinToTaskBar". A missing file or key gives true.
        /// </summary>
        public bool IsPinToTaskBar
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsPinToTaskBar")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isPinToTaskBar = true;
                                    break;
                                case "FALSE":
                                    _isPinToTaskBar = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isPinToTaskBar = true;
                    }
                    newsList = null;
                }
                else
                    _isPinToTaskBar = true;
                return _isPinToTaskBar;
            }
            set
            {
                _isPinToTaskBar = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsPinToTaskBar", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion
        #region 数据设置
        /// <summary>
        /// 可打开的数据类型列表
        /// </summary>
        static private ObservableCollection<TypeCanbeOpened> _canbeOpenedDataTypeList = new ObservableCollection<TypeCanbeOpened>();
        /// <summary>
        /// Returns the shared static collection itself, so every instance and every binding see the
        /// same list. Reading LastDataFilterString clears and refills it, and SaveDataFilterString
        /// serialises whatever it holds.
        /// </summary>
        public ObservableCollection<TypeCanbeOpened> CanbeOpenedDataTypeList
        {
            get { return _canbeOpenedDataTypeList; }
        }
        /// <summary>
        /// 保存打开文件类型过滤字符串
        /// </summary>
        public void SaveDataFilterString()
        {
            // The result is a chain of description|pattern pairs separated by '|', the same shape
            // as a file dialog Filter. Each ToFilterString result is followed by '|', and the
            // all-files pair closes the string without a trailing separator.
            string newType = "";
            // An empty list saves just the all-files pair, "所有格式文件(*.*)|*.*".
            if (_canbeOpenedDataTypeList.Count == 0)
            {
                newType = "所有格式文件(*.*)|*.*";
            }
            else
            {
                foreach (TypeCanbeOpened one in _canbeOpenedDataTypeList)
                {
                    // All is skipped because the all-files pair is always appended once at the
                    // end.
                    if (one == TypeCanbeOpened.All)
                        continue;
                    // TypeCanbeOpenedCls is disposable, and each instance lives only long enough
                    // to produce its filter text.
                    using (TypeCanbeOpenedCls oneone = new TypeCanbeOpenedCls(one))
                    {
                        newType += (oneone.ToFilterString() + "|");
                    }
                }
                newType += "所有格式文件(*.*)|*.*";
            }
            // The whole filter goes into one key, "DataFilterString", rather than one key per
            // type, so LastDataFilterString must parse it back apart.
            SaveToXmlFile(this.ConfigXmlFileFullPath, new keyValuePair() { key = "DataFilterString", value = newType }, "ConfigureInfo");
        }
        /// <summary>
        /// 获取保存打开文件类型过滤字符串
        /// </summary>
        public string LastDataFilterString
        {
            get
            {
                // This default is returned when the file or the key is missing. The shared type
                // list is cleared and rebuilt only when the key is found.
                string typeString = "所有格式文件(*.*)|*.*";
                ArrayList openHistoryList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (openHistoryList != null)
                {
                    foreach (keyValuePair one in openHistoryList)
                    {
                        if (one.key == "DataFilterString")
                        {
                            typeString = one.value;
                            if (string.IsNullOrEmpty(typeString))
                                typeString = "所有格式文件(*.*)|*.*";
                            // Splitting on '|' puts descriptions at even indexes and patterns at
                            // odd ones, so the loop visits indexes 1, 3, 5 and so on. For example,
                            // the default string splits into two parts, and only index 1, "*.*",
                            // is visited.
                            string[] strTemp = typeString.Split('|');
                            // Clearing first makes the list mirror the stored string. That
                            // includes one entry parsed from the trailing all-files pair, even
                            // though SaveDataFilterString skipped TypeCanbeOpened.All when
                            // building it.
                            _canbeOpenedDataTypeList.Clear();
                            for (int i = 1; i < strTemp.Length; i = i + 2)
                            {
                                // Substring(2) drops the first two characters of each pattern, so
                                // "*.*" becomes "*" before TypeCanbeOpenedCls maps it. A pattern
                                // shorter than two characters makes Substring throw, and no catch
                                // in this getter handles it.
                                using (TypeCanbeOpenedCls typeCanbeOpenedcls = new TypeCanbeOpenedCls(strTemp[i].Substring(2)))
                                {
                                    _canbeOpenedDataTypeList.Add(typeCanbeOpenedcls.TurnStringToTypeCanbeOpened);
                                }
                            }
                            break;
                        }
                    }
                }
                return typeString;
            }
        }
        #endregion
        #region DWM设置

        /// <summary>
        /// 是否启用DWM
        /// </summary>
        static bool _isEndableDWM = true;
        /// <summary>
        /// Defaults differ by path. A missing file gives true, but an existing file without
        /// "IsEndableDWM" gives false, because each non-matching element resets the cache to false.
        /// </summary>
        public bool IsEndableDWM
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsEndableDWM")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isEndableDWM = true;
                                    break;
                                case "FALSE":
                                    _isEndableDWM = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isEndableDWM = false;
                    }
                    newsList = null;
                }
                else
                    _isEndableDWM = true;
                return _isEndableDWM;
            }
            set
            {
                _isEndableDWM = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsEndableDWM", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion

        #region 历史保存设置

        /// <summary>
        /// Nullable only in type. It starts at 20 and is assigned only int values, so the cast in
        /// the getter never meets null.
        /// </summary>
        static private int? _maxHistorySaveCount = 20;
        /// <summary>
        /// A missing file, a missing key or an empty value leaves the last cached count. Text
        /// int.Parse rejects, such as "abc" or "99999999999" (beyond int.MaxValue), throws inside
        /// the try and resets the count to 20.
        /// </summary>
        public int MaxHistorySaveCount
        {
            get
            {
                try
                {
                    ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                    if (newsList != null)
                    {
                        foreach (keyValuePair one in newsList)
                        {
                            if (one.key == "MaxHistorySaveCount")
                            {
                                if (!string.IsNullOrEmpty(one.value))
                                    _maxHistorySaveCount = int.Parse(one.value);
                                break;
                            }
                        }
                        newsList = null;
                    }
                }
                catch 
                {
                    _maxHistorySaveCount = 20;
                }
                return (int)_maxHistorySaveCount;
            }
            set
            {
                // The value is cached and written as typed, with no range check, so zero or a
                // negative count is stored and read back unchanged.
                _maxHistorySaveCount = (int?)value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "MaxHistorySaveCount", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion
        #region 其它设置

        /// <summary>
        /// 右键菜单显示类型
        /// </summary>
        static private ContextMenuType _ShowContextMenuType=ContextMenuType.Common;
        /// <summary>
        /// The loop has no break after a match, so if "ShowContextMenuType" appears more than once,
        /// the last recognised value wins. A missing file or key keeps the cached value, which
        /// starts as Common.
        /// </summary>
        public ContextMenuType ShowContextMenuType
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "ShowContextMenuType")
                        {
                            switch (one.value)
                            {
                                case "Common":
                                    _ShowContextMenuType = ContextMenuType.Common;
                                    break;
                                case "PageLayout":
                                    _ShowContextMenuType = ContextMenuType.PageLayout;
                                    break;
                                case "RasterGeoReference":
                                    _ShowContextMenuType = ContextMenuType.RasterGeoReference;
                                    break;
                            }
                        }
                    }
                    newsList = null;
                }
               
                return _ShowContextMenuType;
            }
            set
            {

                _ShowContextMenuType = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "ShowContextMenuType", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion

        #region 启动参数设置
        /// <summary>
        /// 应用程序是否完成关闭操作
        /// </summary>
        static private bool _isAPPClosed = false;
        /// <summary>
        /// 应用程序需要重启时重启方式
        /// </summary>
        static private SystemRestartType _APPRestartType = SystemRestartType.CancelRestart;
        static private SystemStartType _AppStartType = SystemStartType.Normal;
        /// <summary>
        /// Key "IsAPPClosed". A missing file or key gives false. Setting it writes through to the
        /// file, so the flag persists across process runs.
        /// </summary>
        public bool IsAPPClosed
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsAPPClosed")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isAPPClosed = true;
                                    break;
                                case "FALSE":
                                    _isAPPClosed = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _isAPPClosed = false;

                    }
                    newsList = null;
                }
                else
                    _isAPPClosed = false;
                return _isAPPClosed;
            }
            set
            {
                _isAPPClosed = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsAPPClosed", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// The stored text is trimmed before matching, so " Refresh " is accepted. A missing file
        /// or key gives CancelRestart, and the comparison stays case-sensitive.
        /// </summary>
        public SystemRestartType APPRestartType
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "APPRestartType")
                        {
                            switch (one.value.Trim())
                            {
                                case "CancelRestart":
                                    _APPRestartType = SystemRestartType.CancelRestart;
                                    break;
                                case "Refresh":
                                    _APPRestartType = SystemRestartType.Refresh;
                                    break;
                                case "RefreshWithNewLayout":
                                    _APPRestartType = SystemRestartType.RefreshWithNewLayout;
                                    break;
                                case "ChangeModel":
                                    _APPRestartType = SystemRestartType.ChangeModel;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _APPRestartType = SystemRestartType.CancelRestart;
                    }
                    newsList = null;
                }
                else
                    _APPRestartType = SystemRestartType.CancelRestart;
                return _APPRestartType;
            }
            set
            {
                _APPRestartType = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "APPRestartType", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Same trimmed, case-sensitive match as APPRestartType. A missing file or key gives
        /// Normal.
        /// </summary>
        public SystemStartType AppStartType
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "AppStartType")
                        {
                            switch (one.value.Trim())
                            {
                                case "Normal":
                                    _AppStartType = SystemStartType.Normal;
                                    break;
                                case "CancelStart":
                                    _AppStartType = SystemStartType.CancelStart;
                                    break;
                                case "CloseSplashScreen":
                                    _AppStartType = SystemStartType.CloseSplashScreen;
                                    break;
                                case "TrayStart":
                                    _AppStartType = SystemStartType.TrayStart;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _AppStartType = SystemStartType.Normal;
                    }
                    newsList = null;
                }
                else
                    _AppStartType = SystemStartType.Normal;
                return _AppStartType;
            }
            set
            {
                _AppStartType = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "AppStartType", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion

        #region 是否运行单例模式
        static private bool _isAPPRunSingleInstance = true;
        /// <summary>
        /// The field starts true, but a missing file or a missing "IsAPPRunSingleInstance" key sets
        /// it to false before it is returned.
        /// </summary>
        public bool IsAPPRunSingleInstance
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsAPPRunSingleInstance")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isAPPRunSingleInstance = true;
                                    break;
                                case "FALSE":
                                    _isAPPRunSingleInstance = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _isAPPRunSingleInstance = false;
                    }
                    newsList = null;
                }
                else
                    _isAPPRunSingleInstance = false;
                return _isAPPRunSingleInstance;
            }
            set
            {
                _isAPPRunSingleInstance = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsAPPRunSingleInstance", value = value.ToString() }, "ConfigureInfo");
            }
        }
        static private bool _notdoLogicalCheckOnFillAttri = false;
        /// <summary>
        /// The property name and its key differ: the value is stored as "NotDoLogicalCheckOnFill".
        /// A missing file or key gives false.
        /// </summary>
        public bool notdoLogicalCheckOnFillAttri
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "NotDoLogicalCheckOnFill")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _notdoLogicalCheckOnFillAttri = true;
                                    break;
                                case "FALSE":
                                    _notdoLogicalCheckOnFillAttri = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _notdoLogicalCheckOnFillAttri = false;
                    }
                    newsList = null;
                }
                else
                    _notdoLogicalCheckOnFillAttri = false;
                return _notdoLogicalCheckOnFillAttri;
            }
            set
            {
                _notdoLogicalCheckOnFillAttri = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "NotDoLogicalCheckOnFill", value = value.ToString() }, "ConfigureInfo");
            }
        }
        static private bool _isAPPTrialActivated = false;
        public bool IsAPPTrialActivated
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        // Stored under the key "TELSAVEL"; a missing key, a missing file or an unknown
                        // value gives false.
                        if (one.key == "TELSAVEL")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isAPPTrialActivated = true;
                                    break;
                                case "FALSE":
                                    _isAPPTrialActivated = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _isAPPTrialActivated = false;
                    }
                    newsList = null;
                }
                else
                    _isAPPTrialActivated = false;
                return _isAPPTrialActivated;
            }
            set
            {
                _isAPPTrialActivated = value;
                // Written as "True" or "False" like the other flags, and encrypted by
                // SaveToXmlFile like every stored value.
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "TELSAVEL", value = value.ToString() }, "ConfigureInfo");
            }
        }
        static private bool _isAPPPreviewActivated = false;
        /// <summary>
        /// Held only in the static field and never read from or written to the XML file. It starts
        /// false in each process and is shared by all instances.
        /// </summary>
        public bool IsAPPPreviewActivated
        {
            get { return _isAPPPreviewActivated; }
            set { _isAPPPreviewActivated=value; }
        }
        static private int _aPPTrialCount = 0;
        /// <summary>
        /// Stored under "RTSINFO". A missing file gives 0, as does a key missing among other
        /// elements. An empty value keeps the cached count, and text int.Parse rejects is caught
        /// and also gives 0.
        /// </summary>
        public int APPTrialCount
        {
            get
            {
                try
                {
                    ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                    if (newsList != null)
                    {
                        foreach (keyValuePair one in newsList)
                        {
                            if (one.key == "RTSINFO")
                            {
                                if (!string.IsNullOrEmpty(one.value))
                                    _aPPTrialCount = int.Parse(one.value);
                                break;
                            }

                            _aPPTrialCount = 0;
                        }
                        newsList = null;
                    }
                    else
                        _aPPTrialCount = 0;
                }
                catch 
                {
                    _aPPTrialCount = 0;
                }

                return _aPPTrialCount;
            }
            set
            {
                _aPPTrialCount = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "RTSINFO", value = value.ToString() }, "ConfigureInfo");
            }
        }
        static private bool _isAPPShowModelsSelctedView = true;
        /// <summary>
        /// Key "IsAPPShowModelsSelctedView". A missing file or key gives true, matching the
        /// initialiser.
        /// </summary>
        public bool IsAPPShowModelsSelctedView
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsAPPShowModelsSelctedView")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isAPPShowModelsSelctedView = true;
                                    break;
                                case "FALSE":
                                    _isAPPShowModelsSelctedView = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _isAPPShowModelsSelctedView = true;
                    }
                    newsList = null;
                }
                else
                    _isAPPShowModelsSelctedView = true;
                return _isAPPShowModelsSelctedView;
            }
            set
            {
                _isAPPShowModelsSelctedView = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsAPPShowModelsSelctedView", value = value.ToString() }, "ConfigureInfo");
            }
        }
        static bool _isAPPRegiterFileTypes = false;
        /// <summary>
        /// Key "IsAPPRegiterFileTypes". A missing file or key gives false.
        /// </summary>
        public bool IsAPPRegiterFileTypes
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "IsAPPRegiterFileTypes")
                        {
                            switch (one.value.ToUpper())
                            {
                                case "TRUE":
                                    _isAPPRegiterFileTypes = true;
                                    break;
                                case "FALSE":
                                    _isAPPRegiterFileTypes = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _isAPPRegiterFileTypes = false;
                    }
                    newsList = null;
                }
                else
                    _isAPPRegiterFileTypes = false;
                return _isAPPRegiterFileTypes;
            }
            set
            {
                _isAPPRegiterFileTypes = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "IsAPPRegiterFileTypes", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion
        #region 其它布局的配置信息
        static private string _lastLayoutViewLoaded = "CustomLayout";
        /// <summary>
        /// An empty value, a missing key or a missing file all keep the cached name, which starts
        /// as "CustomLayout". No element resets it, so a name read once stays cached even if the
        /// key later disappears from the file.
        /// </summary>
        public string LastLayoutLoaded
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "LastLayoutLoaded")
                        {
                            if (!string.IsNullOrEmpty(one.value))
                                _lastLayoutViewLoaded = one.value;
                            break;
                        }
                    }
                    newsList = null;
                }
                return _lastLayoutViewLoaded;
            }
            set
            {
                // The cache takes the value as given, but SaveToXmlFile trims before encrypting,
                // so surrounding spaces are not stored. A null value makes that Trim throw inside
                // SaveToXmlFile's try, so nothing is written while the cache already holds null.
                _lastLayoutViewLoaded = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "LastLayoutLoaded", value = value }, "ConfigureInfo");
            }
        }
        static private string _customLayoutDescribe = "Map,Toc,DynamicQuery";
        /// <summary>
        /// A comma-separated list of view names, with "Map,Toc,DynamicQuery" as the fallback. A key
        /// missing among other elements resets the list to that fallback, while an empty value or a
        /// missing file keeps the cache.
        /// </summary>
        public string CustomLayoutDescribe
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "CustomLayoutDescribe")
                        {
                            if (!string.IsNullOrEmpty(one.value))
                                _customLayoutDescribe = one.value;
                            break;
                        }

                        _customLayoutDescribe = "Map,Toc,DynamicQuery";
                    }
                    newsList = null;
                }
                return _customLayoutDescribe;
            }
            set
            {
                _customLayoutDescribe = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "CustomLayoutDescribe", value = value }, "ConfigureInfo");
            }
        }
        #endregion
        #region 其它配置信息
        static private double _autoSaveTimeInterval = 30;
        public  double AutoSaveTimeInterval
        {
            get
            {
                try
                {
                    ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                    if (newsList != null)
                    {
                        foreach (keyValuePair one in newsList)
                        {
                            if (one.key == "AutoSaveTimeInterval")
                            {
                                if (!string.IsNullOrEmpty(one.value))
                                {
                                    _autoSaveTimeInterval = Convert.ToDouble(one.value);
                                }
                                break;
                            }
                            // Runs for each element before the matching key, so when the key is
                            // absent from a non-empty file the result is 5, not the initial 30.
                            _autoSaveTimeInterval = 5;
                        }
                        newsList = null;
                    }
                }
                catch 
                {
                    _autoSaveTimeInterval = 5;
                }
                return _autoSaveTimeInterval;
            }
            set
            {
                _autoSaveTimeInterval = value;
                SaveToXmlFile(this.ConfigXmlFileFullPath, new keyValuePair() { key = "AutoSaveTimeInterval", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #region AE运行时级别设置
        /// <summary>
        /// A missing file or key gives Advanced, and only the trimmed texts "Basic" and "Advanced"
        /// are recognised. The setter saves before raising AeRuntimeLevelChanged, so handlers that
        /// read the property get the new level once the write has succeeded.
        /// </summary>
        public AeRuntimeLicenseLevel AeRuntimeLevel
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "AeRuntimeLevel")
                        {
                            switch (one.value.Trim())
                            {
                                case "Basic":
                                    _runimeLevel = AeRuntimeLicenseLevel.Basic;
                                    break;
                                case "Advanced":
                                    _runimeLevel = AeRuntimeLicenseLevel.Advanced;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _runimeLevel = AeRuntimeLicenseLevel.Advanced;
                    }
                    newsList = null;
                }
                else
                    _runimeLevel=AeRuntimeLicenseLevel.Advanced;
                return _runimeLevel;
            }
            set
            {
                _runimeLevel = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "AeRuntimeLevel", value = value.ToString() }, "ConfigureInfo");
                if (_aeRuntimeLevelChanged != null)
                    _aeRuntimeLevelChanged(this, new AeRuntimeLevelChangedEventArgs(value));
            }
        }
        static private AeRuntimeLicenseLevel _runimeLevel = AeRuntimeLicenseLevel.Advanced;
        /// <summary>
        /// Backing delegate for AeRuntimeLevelChanged. It is per instance, so subscribers attach to
        /// one instance even though the level itself is cached statically.
        /// </summary>
        private AeRuntimeLevelChangedEventHandle _aeRuntimeLevelChanged;
        /// <summary>
        /// Custom accessors update the backing delegate with a compare-and-swap loop instead of a
        /// lock, so concurrent subscribe and unsubscribe calls don't lose each other's changes.
        /// </summary>
        public event AeRuntimeLevelChangedEventHandle AeRuntimeLevelChanged
        {
            add
            {
                AeRuntimeLevelChangedEventHandle AeRLChanged;
                // Snapshot of the current invocation list, used as the expected value for the
                // swap.
                AeRuntimeLevelChangedEventHandle actionevent = _aeRuntimeLevelChanged;
                do
                {
                    AeRLChanged = actionevent;
                    // Delegate.Combine builds a new multicast delegate and leaves the snapshot
                    // unchanged, so readers holding the old list are unaffected.
                    AeRuntimeLevelChangedEventHandle newactionevent = (AeRuntimeLevelChangedEventHandle)Delegate.Combine(AeRLChanged, value);
                    // CompareExchange stores the new list only if the field still equals the
                    // snapshot, and it returns what it found. If another thread changed the field
                    // in between, the loop retries from that newer list.
                    actionevent = System.Threading.Interlocked.CompareExchange(ref _aeRuntimeLevelChanged, newactionevent, AeRLChanged);
                } while (actionevent != AeRLChanged);
            }
            remove
            {
                AeRuntimeLevelChangedEventHandle AeRLChanged;
                AeRuntimeLevelChangedEventHandle actionevent = _aeRuntimeLevelChanged;
                do
                {
                    AeRLChanged = actionevent;
                    // Delegate.Remove drops the last occurrence of the handler's invocation list.
                    // Removing a handler that isn't subscribed leaves the list as it was.
                    AeRuntimeLevelChangedEventHandle newactionevent = (AeRuntimeLevelChangedEventHandle)Delegate.Remove(AeRLChanged, value);
                    actionevent = System.Threading.Interlocked.CompareExchange(ref _aeRuntimeLevelChanged, newactionevent, AeRLChanged);
                } while (actionevent != AeRLChanged);
            }
        }
        #endregion
        #endregion
        #region
        /// <summary>
        /// Per-instance backing delegate for ThemeTypeChanged, raised by the SystemTheme setter
        /// after the theme is saved.
        /// </summary>
        private ThemeTypeChangedEventHandle _themeTypeChanged;
        public event ThemeTypeChangedEventHandle ThemeTypeChanged
        {
            add
            {
                ThemeTypeChangedEventHandle oldHandlers;
                ThemeTypeChangedEventHandle actionevent = _themeTypeChanged;
                do
                {
                    oldHandlers = actionevent;
                    ThemeTypeChangedEventHandle newactionevent = (ThemeTypeChangedEventHandle)Delegate.Combine(oldHandlers, value);
                    // Same compare-and-swap retry as AeRuntimeLevelChanged. The loop ends once the
                    // field still held the snapshot at the moment of the swap.
                    actionevent = System.Threading.Interlocked.CompareExchange(ref _themeTypeChanged, newactionevent, oldHandlers);
                } while (actionevent != oldHandlers);
            }
            remove
            {
                ThemeTypeChangedEventHandle oldHandlers;
                ThemeTypeChangedEventHandle actionevent = _themeTypeChanged;
                do
                {
                    oldHandlers = actionevent;
                    // Removing the only handler yields null, which is stored as is. The
                    // SystemTheme setter's null check then skips raising the event.
                    ThemeTypeChangedEventHandle newactionevent = (ThemeTypeChangedEventHandle)Delegate.Remove(oldHandlers, value);
                    actionevent = System.Threading.Interlocked.CompareExchange(ref _themeTypeChanged, newactionevent, oldHandlers);
                } while (actionevent != oldHandlers);
            }
        }
        #endregion
        #region 本地存储

        #region 本地窗体位置信息保存读取
        /// <summary>
        /// Instance cache for window geometry. Top and Left start at 0, and the getters return
        /// these values unchanged when no config file exists.
        /// </summary>
        private double _top = 0;
        private double _left = 0;
        /// <summary>
        /// Width and Height start at double.MaxValue and are returned as is while no file exists.
        /// An empty stored value gives 0 instead.
        /// </summary>
        private double _width = double.MaxValue;
        private double _height = double.MaxValue;

        /// <summary>
        /// Instance cache for WinState. Its initial value is overwritten with Maximized at the
        /// start of every WinState read.
        /// </summary>
        private System.Windows.WindowState _winState = System.Windows.WindowState.Maximized;
        #endregion
        /// <summary>
        /// 当前系统是否已经激活
        /// </summary>
        public bool SystemActivated
        {
            // Uses the loaded user record when LoadRegistrayFile.CurrentUser is set, and otherwise
            // returns the result of GetRegistUserCodeClass.CheckPass. It does not touch the XML
            // file.
            get
            {
                if (EngineBase.Encryption.LoadRegistrayFile.CurrentUser!=null)
                {
                    return EngineBase.Encryption.LoadRegistrayFile.CurrentUser.IsActive;
                }
                else
                    return EngineBase.Encryption.GetRegistUserCodeClass.CheckPass();
            }
        }
        public string AppBaseDirectory
        {
            // Passes through ConfigDirectorySet.BaseDirectory; nothing in this class caches or
            // changes it.
            get { return ConfigDirectorySet.BaseDirectory; }
        }

        /// <summary>
        /// 序列化字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string Serialize(string str)
        {
            // UTF-8 bytes encoded as Base64. For example, "ab" (bytes 0x61 0x62) becomes "YWI=". A
            // null input makes GetBytes throw, and the catch returns an empty string.
            try
            {
                byte[] buffer = Encoding.UTF8.GetBytes(str);
                string value = Convert.ToBase64String(buffer);
                return value;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string Desrialize(string str)
        {
            // Reverse of Serialize: "YWI=" decodes to "ab". Text that isn't valid Base64, or null,
            // makes FromBase64String throw, and the method returns an empty string.
            string strResult = null;
            try
            {
                byte[] buffer = Convert.FromBase64String(str);
                strResult = Encoding.UTF8.GetString(buffer);
            }
            catch
            {
                return "";
            }
            return strResult;
        }
        /// <summary>
        /// 读取Xml文件配置内容
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ArrayList ReadXmlInfo(string path)
        {
            // Returns null only when path + ".xml" doesn't exist. A file that fails to load, or
            // has no readable children, yields an empty or partial list. Items are keyValuePair
            // values in document order, and the property getters cast each one back while
            // scanning.
            ArrayList xmlInfo = new ArrayList();
            try
            {
                // Callers pass the path without an extension. ".xml" is appended here, in
                // SaveToXmlFile and in RemoveXmlInfoByKey, so all three must receive the same base
                // path.
                if (!File.Exists(path + ".xml"))
                {
                    return null;
                }
                string GetFileNameString = path.Substring(path.LastIndexOf('\\') + 1);
                XmlDocument xmldoc = new XmlDocument();
                // A null XmlResolver stops Load from fetching external DTDs or entities that the
                // file refers to.
                xmldoc.XmlResolver = null;
                xmldoc.Load(path + ".xml");
                // Only direct children of the root are read, and each readable child becomes one
                // pair.
                for (int i = 0; i < xmldoc.DocumentElement.ChildNodes.Count; i++)
                {
                    // The inner try skips one bad child and keeps the rest. A comment or text node
                    // fails the XmlElement cast, and a VALUE whose decryption throws drops just
                    // that entry.
                    try
                    {
                        XmlElement xmlelement = (XmlElement)xmldoc.DocumentElement.ChildNodes[i];

                        // The stored text is trimmed before decryption. A missing VALUE attribute
                        // reaches SKeyDecrypt as an empty string, because GetAttribute returns
                        // empty for absent attributes.
                        string strPassword = _stringEncryption.SKeyDecrypt(xmlelement.GetAttribute("VALUE").Trim());

                        // The key comes from the KEY attribute, not the element name. The two
                        // match for every element written by SaveToXmlFile.
                        keyValuePair newkeyValue = new keyValuePair()
                        {
                            key = xmlelement.GetAttribute("KEY"),
                            value = strPassword
                        };
                        xmlInfo.Add(newkeyValue);
                    }
                    catch
                    {
                    }
                }
                xmldoc = null;
            }
            catch
            {
                // A load or root error returns whatever pairs were collected so far, usually none,
                // so getters fall back as if the key were missing.
                return xmlInfo;
            }
            return xmlInfo;
        }
        /// <summary>
        /// 保存值到本地
        /// </summary>
        /// <param name="path">保存的xml文件节点地址（C:\temp.xml）--该值可由方法获得</param>
        /// <param name="newKeyValue">该配置信息相关</param>
        /// <param name="xmlHeadeName">保存的Xml的头信息，可以是该插件名</param>
        public void SaveToXmlFile(string path, keyValuePair newKeyValue, string xmlHeadeName = "ConfigureInfo")
        {
            // Saves one key by loading the whole file, dropping that key's element if present,
            // appending a new encrypted element at the end and saving everything. An updated key
            // therefore moves to the last position. Any exception is swallowed, so callers get no
            // signal that the write didn't happen.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                ArrayList keyValue = new ArrayList();
                // An existing file is edited. Otherwise a new document is created whose root is
                // named after xmlHeadeName, <ConfigureInfo/> by default.
                if (File.Exists(path + ".xml"))
                {
                    try
                    {
                        // The document is loaded here, and the same file is read again through
                        // ReadXmlInfo to get the decrypted key list. Each save therefore parses
                        // the file twice.
                        xmldoc.Load(path + ".xml");
                        ArrayList keyValueTemp = new ArrayList();
                        keyValueTemp = ReadXmlInfo(path);
                        if (keyValueTemp != null)
                        {
                            for (int k = 0; k < keyValueTemp.Count; k++)
                            {
                                keyValue.Add(((keyValuePair)keyValueTemp[k]).key);
                            }
                        }
                        if (keyValue.Contains(newKeyValue.key))
                        {
                            // Removal looks up the first root child whose element name equals the
                            // key, which relies on elements being named after their keys. If a key
                            // appears more than once, one element is removed per save.
                            xmldoc.DocumentElement.RemoveChild((XmlNode)xmldoc.DocumentElement[newKeyValue.key]);
                            // Taking the key out of the list lets the check below append the fresh
                            // element.
                            keyValue.Remove(newKeyValue.key);
                        }
                    }
                    catch
                    {
                        // A file that exists but can't be loaded is left untouched and nothing is
                        // written, so it is not replaced by a single-key document.
                        return;
                    }
                }
                else
                    xmldoc.LoadXml(@"<" + xmlHeadeName + @"/>");
                // After the removal above, the key is normally absent, so the new element is
                // appended. CreateElement throws for a key that isn't a valid XML name, and the
                // outer catch swallows that.
                if (!keyValue.Contains(newKeyValue.key))
                {
                    XmlElement xmlelem = xmldoc.CreateElement(newKeyValue.key);
                    xmlelem.SetAttribute("KEY", newKeyValue.key);

                    // Values are trimmed before encryption, so surrounding whitespace is lost. A
                    // null value throws at this call, and nothing is saved.
                    string strPassword = _stringEncryption.SKeyEncrypt(newKeyValue.value.Trim());

                    xmlelem.SetAttribute("VALUE", strPassword);
                    xmldoc.DocumentElement.AppendChild(xmlelem);
                }

                //目录不存在则创建相应的目录
                string MyDataDirectoryPath = Path.GetDirectoryName(path);
                // The directory comes from the base path, so the first save also creates the
                // configuration folder.
                if (!Directory.Exists(MyDataDirectoryPath))
                    Directory.CreateDirectory(MyDataDirectoryPath);
                // Written to the same path + ".xml" that ReadXmlInfo reads, replacing the file's
                // whole contents.
                xmldoc.Save(path + ".xml");
                xmldoc = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 移除指定节点的数据
        /// </summary>
        /// <param name="path"></param>
        /// <param name="key"></param>
        public void RemoveXmlInfoByKey(string path, string key)
        {
            // Deletes one key's element by element name and saves. Nothing happens if the file is
            // missing, the file is still rewritten when the key wasn't present, and errors are
            // swallowed as in SaveToXmlFile.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            ArrayList keyValue = new ArrayList();
            if (File.Exists(path + ".xml"))
            {
                try
                {
                    xmldoc.Load(path + ".xml");
                    ArrayList keyValueTemp = new ArrayList();
                    keyValueTemp = ReadXmlInfo(path);
                    if (keyValueTemp != null)
                    {
                        for (int k = 0; k < keyValueTemp.Count; k++)
                        {
                            keyValue.Add(((keyValuePair)keyValueTemp[k]).key);
                        }
                    }
                    if (keyValue.Contains(key))
                    {
                        // Only the first child with that element name is removed.
                        xmldoc.DocumentElement.RemoveChild((XmlNode)xmldoc.DocumentElement[key]);
                        keyValue.Remove(key);
                    }
                    xmldoc.Save(path + ".xml");
                    xmldoc = null;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// 日志记录文件夹目录
        /// </summary>
        public string LogDirectory
        {
            // Reading this property also sets ConfigDirectorySet.LogOrHistoryFolder, so code using
            // that shared field sees the stored directory after any read.
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "LogDirectory")
                        {
                            ConfigDirectorySet.LogOrHistoryFolder = one.value;
                            break;
                        }
                    }
                    // The default applies only while the shared folder is still null. If the key
                    // is missing but an earlier read or set filled the field, that earlier folder
                    // is kept.
                    if (ConfigDirectorySet.LogOrHistoryFolder == null)
                        ConfigDirectorySet.LogOrHistoryFolder = ConfigDirectorySet.defaultLogOrHistoryFolder;
                    newsList = null;
                }
                else
                    ConfigDirectorySet.LogOrHistoryFolder = ConfigDirectorySet.defaultLogOrHistoryFolder;
                return ConfigDirectorySet.LogOrHistoryFolder;


            }
            set
            {
                // The setter calls LogDirectoryConfigType, which re-reads the file. While that
                // type is setDefault, the passed value is ignored and the default folder is saved,
                // so the type must be set to Customize first for a custom path to stick.
                if (LogDirectoryConfigType == SystemConfigDirectoryType.setDefault)
                {
                    ConfigDirectorySet.LogOrHistoryFolder = ConfigDirectorySet.defaultLogOrHistoryFolder;
                }
                else
                    ConfigDirectorySet.LogOrHistoryFolder = value;
                // Saves the folder actually in effect, which is not necessarily the value passed
                // in.
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "LogDirectory", value = ConfigDirectorySet.LogOrHistoryFolder }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// 临时文件夹目录
        /// </summary>
        public string TempDirectory
        {
            // Same read pattern as LogDirectory, keeping ConfigDirectorySet.TempFolder in step
            // with the stored "TempDirectory" key.
            get 
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "TempDirectory")
                        {
                            ConfigDirectorySet.TempFolder = one.value;
                            break;
                        }
                    }
                    if (ConfigDirectorySet.TempFolder == null)
                        ConfigDirectorySet.TempFolder = ConfigDirectorySet.defaultTempFolder;
                    newsList = null;
                }
                else 
                    ConfigDirectorySet.TempFolder = ConfigDirectorySet.defaultTempFolder;
                return ConfigDirectorySet.TempFolder; 
            }
            set
            {
                // TempDirectoryConfigType re-reads the file. Under setDefault the passed path is
                // replaced by ConfigDirectorySet.defaultTempFolder before saving.
                if (TempDirectoryConfigType== SystemConfigDirectoryType.setDefault)
                {
                    ConfigDirectorySet.TempFolder = ConfigDirectorySet.defaultTempFolder;
                }
                else
                    ConfigDirectorySet.TempFolder = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "TempDirectory", value = ConfigDirectorySet.TempFolder }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// 工作目录
        /// </summary>
        public string WorkDirectory
        {
            // Same read pattern as LogDirectory, keeping ConfigDirectorySet.WorkspaceFolder in
            // step with the stored "WorkDirectory" key.
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "WorkDirectory")
                        {
                            ConfigDirectorySet.WorkspaceFolder = one.value;
                            break;
                        }
                    }
                    if (ConfigDirectorySet.WorkspaceFolder == null)
                        ConfigDirectorySet.WorkspaceFolder = ConfigDirectorySet.defaultWorkspaceFolder;
                    newsList = null;
                }
                else
                    ConfigDirectorySet.WorkspaceFolder = ConfigDirectorySet.defaultWorkspaceFolder;
                return ConfigDirectorySet.WorkspaceFolder;
            }
            set
            {
                // Under setDefault the passed path is ignored and
                // ConfigDirectorySet.defaultWorkspaceFolder is stored instead.
                if (WorkDirectoryConfigType == SystemConfigDirectoryType.setDefault)
                {
                    ConfigDirectorySet.WorkspaceFolder = ConfigDirectorySet.defaultWorkspaceFolder;
                }
                else
                    ConfigDirectorySet.WorkspaceFolder = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "WorkDirectory", value = ConfigDirectorySet.WorkspaceFolder }, "ConfigureInfo");

            }
        }
        /// <summary>
        /// 配置文件的路径
        /// </summary>
        public string ConfigXmlFileFullPath
        {
            get 
            {
                // Base path without the ".xml" extension, taken from ConfigDirectorySet. Every
                // property here passes it to ReadXmlInfo or SaveToXmlFile.
                return ConfigDirectorySet.ConfigXmlFileFullPath; 
            }
        }
        /// <summary>
        /// 配置文件所在的目录路径
        /// </summary>
        public string ConfigureDirectory
        {
            get { return ConfigDirectorySet.ConfigureDirectory;}
        }
        /// <summary>
        /// 默认临时文件类型
        /// </summary>
        public SystemConfigDirectoryType TempDirectoryConfigType
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "TempDirectoryConfigType")
                        {
                            switch (one.value)
                            {
                                case "setDefault": case "DefaultConfig":
                                    _tempDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                                    break;
                                case "Customize": case "SelfUserConfig":
                                    _tempDirectoryConfigType = SystemConfigDirectoryType.Customize;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        // Same loop pattern as the other getters: a missing key gives setDefault,
                        // and only the exact texts "setDefault"/"DefaultConfig" and
                        // "Customize"/"SelfUserConfig" are recognised, case-sensitively.
                        _tempDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                    }
                    newsList = null;
                }
                else
                    _tempDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                return _tempDirectoryConfigType;
            }
            set
            {
                // Saves the type, then rewrites TempDirectory to match. setDefault stores the
                // default folder. Otherwise it stores the folder ConfigDirectorySet currently
                // holds, which is whatever the last read or set of TempDirectory left there.
                _tempDirectoryConfigType = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "TempDirectoryConfigType", value = value.ToString() }, "ConfigureInfo");
                // The two keys are written by separate SaveToXmlFile calls, each a full load and
                // save of the file.
                if (value == SystemConfigDirectoryType.setDefault)
                    SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "TempDirectory", value = ConfigDirectorySet.defaultTempFolder }, "ConfigureInfo");
                else
                    SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "TempDirectory", value = ConfigDirectorySet.TempFolder }, "ConfigureInfo");


            }
        }
        /// <summary>
        /// 默认工作目录类型
        /// </summary>
        public SystemConfigDirectoryType WorkDirectoryConfigType
        {
            // Accepts "setDefault"/"DefaultConfig" and "Customize"/"SelfUserConfig",
            // case-sensitively. The setter writes only the enum name, so this class reads the
            // second spelling of each pair but never writes it.
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "WorkDirectoryConfigType")
                        {
                            switch (one.value)
                            {
                                case "setDefault": case "DefaultConfig":
                                    _workDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                                    break;
                                case "Customize": case "SelfUserConfig":
                                    _workDirectoryConfigType = SystemConfigDirectoryType.Customize;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _workDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                    }
                    newsList = null;
                }
                else
                    _workDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                return _workDirectoryConfigType;
            }
            set
            {
                // Same two-step save as TempDirectoryConfigType, keeping "WorkDirectory"
                // consistent with the chosen type.
                _workDirectoryConfigType = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "WorkDirectoryConfigType", value = value.ToString() }, "ConfigureInfo");
                if (value == SystemConfigDirectoryType.setDefault)
                    SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "WorkDirectory", value = ConfigDirectorySet.defaultWorkspaceFolder }, "ConfigureInfo");
                else
                    SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "WorkDirectory", value = ConfigDirectorySet.WorkspaceFolder }, "ConfigureInfo");

            }
        }
        /// <summary>
        /// 默认日志文件类型
        /// </summary>
        public SystemConfigDirectoryType LogDirectoryConfigType
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "LogDirectoryConfigType")
                        {
                            switch (one.value)
                            {
                                case "setDefault": case "DefaultConfig":
                                    _logDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                                    break;
                                case "Customize": case "SelfUserConfig":
                                    _logDirectoryConfigType = SystemConfigDirectoryType.Customize;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        _logDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                    }
                    newsList = null;
                }
                else
                    _logDirectoryConfigType = SystemConfigDirectoryType.setDefault;
                return _logDirectoryConfigType;
            }
            set
            {
                // Same two-step save for the log folder. Customize stores
                // ConfigDirectorySet.LogOrHistoryFolder as last read or set.
                _logDirectoryConfigType = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "LogDirectoryConfigType", value = value.ToString() }, "ConfigureInfo");
                if (value == SystemConfigDirectoryType.setDefault)
                    SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "LogDirectory", value = ConfigDirectorySet.defaultLogOrHistoryFolder }, "ConfigureInfo");
                else
                    SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "LogDirectory", value = ConfigDirectorySet.LogOrHistoryFolder }, "ConfigureInfo");

            }
        }
        /// <summary>
        /// 程序内存释放配置
        /// </summary>
        public SystemMemoryModel MeoryReleaseType
        {
            // A missing file or key gives AlwaysOccupyMeory. Stored text is matched
            // case-sensitively against the enum names the setter writes.
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "MeoryReleaseType")
                        {
                            switch (one.value)
                            {
                                case "AlwaysOccupyMeory":
                                    _meoryReleaseType = SystemMemoryModel.AlwaysOccupyMeory;
                                    break;
                                case "AutoReleaseMeory":
                                    _meoryReleaseType = SystemMemoryModel.AutoReleaseMeory;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _meoryReleaseType = SystemMemoryModel.AlwaysOccupyMeory;
                    }
                    newsList = null;
                }
                else
                    _meoryReleaseType = SystemMemoryModel.AlwaysOccupyMeory;
                return _meoryReleaseType;
            }
            set
            {
                _meoryReleaseType = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "MeoryReleaseType", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// 显示语言
        /// </summary>
        public LanguageType DisplayLanguage
        {
            // The fallback comes from ResourceService.DefaultLanuage rather than a constant, so a
            // missing file or key gives whatever that service reports at read time. Only the exact
            // texts "Chinese" and "English" are recognised.
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "DisplayLanguage")
                        {
                            switch (one.value)
                            {
                                case "Chinese":
                                    _displayLanguage = LanguageType.Chinese;
                                    break;
                                case "English":
                                    _displayLanguage = LanguageType.English;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                        _displayLanguage = ResourceService.DefaultLanuage;
                    }
                    newsList = null;
                }
                else
                    _displayLanguage = ResourceService.DefaultLanuage;
                return _displayLanguage;
            }
            set
            {
                _displayLanguage = value;
                SaveToXmlFile(ConfigXmlFileFullPath, new keyValuePair() { key = "DisplayLanguage", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// 记录日志信息到log文件
        /// </summary>
        /// <param name="logInfo"></param>
        /// <param name="notOnlyErroInfo"></param>
        public void SaveToLogFile(string logInfo, bool notOnlyErroInfo = false)
        {
            // Every failure inside, such as an unwritable folder, is swallowed, so logging doesn't
            // throw to the caller.
            try
            {
                // IsSaveErroToLog re-reads the config file, so turning it off takes effect without
                // a restart. notOnlyErroInfo forces the write regardless of that setting.
                if (IsSaveErroToLog || notOnlyErroInfo)
                {
                    StringBuilder logStr = new StringBuilder();
                    DateTime time = System.DateTime.Now;
                    // One file per hour, named by joining year, month, day and hour with no zero
                    // padding. Name lengths therefore vary, for example hour 9 adds "9" and hour
                    // 21 adds "21".
                    string logFileName = time.Year.ToString() + time.Month.ToString() + time.Day.ToString() + time.Hour.ToString() + ".log";
                    // LogDirectory is read up to three times here. Each read is a full parse of
                    // the config file and also updates ConfigDirectorySet.LogOrHistoryFolder.
                    string logFilePath = Path.Combine(this.LogDirectory, logFileName);
                    if (!Directory.Exists(LogDirectory))
                        Directory.CreateDirectory(LogDirectory);
                    // Opened in append mode with UTF-8, so entries accumulate in the current
                    // hour's file. Each line is the long time string, ": " and the message.
                    using (StreamWriter sw = new StreamWriter(logFilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(System.DateTime.Now.ToLongTimeString() + ": " + logInfo);
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
            catch { }
        }
        public double Top
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "Top")
                        {
                            if (!string.IsNullOrEmpty(one.value))
                                _top = Convert.ToDouble(one.value);
                            else 
                                _top = 0;
                            break;
                        }
                       
                    }
                    newsList = null;
                }
                return _top;
            }
            set
            {
                _top = value;
                SaveToXmlFile(this.ConfigXmlFileFullPath, new keyValuePair() { key = "Top", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Same rules as Top, with key "Left": the cache starts at 0, an empty value gives 0, and
        /// unparsable text throws to the caller.
        /// </summary>
        public double Left
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "Left")
                        {
                            if (!string.IsNullOrEmpty(one.value))
                                _left = Convert.ToDouble(one.value);
                            else 
                                _left = 0;
                            break;
                        }
                       
                    }
                    newsList = null;
                }
                return _left;
            }
            set
            {
                _left = value;
                SaveToXmlFile(this.ConfigXmlFileFullPath, new keyValuePair() { key = "Left", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Before any stored value is read, the cache is double.MaxValue, and that is what a
        /// missing file returns. A stored empty value gives 0, and unparsable text throws to the
        /// caller.
        /// </summary>
        public double Width
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "Width")
                        {
                            if (!string.IsNullOrEmpty(one.value))
                                _width = Convert.ToDouble(one.value);
                            else 
                                _width = 0;
                            break;
                        }
                       
                    }
                    newsList = null;
                }
                return _width;
            }
            set
            {
                _width = value;
                SaveToXmlFile(this.ConfigXmlFileFullPath, new keyValuePair() { key = "Width", value = value.ToString() }, "ConfigureInfo");
            }
        }
        /// <summary>
        /// Same rules as Width, with key "Height": a missing file returns the cached value,
        /// double.MaxValue at first, and an empty value gives 0.
        /// </summary>
        public double Height
        {
            get
            {
                ArrayList newsList = ReadXmlInfo(ConfigXmlFileFullPath);
                if (newsList != null)
                {
                    foreach (keyValuePair one in newsList)
                    {
                        if (one.key == "Height")
                        {
                            if (!string.IsNullOrEmpty(one.value))
                                _height = Convert.ToDouble(one.value);
                            else 
                                _height = 0;
                            break;
                        }
                       
                    }
                    newsList = null;
                }
                return _height;
            }
            set
            {
                _height = value;
                SaveToXmlFile(this.ConfigXmlFileFullPath, new keyValuePair() { key = "Height", value = value.ToString() }, "ConfigureInfo");
            }
        }
        #endregion
    }
}
