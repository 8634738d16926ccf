/*
 * Holds the simple types shared by the configuration code: the key and value item stored in the
 * configuration file, enumerations for themes, folder setting mode, memory use, restart, start,
 * license level and context menus, and the handlers and event arguments used when the theme or
 * license level changes.
 */
using System;

namespace EngineBase
{
    /// <summary>
    /// 配置文件中的一项：键为明文，值在文件中加密保存
    /// </summary>
    public struct keyValuePair
    {
        public string key;
        public string value;
    }

    /// <summary>
    /// 系统主题（Silver 与 Sliver 同为银灰色）
    /// </summary>
    public enum ThemeType
    {
        Generic,
        Black,
        Blue,
        Sliver,
        /// <summary>
        /// Silver is an alias with the same value as Sliver, so comparisons and switches treat the
        /// two names as one.
        /// </summary>
        Silver = Sliver,
        Office2007
    }

    /// <summary>
    /// 功能区主题
    /// </summary>
    public enum Theme
    {
        Office2010,
        Office2013
    }

    /// <summary>
    /// 目录设置方式（DefaultConfig 与 setDefault、SelfUserConfig 与 Customize 同义）
    /// </summary>
    public enum SystemConfigDirectoryType
    {
        setDefault,
        Customize,
        /// <summary>
        /// These aliases share values with setDefault and Customize, so a stored number reads back
        /// as either name.
        /// </summary>
        DefaultConfig = setDefault,
        SelfUserConfig = Customize
    }

    /// <summary>
    /// 程序内存释放方式
    /// </summary>
    public enum SystemMemoryModel
    {
        AlwaysOccupyMeory,
        AutoReleaseMeory
    }

    /// <summary>
    /// 程序重启方式
    /// </summary>
    public enum SystemRestartType
    {
        CancelRestart,
        Refresh,
        RefreshWithNewLayout,
        ChangeModel
    }

    /// <summary>
    /// 程序启动方式
    /// </summary>
    public enum SystemStartType
    {
        Normal,
        CancelStart,
        CloseSplashScreen,
        TrayStart
    }

    /// <summary>
    /// AE运行时许可级别
    /// </summary>
    public enum AeRuntimeLicenseLevel
    {
        None,
        Basic,
        Advanced
    }

    /// <summary>
    /// 右键菜单显示类型
    /// </summary>
    public enum ContextMenuType
    {
        Common,
        PageLayout,
        RasterGeoReference
    }

    /// <summary>
    /// Handlers read the new theme from ThemeTypeChangedEventArgs.NewTheme.
    /// </summary>
    public delegate void ThemeTypeChangedEventHandle(object sender, ThemeTypeChangedEventArgs e);

    /// <summary>
    /// 主题变化事件参数
    /// </summary>
    public class ThemeTypeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The field is readonly, so the theme is fixed when the arguments are built.
        /// </summary>
        private readonly ThemeType _newTheme;

        public ThemeTypeChangedEventArgs(ThemeType newTheme)
        {
            _newTheme = newTheme;
        }

        public ThemeType NewTheme
        {
            get { return _newTheme; }
        }
    }

    public delegate void AeRuntimeLevelChangedEventHandle(object sender, AeRuntimeLevelChangedEventArgs e);

    /// <summary>
    /// 运行时许可级别变化事件参数
    /// </summary>
    public class AeRuntimeLevelChangedEventArgs : EventArgs
    {
        public AeRuntimeLevelChangedEventArgs(AeRuntimeLicenseLevel newLevel)
        {
        }
    }
}
