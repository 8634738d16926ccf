/*
 * Registers this add-in's string and image resources once, and supplies the commands behind a
 * Fluent backstage file menu and its popup panels. Control-bound commands do their work in
 * OnOwnerChanged, when the host attaches them to a BackstageTabItem or MenuItem: they fill the tab
 * with a view or build the history list from the saved HistoryInfo configuration. Button commands
 * do their work in Run. Some swap the right pane of the shared View.Options.Instance; others open
 * modal management windows. The layout commands record a layout name and restart type in
 * ConfigService and then leave through the workbench's exit call. State shared across calls lives
 * in the static registration flag, the Options singleton and ConfigService.
 */
using System;
using System.Drawing;
using EngineBase;
using Fluent;
using ICSharpCode.Core;

namespace FileMenuAddin
{
    /// <summary>
    /// 装载插件程序集，[重要]，在自动化配置文件中必须加载此类对插件进行装载
    /// </summary>
    public class LoadThisAssembly : AbstractCommand
    {
        /// <summary>
        /// Static, so the guard covers every LoadThisAssembly instance in the process, not just the
        /// one being run.
        /// </summary>
        static bool resourcesRegistered = false;
        public override void Run()
        {
            if (resourcesRegistered==true)
            {
                return;
            }         
            
            // Set before the registrations run, so if one of them throws, a later Run still
            // returns early and does not retry.
            resourcesRegistered = true;
            // Chinese and English string tables and the Chinese image table are each read from
            // this assembly under their own resource base name.
            ResourceService.RegisterStrings("FileMenuAddin.StringResources", typeof(LoadThisAssembly).Assembly, LanguageType.Chinese, true);
            ResourceService.RegisterStrings("FileMenuAddin.StringResources_En", typeof(LoadThisAssembly).Assembly, LanguageType.English, false);
            ResourceService.RegisterImages("FileMenuAddin.ImageResources", typeof(LoadThisAssembly).Assembly, LanguageType.Chinese,true);
        }

    }
    /// <summary>
    /// 加载Info.XAML的命令
    /// </summary>
    public class LoadInfoViewCommand : AbstractControlCommand
    {
        /// <summary>
        /// The content is built only when the attached control really is a BackstageTabItem. Any
        /// other control type leaves the command inert.
        /// </summary>
        protected override void OnOwnerChanged(EventArgs e)
        {
            base.OnOwnerChanged(e);
            backTabItem = Control as BackstageTabItem;
            if (backTabItem != null)
            {
                System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();
                // A new InfoUserControl, wrapped in a StackPanel, is created each time the owner
                // changes, so no view state carries over from an earlier owner.
                System.Windows.Controls.UserControl parent = new View.InfoUserControl();
                panel.Children.Add(parent);
                backTabItem.Content = panel;
            }
        }

        /// <summary>
        /// 设置是否可用
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
            }
        }

        /// <summary>
        /// 运行插件
        /// </summary>
        public override void Run()
        {
            
        }

        Fluent.BackstageTabItem backTabItem;
    }
    /// <summary>
    /// 加载TestErroView.XAML的命令
    /// </summary>
    public class TestErroViewCommand : AbstractControlCommand
    {
        /// <summary>
        /// Stores the tab but gives it no content. The command's only visible effect comes from
        /// Run.
        /// </summary>
        protected override void OnOwnerChanged(EventArgs e)
        {
            base.OnOwnerChanged(e);
            backTabItem = Control as BackstageTabItem;

        }

        /// <summary>
        /// 运行插件
        /// </summary>
        public override void Run()
        {
            string res = "";
            // res starts empty and is passed by ref, so it is the dialog's initial text and
            // receives whatever the user enters.
            WpfMessageService.ShowInput(ref res, "测试输入");
        }

        Fluent.BackstageTabItem backTabItem;
    }

    /// <summary>
    /// 加载OpenMenuTabItemHistory.XAML的命令
    /// </summary>
    public class OpenMenuTabItem_HistoryCommand : AbstractControlCommand
    {
        /// <summary>
        /// Records the attached tab only. Content for the history list is built by
        /// OpenMenuTabItem_HistoryButtonCommand on its own MenuItem.
        /// </summary>
        protected override void OnOwnerChanged(EventArgs e)
        {
            base.OnOwnerChanged(e);
            backTabItem = Control as BackstageTabItem;
            if (backTabItem != null)
            {
            }
        }

        /// <summary>
        /// 设置是否可用
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
            }
        }

        /// <summary>
        /// 运行插件
        /// </summary>
        public override void Run()
        {
            
            
            
        }

        Fluent.BackstageTabItem backTabItem;
    }


  

    /// <summary>
    /// 载入TileModels命令
    /// </summary>
    public class ModelsSelectTabItemCommand : AbstractControlCommand
    {
        protected override void OnOwnerChanged(EventArgs e)
        {
            base.OnOwnerChanged(e);
            backTabItem = Control as BackstageTabItem;
            if (backTabItem != null)
            {
                // Unlike the Info tab, the Models view is set directly as the tab content, with no
                // wrapping panel.
                System.Windows.Controls.UserControl parent = new View.Models();
                backTabItem.Content = parent;
               
            }
           
        }

        /// <summary>
        /// 设置是否可用
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
            }
        }

        /// <summary>
        /// 运行插件
        /// </summary>
        public override void Run()
        {
            
        }

        Fluent.BackstageTabItem backTabItem;
    }

    /// <summary>
    /// 载入Options选项卡按钮命令
    /// </summary>
    public class PreferenceTabItemCommand : AbstractControlCommand
    {
        /// <summary>
        /// The tab shows the shared View.Options.Instance rather than a new view. Changes made to
        /// it by the PreferenceTile_* commands are therefore what this tab displays.
        /// </summary>
        protected override void OnOwnerChanged(EventArgs e)
        {
            base.OnOwnerChanged(e);
            backTabItem = Control as BackstageTabItem;
            if (backTabItem != null)
            {
                // The content is assigned lazily on each mouse press, before the tab handles the
                // press. A handler is added every time the owner changes, but each one checks
                // Content first, so repeated handlers only reassign nothing.
                backTabItem.PreviewMouseDown += (obj, ex) =>
                    {
                        // The type check keeps the handler from resetting the content when Options
                        // is already shown, which would otherwise happen on every click.
                        if ((backTabItem.Content is View.Options) == false)
                        {
                        backTabItem.Content = View.Options.Instance;
                        }
                    };
                // Covers the case where the tab already has focus when the owner is set, since no
                // mouse press would fill it then.
                if (backTabItem.IsFocused)
                {
                    if ((backTabItem.Content is View.Options) == false)
                    backTabItem.Content = View.Options.Instance;
                }
            }
        }

        /// <summary>
        /// 设置是否可用
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
            }
        }

        /// <summary>
        /// 运行插件
        /// </summary>
        public override void Run()
        {
            
        }

        Fluent.BackstageTabItem backTabItem;
    }

    /// <summary>
    /// 操作<see cref="backTabItem"/>按钮初始化内容并退出系统的命令
    /// </summary>
    public class Menu_ExitSystemCommand : AbstractControlCommand
    {
        protected override void OnOwnerChanged(EventArgs e)
        {
            base.OnOwnerChanged(e);
            backTabItem = Control as BackstageTabItem;
            // The workbench is taken from the owner here. If the owner is not a FluentWorkbench,
            // _bench stays null and Run cannot use it.
            _bench = Owner as EngineBase.GUI.FluentWorkbench;
            if (backTabItem != null)
            {
                // Builds a static panel: one 20-point label at the top-left with a 5-unit left and
                // top margin, telling the user how to exit.
                System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();
                panel.Margin = new System.Windows.Thickness(5, 5, 0, 0);
                System.Windows.Controls.Label lb = new System.Windows.Controls.Label();
                lb.FontSize = 20;
                lb.Content = "双击[退出系统]，即可退出本系统，退出系统前请注意保存未完成的工作，防止数据丢失.";
                panel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                panel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                panel.Children.Add(lb);
                backTabItem.Content = panel;
               
            }
        }

        /// <summary>
        /// 执行退出操作
        /// </summary>
        public override void Run()
        {
            // Only a true answer from the confirmation continues. Any other answer leaves the
            // application running.
            if (WpfMessageService.SafeThreadShowQuestion("确定要退出系统吗?","退出").Value)
            {
                try
                {
                    // Any exception from the exit call, including one from a null _bench, is
                    // caught and ignored, so the user sees no message.
                    _bench.APPExitAndSaveLayout(false,true);
                }
                catch
                {
                    
                }
            }
        }

        Fluent.BackstageTabItem backTabItem;

        private EngineBase.GUI.FluentWorkbench _bench;
    }

    


   
    /*(******************************************************************************************
     * 以下是Popup弹出式面板
     ***/
    #region Popup弹出式面板...


    #region 选项(Preference)
    /// <summary>
    /// 选项弹出式菜单中，保持按钮
    /// </summary>
    public class PreferenceButtonCommand : AbstractCommand
    {

        /// <summary>
        /// 执行插件
        /// </summary>
        public override void Run()
        {
        }
    }
    #endregion

    #region 历史(History)
    /// <summary>
    /// 操作<see cref="_historyMenuItem"/>初始化内容的命令
    /// </summary>
    public class OpenMenuTabItem_HistoryButtonCommand : AbstractCommand
    {
        /// <summary>
        /// Holds the MenuItem this command is attached to. The nested command delegates capture it,
        /// so clearing the history later acts on this same menu.
        /// </summary>
        Fluent.MenuItem _historyMenuItem = null;

        /// <summary>
        /// Rebuilds the whole history submenu each time the owner changes. The steps are: empty it,
        /// add a clear entry, then add one entry per distinct saved path. Any exception stops the
        /// rebuild at that point without a message.
        /// </summary>
        protected override void OnOwnerChanged(EventArgs e)
        {
            base.OnOwnerChanged(e);
            _historyMenuItem = Owner as Fluent.MenuItem;
            if (_historyMenuItem != null)
            {
                try
                {
                    // In WPF, Items cannot be edited directly while ItemsSource is set, so
                    // ItemsSource is cleared before Clear and the Add calls below.
                    _historyMenuItem.ItemsSource = null;
                    if (_historyMenuItem.Items.Count > 0)
                        _historyMenuItem.Items.Clear();

                    //添加清空历史记录项
                    Fluent.MenuItem clearItem = new Fluent.MenuItem();
                    clearItem.Header = "清空历史记录...";
                    // The clear entry is always the first item. Its command empties the menu,
                    // including itself, and then persists the emptied history.
                    clearItem.Command = new EngineBase.Services.DelegateCommand(delegate(object obj)
                    {
                        _historyMenuItem.Items.Clear();
                        // Writes an empty value under the key CommonDialogHistory to the
                        // HistoryInfo file in LogDirectory. This is the same key and file the
                        // loader below reads, so the cleared state survives a rebuild.
                        EngineBase.ConfigService.SaveToXmlFile(System.IO.Path.Combine(EngineBase.ConfigService.LogDirectory, "HistoryInfo"), new EngineBase.keyValuePair() { key = "CommonDialogHistory", value = "" }, "HistoryInfo");
                        // After clearing, a single placeholder item with no icon is left in the
                        // menu.
                        _historyMenuItem.Items.Add(new Fluent.MenuItem() { Name = "空", Icon = null });
                    });
                    _historyMenuItem.Items.Add(clearItem);

                    //读取配置文件中的历史记录项目
                    System.Collections.ArrayList lst = ConfigService.ReadXmlInfo(System.IO.Path.Combine(ConfigService.LogDirectory, "HistoryInfo"));
                    //获取ListBox的数据
                    System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                    // A null result from ReadXmlInfo leaves only the clear entry in the menu.
                    if (lst != null)
                    {
                        foreach (EngineBase.keyValuePair pair in lst)
                        {
                            if (pair.key == "CommonDialogHistory")
                            {
                                // The saved value is a semicolon-separated list of paths. For
                                // example, "a.shp;;b.tif;a.shp" splits into four parts and yields
                                // two menu entries, a.shp and b.tif: the empty part is skipped and
                                // the repeated a.shp is dropped by the check below.
                                string[] items = pair.value.Split(';');

                                for (int i = 0; i < items.Length; i++)
                                {
                                    // Skips empty parts and any part containing the text "The
                                    // input is not a valid Base-64 string", so such parts never
                                    // appear as history entries.
                                    if (!String.IsNullOrEmpty(items[i]) && items[i].Contains("The input is not a valid Base-64 string") == false)
                                    {
                                        // list records the paths already added, so only the first
                                        // occurrence of each path makes a menu entry.
                                        // List.Contains is a linear search, so the cost grows with
                                        // the square of the history length.
                                        if (!list.Contains(items[i]))
                                        {
                                          
                                            list.Add(items[i]);
                                            Fluent.MenuItem item = new Fluent.MenuItem();
                                            item.Header = items[i];
                                            // The icon depends only on the path's extension. See
                                            // ReturnLargeItemIcon.
                                            item.Icon = ReturnLargeItemIcon(items[i]);
                                           
                                            //点击后执行的命令...
                                            item.Command = new EngineBase.Services.DelegateCommand(delegate(object obj)
                                                                                                       {
                                                                                                           try
                                                                                                           {
                                                                                                               if(item!=null)
                                                                                                               {
                                                                                                               }
                                                                                                                
                                                                                                           }
                                                                                                           catch (Exception)
                                                                                                           {
                                                                                                              
                                                                                                           }
                                                                                                       });

                                            // Entries are added in the order they appear in the
                                            // saved value, after the clear entry.
                                            _historyMenuItem.Items.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                    }

               
                    #region 如果为空需要添加一个空项目
                    if (_historyMenuItem.Items.Count < 1)
                    {
                        _historyMenuItem.Items.Add(new Fluent.MenuItem() { Name = "空", Icon = null });
                    }
                    #endregion
                }
                catch
                {
                    
                }
            }
        }

        /// <summary>
        /// Maps a path's extension to an image resource key and returns the image the Fluent
        /// resource service holds under that key.
        /// </summary>
        static System.Windows.Controls.Image ReturnLargeItemIcon(string path)
        {
            // Only the empty string returns null here. A null path continues to GetExtension.
            if (path == string.Empty)
                return null;
            // GetExtension returns the last dot and what follows, for example ".dbf" for
            // "roads.dbf". For a path with no dot it returns "", which selects the "" case.
            string ext = System.IO.Path.GetExtension(path);
            string retVal = "CommonDialogAddin_Icon_ShapefileEmpty";
            // Matching is case-sensitive. ".tif" and ".TIF" both map to the raster icon, but an
            // extension such as ".PNG" falls to the default shapefile icon.
            switch (ext)
            {
                case "":
                    retVal = "CommonDialogAddin_Icon_ShapefileEmpty";//shp
                    break;
                case ".shp":
                    retVal = "CommonDialogAddin_Icon_ShapefileEmpty";
                    break;
                case ".dbf":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseTable";
                    break;
                case ".mdb":
                    retVal = "CommonDialogAddin_Icon_Geodatabase";
                    break;
                case ".gdb":
                    retVal = "CommonDialogAddin_Icon_Geodatabase";
                    break;
                case ".tif":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".TIF":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".png":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".bmp":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".jpg":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".tiff":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".img":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".gif":
                    retVal = "CommonDialogAddin_Icon_GeodatabaseRaster";
                    break;
                case ".txt":
                    retVal = "CommonDialogAddin_Icon_FeatureClassAnnotation";
                    break;
                case ".mxt":
                    retVal = "CommonDialogAddin_Icon_Mxt";
                    break;
                case ".mxd":
                    retVal = "CommonDialogAddin_Icon_Mxd";
                    break;
                case ".lyr":
                    retVal = "CommonDialogAddin_Icon_Layer";
                    break;
                case ".xls":
                    retVal = "CommonDialogAddin_Icon_TableExcel";
                    break;
                case ".xlsx":
                    retVal = "CommonDialogAddin_Icon_TableExcel";
                    break;
                default:
                    retVal = "CommonDialogAddin_Icon_ShapefileEmpty";
                    break;
            }

            // The key chosen above is looked up as-is. For example, "lakes.mdb" gives ".mdb" and
            // the Geodatabase image.
            return ICSharpCode.Core.Fluent.FluentResourceService.GetImage(retVal);
        }

     
        /// <summary>
        /// 执行插件
        /// </summary>
        public override void Run()
        {
        }
    }

    #endregion

    #region 系统配置(Preference)
    /// <summary>
    /// 退出系统的命令
    /// </summary>
    public class Menu_ExitSystemButtonCommand : AbstractCommand
    {
        /// <summary>
        /// 执行退出系统操作
        /// </summary>
        public override void Run()
        {
            // Same confirmation and exit as Menu_ExitSystemCommand, but it needs no owner because
            // the workbench is fetched at run time.
            if (WpfMessageService.SafeThreadShowQuestion("确定要退出系统吗?","退出").Value)
            {
                try
                {
                    // The workbench here comes from WorkbenchSingleton, as in the layout commands.
                    EngineBase.GUI.IWorkbench bench = EngineBase.GUI.WorkbenchSingleton.Workbench;
                    // As in the tab version, any exception from the exit is caught and ignored.
                    bench.APPExitAndSaveLayout(false,true);
                }
                catch
                {
                    
                }
            }
        }
    }
    /// <summary>
    /// 操作以标准页显示对话框的命令
    /// </summary>
    public class PreferenceTile_NormalViewCommand : AbstractCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run()
        {
            
        }
    }

    /// <summary>
    /// 操作以目录页显示对话框的命令
    /// </summary>
    public class PreferenceTile_DirectoryViewCommand : AbstractCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run()
        {
            // Each run puts a new DirectoryConfigControl in the right pane of the shared Options
            // view, so edits made in an earlier instance are not kept.
            View.Options.Instance.splitOptions.RightGridChild = new View.DirectoryConfigControl();
            View.Options.Instance.splitOptions.LeftGridWidth = 100;
            View.Options.Instance.splitOptions.RightGridWidth = 100;
            // Both widths are set before UpdateLayout, so the synchronous layout pass arranges the
            // new child with the new widths.
            View.Options.Instance.splitOptions.UpdateLayout(); 
        }
    }

    /// <summary>
    /// 操作以过滤器页显示对话框的命令
    /// </summary>
    public class PreferenceTile_FilterViewCommand : AbstractCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run()
        {
            // Same sequence as the directory tile, but with a new FilterConfigControl: replace the
            // right child, set both widths to 100, then run layout.
            View.Options.Instance.splitOptions.RightGridChild = new View.FilterConfigControl();
            View.Options.Instance.splitOptions.LeftGridWidth = 100;
            View.Options.Instance.splitOptions.RightGridWidth = 100;
            View.Options.Instance.splitOptions.UpdateLayout(); 
        }
    }

    /// <summary>
    /// 操作以控件主题页显示对话框的命令
    /// </summary>
    public class PreferenceTile_ThmemeViewCommand : AbstractCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run()
        {
            // Same sequence with a new ThemeConfigControl. The Options tab shows the change
            // because it displays this same singleton.
            View.Options.Instance.splitOptions.RightGridChild = new View.ThemeConfigControl();
            View.Options.Instance.splitOptions.LeftGridWidth = 100;
            View.Options.Instance.splitOptions.RightGridWidth = 100;
            View.Options.Instance.splitOptions.UpdateLayout(); 
            
        }
    }


    /// <summary>
    /// 操作以语言配置主题页显示对话框的命令
    /// </summary>
    public class PreferenceTile_LanguageViewCommand : AbstractCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run()
        {
            // Same sequence with a new LanguageConfigControl.
            View.Options.Instance.splitOptions.RightGridChild = new View.LanguageConfigControl();
            View.Options.Instance.splitOptions.LeftGridWidth = 100;
            View.Options.Instance.splitOptions.RightGridWidth = 100;
            View.Options.Instance.splitOptions.UpdateLayout(); 
            
        }
    }

    /// <summary>
    /// 操作以工具管理页显示对话框的命令
    /// </summary>
    public class ManagerToolsCommand : AbstractCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run()
        {
            // ShowDialog is modal, so Run does not return until the tool management window closes.
            View.ManangeToolWpf AddinMangerWindow = new View.ManangeToolWpf();
            AddinMangerWindow.ShowDialog();
            
        }
    }
    /// <summary>
    /// 操作以工具管理页显示对话框的命令
    /// </summary>
    public class ManagerHistoryToolsCommand : AbstractCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Run()
        {   
            // With zero saved toolbars, only a warning is shown and no window opens. With one or
            // more, the manager window opens modally.
            if (EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.Toolbars.Count < 1)
            {
                WpfMessageService.SafeThreadShowWarning("当前没有自定义过工具条!", "提示");
            }
            else
            {
                View.HistoryToolsManageWpf ToolManger = new View.HistoryToolsManageWpf();
                ToolManger.ShowDialog();
            }
        }
    }
    
    #endregion

    #region 模板(TileModels)
    /// <summary>
    /// 操作为地理数据页面
    /// </summary>
    public class TileModels_DefaultLayoutCommand : AbstractCommand
    {
       public override void Run()
        {
            try
            {
                // The question, the settings changes and the exit are all inside one try, so a
                // failure in any of them is shown to the user and written to the log.
                if (WpfMessageService.SafeThreadShowQuestion("系统将重新启动以适应新的功能模块布局,是否重新启动?" + "\n" + "请确保已保存工作,防止数据丢失.", "询问").Value)
                {
                    EngineBase.GUI.IWorkbench bench = EngineBase.GUI.WorkbenchSingleton.Workbench;
                    // The five TileModels commands differ only in this layout name. The name and
                    // the ChangeModel restart type are written before the exit call. If the user
                    // declines, neither setting changes.
                    EngineBase.ConfigService.LastLayoutLoaded = "DefaultLayout";
                    EngineBase.ConfigService.APPRestartType = SystemRestartType.ChangeModel;
                    // If this call throws, the two settings written above keep their new values,
                    // and the error goes to the handler below.
                    bench.APPExitAndSaveLayout(false,true);
                }
            }
            catch (Exception ex)
            {
                // The same message is shown to the user and then passed to SaveToLogFile with
                // false as its second argument.
                WpfMessageService.SafeThreadShowError(ex.Message, "错误");
                ConfigService.SaveToLogFile(ex.Message, false);
            }
        }
    }

    /// <summary>
    /// 操作为自定义页面
    /// </summary>
    public class TileModels_CustomLayoutCommand : AbstractCommand
    {
        public override void Run()
        {
            try
            {
                if (WpfMessageService.SafeThreadShowQuestion("系统将重新启动以适应新的功能模块布局,是否重新启动?" + "\n" + "请确保已保存工作,防止数据丢失.", "询问").Value)
                {
                    EngineBase.GUI.IWorkbench bench = EngineBase.GUI.WorkbenchSingleton.Workbench;
                    // Records CustomLayout as the layout name, then follows the same restart steps
                    // as the default-layout command.
                    EngineBase.ConfigService.LastLayoutLoaded = "CustomLayout";
                    EngineBase.ConfigService.APPRestartType = SystemRestartType.ChangeModel;
                    bench.APPExitAndSaveLayout(false,true);
                }
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.Message, "错误");
                ConfigService.SaveToLogFile(ex.Message, false);
            }
        }
    }

    /// <summary>
    /// 操作为排版设计页面
    /// </summary>
    public class TileModels_PageLayoutCommand : AbstractCommand
    {
        public override void Run()
        {
            try
            {
                if (WpfMessageService.SafeThreadShowQuestion("系统将重新启动以适应新的功能模块布局,是否重新启动?" + "\n" + "请确保已保存工作,防止数据丢失.", "询问").Value)
                {
                    EngineBase.GUI.IWorkbench bench = EngineBase.GUI.WorkbenchSingleton.Workbench;
                    // Records PageLayout as the layout name, then follows the same restart steps.
                    EngineBase.ConfigService.LastLayoutLoaded = "PageLayout";
                    EngineBase.ConfigService.APPRestartType = SystemRestartType.ChangeModel;
                    bench.APPExitAndSaveLayout(false,true);
                }
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.Message, "错误");
                ConfigService.SaveToLogFile(ex.Message, false);
            }
        }
    }

    /// <summary>
    /// 操作为图像处理页面
    /// </summary>
    public class TileModels_ImageProcessingLayoutCommand : AbstractCommand
    {
        public override void Run()
        {
            try
            {
                if (WpfMessageService.SafeThreadShowQuestion("系统将重新启动以适应新的功能模块布局,是否重新启动?" + "\n" + "请确保已保存工作,防止数据丢失.", "询问").Value)
                {
                    EngineBase.GUI.IWorkbench bench = EngineBase.GUI.WorkbenchSingleton.Workbench;
                    // Records ImageProcessingLayout as the layout name, then follows the same
                    // restart steps.
                    EngineBase.ConfigService.LastLayoutLoaded = "ImageProcessingLayout";
                    EngineBase.ConfigService.APPRestartType = SystemRestartType.ChangeModel;
                    bench.APPExitAndSaveLayout(false,true);
                }
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.Message, "错误");
                ConfigService.SaveToLogFile(ex.Message, false);
            }
        }
    }

    /// <summary>
    /// 操作为编辑页面
    /// </summary>
    public class TileModels_EditorLayoutCommand : AbstractCommand
    {
        public override void Run()
        {
            try
            {
                if (WpfMessageService.SafeThreadShowQuestion("系统将重新启动以适应新的功能模块布局,是否重新启动?" + "\n" + "请确保已保存工作,防止数据丢失.", "询问").Value)
                {
                    EngineBase.GUI.IWorkbench bench = EngineBase.GUI.WorkbenchSingleton.Workbench;
                    // Records EditorLayout as the layout name, then follows the same restart
                    // steps.
                    EngineBase.ConfigService.LastLayoutLoaded = "EditorLayout";
                    EngineBase.ConfigService.APPRestartType = SystemRestartType.ChangeModel;
                    bench.APPExitAndSaveLayout(false,true);
                }
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.Message, "错误");
                ConfigService.SaveToLogFile(ex.Message, false);
            }
        }
    }
    #endregion
    #endregion 

}
