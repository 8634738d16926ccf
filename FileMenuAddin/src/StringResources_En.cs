/*
 * Gives typed, static read access to a fixed set of localized strings kept in an embedded resource
 * named FileMenuAddin.StringResources_En. Every string property passes its own key and the shared
 * resourceCulture to one ResourceManager. The ResourceManager property creates that manager on
 * first use and keeps it in resourceMan for all later reads. Setting Culture before reading a
 * property changes which culture's resources are searched, and leaving it null lets the lookup
 * follow the calling thread's CurrentUICulture. The keys cover menu captions and tips, file-type
 * descriptions, and layout-model captions and tips.
 */
namespace FileMenuAddin
{
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringResources_En
    {
        /// <summary>
        /// Cache for the single ResourceManager; stays null until the ResourceManager getter first
        /// runs, and nothing in this class resets it afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Culture passed to every GetString call; its default of null makes ResourceManager fall
        /// back to the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// All members are static, so creating an instance gains nothing; the attribute suppresses
        /// the code-analysis warning CA1811 about this constructor having no callers.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResources_En()
        {
        }
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation: the first read builds the manager, and later reads skip this
                // branch and reuse resourceMan.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must equal the manifest name of the embedded .resources file
                    // in this type's assembly; a mismatch surfaces only when a string is first
                    // read, because constructing a ResourceManager loads nothing yet.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FileMenuAddin.StringResources_En", typeof(StringResources_En).Assembly);
                    resourceMan = temp;
                }
                // Non-null after the branch above, so the getters below can call GetString on it
                // directly.
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            // Returns whatever was last assigned, or null if nothing was ever set.
            get
            {
                return resourceCulture;
            }
            set
            {
                // Takes effect on the next property read, since every getter below passes
                // resourceCulture; strings that were already read keep the text of the culture in
                // force at that time.
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 提供了关于 GarroRia以及软件相关信息。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_About_Txt
        {
            get
            {
                // The key literal must match the .resx entry exactly; GetString returns null for a
                // key that is absent from both the chosen culture and the neutral resources, and
                // throws MissingManifestResourceException if no resources can be found at all.
                return ResourceManager.GetString("FileMenu_About_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 退出系统 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Exit_txt
        {
            get
            {
                // This key ends in lowercase _txt; ResourceManager matches keys case-sensitively
                // by default, so the .resx entry must use the same casing.
                return ResourceManager.GetString("FileMenu_Exit_txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 管理工具使用的历史工具链表。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Hitory_Txt
        {
            get
            {
                // The key keeps the spelling Hitory; renaming only the property or only the .resx
                // key makes this return null.
                return ResourceManager.GetString("FileMenu_Hitory_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 配置算法运行模型。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_ModelsSelect_Txt
        {
            get
            {
                return ResourceManager.GetString("FileMenu_ModelsSelect_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 系统配置 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Options_Txt
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Options_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置系统使用的文件目录。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Directoy_Tip
        {
            get
            {
                // Keys in the Tiles group come in _Tip and _Txt pairs for the same subject; each
                // is a separate lookup, so one can be missing while the other still resolves.
                return ResourceManager.GetString("FileMenu_Tiles_Directoy_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工作目录 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Directoy_Txt
        {
            get
            {
                // Spelled Directoy in both the key and the property name; only the key literal
                // affects the lookup.
                return ResourceManager.GetString("FileMenu_Tiles_Directoy_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 配置过滤工具。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Filter_Tip
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Filter_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工具过滤列表 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Filter_Txt
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Filter_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 配置GarroRia的工作语言。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Language_Tip
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Language_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 系统语言 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Language_Txt
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Language_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 配置GarroRia的工作视图。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Normal_Tip
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Normal_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 系统视图 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Normal_Txt
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Normal_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 配置GarroRia的系统色彩风格。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Theme_Tip
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Theme_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 系统主题风格 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tiles_Theme_Txt
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tiles_Theme_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 算法定制及菜单管理工具。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tools_CustomizeTools
        {
            get
            {
                return ResourceManager.GetString("FileMenu_Tools_CustomizeTools", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 管理工具使用的历史工具链表。 的本地化字符串。
        /// </summary>
        internal static string FileMenu_Tools_ManageHistoryTools
        {
            get
            {
                // A separate key from FileMenu_Hitory_Txt even though both carry the same text, so
                // editing one resource entry does not change the other.
                return ResourceManager.GetString("FileMenu_Tools_ManageHistoryTools", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 DBF数据库文件 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_Dbf
        {
            get
            {
                // FiletypeRegisterer keys hold descriptive text for file types; as with the
                // others, the text returned depends on resourceCulture at the moment of reading.
                return ResourceManager.GetString("FiletypeRegisterer_Dbf", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ESRI Geodatabase空间数据库. 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_GeodatabaseGDB
        {
            get
            {
                return ResourceManager.GetString("FiletypeRegisterer_GeodatabaseGDB", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ESRI Geodatabase数据库. 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_GeodatabaseMDB
        {
            get
            {
                return ResourceManager.GetString("FiletypeRegisterer_GeodatabaseMDB", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ESRI图层文件. 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_Layer
        {
            get
            {
                return ResourceManager.GetString("FiletypeRegisterer_Layer", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ESRI Desktop地图文档. 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_Mxd
        {
            get
            {
                return ResourceManager.GetString("FiletypeRegisterer_Mxd", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ESRI Desktop地图模板文件. 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_Mxt
        {
            get
            {
                return ResourceManager.GetString("FiletypeRegisterer_Mxt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 栅格影像数据文件, is ESRI data format. 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_Raster
        {
            get
            {
                // Returned exactly as stored in the resource entry; this class does no formatting
                // or trimming of any value.
                return ResourceManager.GetString("FiletypeRegisterer_Raster", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 过滤过程使用的SHP数据文件。 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_Shp
        {
            get
            {
                return ResourceManager.GetString("FiletypeRegisterer_Shp", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 文本数据文件. 的本地化字符串。
        /// </summary>
        internal static string FiletypeRegisterer_Text
        {
            get
            {
                return ResourceManager.GetString("FiletypeRegisterer_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 定制地图布局. 的本地化字符串。
        /// </summary>
        internal static string TileModels_CustomLayout_Tip
        {
            get
            {
                // TileModels keys also come in _Tip/_Txt pairs, one pair for each of the five
                // layouts: custom, default, editor, image processing and page.
                return ResourceManager.GetString("TileModels_CustomLayout_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 定制地图布局 的本地化字符串。
        /// </summary>
        internal static string TileModels_CustomLayout_Txt
        {
            get
            {
                return ResourceManager.GetString("TileModels_CustomLayout_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 默认地图布局. 的本地化字符串。
        /// </summary>
        internal static string TileModels_DefaultLayout_Tip
        {
            get
            {
                return ResourceManager.GetString("TileModels_DefaultLayout_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 默认地图布局 的本地化字符串。
        /// </summary>
        internal static string TileModels_DefaultLayout_Txt
        {
            get
            {
                return ResourceManager.GetString("TileModels_DefaultLayout_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 空间数据过滤及编辑地图布局. 的本地化字符串。
        /// </summary>
        internal static string TileModels_EditorLayout_Tip
        {
            get
            {
                return ResourceManager.GetString("TileModels_EditorLayout_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 编辑器地图布局 的本地化字符串。
        /// </summary>
        internal static string TileModels_EditorLayout_Txt
        {
            get
            {
                return ResourceManager.GetString("TileModels_EditorLayout_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 包含遥感影像及图像处理地图布局. 的本地化字符串。
        /// </summary>
        internal static string TileModels_ImageProcessingLayout_Tip
        {
            get
            {
                return ResourceManager.GetString("TileModels_ImageProcessingLayout_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 遥感影像处理地图布局 的本地化字符串。
        /// </summary>
        internal static string TileModels_ImageProcessingLayout_Txt
        {
            get
            {
                return ResourceManager.GetString("TileModels_ImageProcessingLayout_Txt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 为打印与设计导出地图布局. 的本地化字符串。
        /// </summary>
        internal static string TileModels_PageLayout_Tip
        {
            get
            {
                return ResourceManager.GetString("TileModels_PageLayout_Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 制图设计布局 的本地化字符串。
        /// </summary>
        internal static string TileModels_PageLayout_Txt
        {
            get
            {
                // As with every getter, a typo in this literal still compiles and only shows up at
                // run time as a null string.
                return ResourceManager.GetString("TileModels_PageLayout_Txt", resourceCulture);
            }
        }
    }
}
