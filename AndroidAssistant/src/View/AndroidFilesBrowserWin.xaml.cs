/*
 * Shows the folders and files of a connected Android device in a tree and a list. When the device
 * is linked over MTP it is reached through PcAdrdCommHelper calls, and when it is mounted as a
 * removable drive it is reached through the local file system. Status reports from the monitor,
 * the AndroidConnected event and the Loaded handler all end in UpdateConnectedStatus, which
 * rebuilds the roots and then queues the showing or hiding of two project groups. Mouse handlers
 * store the clicked row in _selectedItem, which the context-menu commands and their tests act on.
 * The groups come from a recursive scan that flags .RMP entries and records their base
 * directories.
 */
using AndroidAssistant.Command;
using AndroidAssistant.Model;
using AndroidAssistant.ViewModel;
using EngineBase;
using EngineBase.Controls;
using EngineBase.DragDrop;
using EngineBase.GUI;
using EngineBase.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace AndroidAssistant.View
{
    /// <summary>
    /// 安卓文件管理窗口
    /// </summary>
    public partial class AndroidFilesBrowserWin : FloatWindow, IAndroidConnected
    {
        /// <summary>
        /// Backing field for Instance. The window is built on first read and then kept, and
        /// OnClosing only hides it, so every later read returns the same window with its loaded
        /// items.
        /// </summary>
        static private AndroidFilesBrowserWin _instance = null;
        /// <summary>
        /// 当前唯一实例
        /// </summary>
        static public AndroidFilesBrowserWin Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new AndroidFilesBrowserWin();

                return _instance;
            }
        }

        /// <summary>
        /// Bound as the tree's ItemsSource by LoadAndroidItems. It holds one root per device root
        /// path, plus the two group nodes when their settings are on. OnItemExpanded called with
        /// null lists these same nodes as the top level of the list.
        /// </summary>
        private AndroidBrowserItems _androidItems = new AndroidBrowserItems();
        /// <summary>
        /// Both context menus are emptied and refilled on every right-click, so check marks follow
        /// the stored settings and the group toggles appear only while special folders exist.
        /// </summary>
        private ContextMenu _trvContextMenu = new ContextMenu();
        private ContextMenu _lsvContextMenu = new ContextMenu();
        /// <summary>
        /// The row last clicked in either the tree or the list. It is set by the two
        /// PreviewMouseDown handlers, and it is cleared when a click lands on a row without an item
        /// or when CheckSelectedItemExist finds its path gone.
        /// </summary>
        private AndroidBrowserItem _selectedItem = null;
        /// <summary>
        /// Group nodes built once in the constructor and reused across connections; only their
        /// Children are cleared and refilled. Flag 1 lets them pass the folder tests in
        /// OnDoubleClick and LoadSubAndroidItems, while their ItemType values keep them out of the
        /// file commands.
        /// </summary>
        private AndroidBrowserItem _rmpFolderGroup = null;
        private AndroidBrowserItem _rmpGroup = null;
        /// <summary>
        /// Label of the synthetic first row that OnItemExpanded puts in the list. The list
        /// double-click handler recognises that row by comparing DisplayName with this text.
        /// </summary>
        private string _backItemDisplayName = "......返回上一级";
        /// <summary>
        /// XML file read and written by IsAutoRun, IsShowRmpFolder and IsShowRmp; each getter reads
        /// the file again on every call.
        /// </summary>
        private string _configXmlPath = Path.Combine(ConfigService.ConfigureDirectory, "LinkAndroidHelper.xml");

        /// <summary>
        /// Folder names joined in order under each device root to form the path that
        /// LoadAllRmpsRelated scans. The field is static, so every instance shares it. While it is
        /// empty, the tree menu leaves out the two group toggles.
        /// </summary>
        private static List<string> _specialFolders = new List<string>();

        /// <summary>
        /// ItemType markers of the two group nodes. The folder and selection tests compare against
        /// them to keep group nodes out of the copy and delete commands.
        /// </summary>
        private const string _itemGroupType = "group";
        private const string _itemGroupRmpType = "groupRmp";
        /// <summary>
        /// Cleared each time the Loaded handler runs.
        /// </summary>
        private static bool _manualClosed = false;

        /// <summary>
        /// Last status passed to UpdateConnectedStatus.
        /// </summary>
        private AndroidConnectedStatus _status;
        /// <summary>
        /// Running item count: each top-level CopyFolderWithChildFileOrFolder call adds the total
        /// from AllFileFolderCount to it through ref.
        /// </summary>
        private int _processSumStep = 0;
        /// <summary>
        /// Set at the start of each top-level copy to a label followed by the source path.
        /// </summary>
        private string _processTitle = "";

        /// <summary>
        /// 初始化
        /// </summary>
        public AndroidFilesBrowserWin()
        {
            InitializeComponent();

            MenuCommands.CommandBindingToWin(this);
            this.Loaded += new RoutedEventHandler(AndroidFilesBrowserWin_Loaded);
            // The window listens to its own AndroidConnected event, so a CallHandler call from
            // elsewhere ends in UpdateConnectedStatus with the status it carries.
            this.AndroidConnected += this.AndroidFilesBrowserWin_AndroidConnected;

            StartMonitorCommand.Instance.AndroidLink += this.Instance_AndroidLink;
            this.Topmost = false;

            // The auto-run box stays hidden but is still kept in step with the stored IsAutoRun
            // value, which reads as true when the file has no entry.
            chbAutoRun.Visibility = Visibility.Hidden;
            chbAutoRun.IsChecked = IsAutoRun;

            // The group nodes keep descriptive text in FullPath instead of a path. No Parent is
            // set on them, so CheckSelectedItemExist returns true for them even though nothing
            // exists at that text, and IsSelectedItemNotNull rejects them.
            _rmpFolderGroup = new AndroidBrowserItem { DisplayName = "工程文件夹分组", FullPath = "展示所有包含工程文件的工程文件夹", ItemType = _itemGroupType, IsExpanded = true, Flag = 1 };
            _rmpGroup = new AndroidBrowserItem { DisplayName = "工程文件分组", FullPath = "展示所有工程（RMP）文件", ItemType = _itemGroupRmpType, IsExpanded = true, Flag = 1 };
        }

        /// <summary>
        /// Runs on the monitor's link notifications, marshalled through SafeThreadCall. Only a lost
        /// link is handled, and only once the window has loaded; a new link is left to the Loaded
        /// handler and to CallHandler.
        /// </summary>
        void Instance_AndroidLink(object sender, AndroidLinkArgs e)
        {
            Action onlyLinkAndroid = delegate()
            {
                if (!e.IsLink)
                {
                    if (this.IsLoaded)
                    {
                        this.UpdateConnectedStatus(AndroidConnectedStatus.DisConnected);
                    }
                }
            };
            WorkbenchSingleton.SafeThreadCall(onlyLinkAndroid);
        }

        private void AndroidFilesBrowserWin_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                _manualClosed = false;
                // The connected state comes from a different source for each link type:
                // IsConnecting() must return 1 for MTP, and IsConnectedAndroid is read for a
                // removable drive. Any other link type leaves the view as it is.
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    this.UpdateConnectedStatus((PcAdrdCommHelper.IsConnecting() == 1) ? AndroidConnectedStatus.Connected : AndroidConnectedStatus.DisConnected);
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    this.UpdateConnectedStatus(PcAdrdCommHelper.IsConnectedAndroid ? AndroidConnectedStatus.Connected : AndroidConnectedStatus.DisConnected);
                }
            }
        }

        /// <summary>
        /// Cancelling the close and hiding the window keeps the single instance alive with its
        /// tree, groups and subscriptions, so Instance can show it again.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        void AndroidFilesBrowserWin_AndroidConnected(object sender, AndroidConnectedArgs e)
        {
            UpdateConnectedStatus(e.ConnectedStatus);
        }

        /// <summary>
        /// Setting IsAutoRun also writes the value to the XML file and sets the box again through
        /// the setter.
        /// </summary>
        private void chbAutoRun_Click(object sender, RoutedEventArgs e)
        {
            IsAutoRun = chbAutoRun.IsChecked.Value;
        }

        #region AndroidConnected

        /// <summary>
        /// 平板连接状态变化事件
        /// </summary>
        public event AndroidConnectedHandler AndroidConnected;

        /// <summary>
        /// 调用事件处理
        /// </summary>
        /// <param name="status"></param>
        /// <param name="rootPaths"></param>
        /// <param name="padNo"></param>
        public void CallHandler(AndroidConnectedStatus status, string rootPaths, string padNo)
        {
            // With no subscriber the call does nothing. The constructor subscribes the window
            // itself, so normally the status reaches UpdateConnectedStatus.
            if (AndroidConnected != null)
            {
                AndroidConnected(this, new AndroidConnectedArgs(status, rootPaths, padNo));
            }
        }

        #endregion AndroidConnected

        /// <summary>
        /// Rebuilt before each tree context menu opens. Each MenuItem gets a DelegateCommand built
        /// from an action and, for most entries, a test on the current selection; the two group
        /// toggles take only an action and show the stored setting as their check mark.
        /// </summary>
        private void InitTrvContextMenu()
        {
            _trvContextMenu.Items.Clear();
            _trvContextMenu.Items.Add(new MenuItem
            {
                Header = "展开文件夹",
                Command = new DelegateCommand(this.ExpandFolder, this.IsSelectedItemCollapsed)
            });
            _trvContextMenu.Items.Add(new MenuItem
            {
                Header = "折起文件夹",
                Command = new DelegateCommand(this.CollapsedFolder, this.IsSelectedItemExpanded)
            });
            _trvContextMenu.Items.Add(new Separator());
            // The two group toggles are offered only when special folders are configured.
            if (_specialFolders.Count > 0)
            {
                _trvContextMenu.Items.Add(new MenuItem
                {
                    Header = "显示工程文件夹分组",
                    Command = new DelegateCommand(this.ShowAllRmpFolders),
                    IsChecked = IsShowRmpFolder
                });
                _trvContextMenu.Items.Add(new MenuItem
                {
                    Header = "显示工程文件分组",
                    Command = new DelegateCommand(this.ShowAllRmps),
                    IsChecked = IsShowRmp
                });
            }
            _trvContextMenu.Items.Add(new Separator());
            _trvContextMenu.Items.Add(new MenuItem
            {
                Header = "导入到平板(文件)",
                Command = new DelegateCommand(this.ImportFileToPad, this.IsSelectedItemFolder),
            });
            _trvContextMenu.Items.Add(new MenuItem
            {
                Header = "导入到平板(文件夹)",
                Command = new DelegateCommand(this.ImportFolderToPad, this.IsSelectedItemFolder),
            });
            _trvContextMenu.Items.Add(new MenuItem
            {
                Header = "导入到我的电脑",
                Command = new DelegateCommand(this.ImportToComputer, this.IsSelectedItemNotNull),
            });
            _trvContextMenu.Items.Add(new Separator());
            _trvContextMenu.Items.Add(new MenuItem
            {
                Header = "删除文件（夹）",
                Command = new DelegateCommand(this.DeleteItem, this.IsSelectedItemNotNull),
            });
            _trvContextMenu.Items.Add(new Separator());
            // Refresh rereads the roots or the selected node through trvUpdate, and it is enabled
            // only while a device is linked.
            _trvContextMenu.Items.Add(new MenuItem
            {
                Header = "刷新",
                Command = new DelegateCommand(this.trvUpdate, this.IsConnectedAndroid),
            });
        }

        /// <summary>
        /// Shared enable test, true while PcAdrdCommHelper reports a linked device; the folder and
        /// selection tests include it.
        /// </summary>
        private bool IsConnectedAndroid(object sender)
        {
            return PcAdrdCommHelper.IsConnectedAndroid;
        }

        /// <summary>
        /// Acts on sender when it is an item, otherwise on _selectedItem. Children are loaded only
        /// when none are present, so callers clear Children first to force a reload.
        /// </summary>
        private void ExpandFolder(object sender)
        {
            AndroidBrowserItem item = sender as AndroidBrowserItem ?? _selectedItem;
            if (item.Children.Count == 0) LoadSubAndroidItems(ref item);
            item.IsExpanded = true;
            // The list switches to the expanded folder's children, led by the back row.
            OnItemExpanded(item);
            // Refresh redraws the tree so the newly loaded children and the expanded state show.
            this.trv.Items.Refresh();
        }

        private bool IsSelectedItemFolder(object sender)
        {
            // A folder here is a node with Flag 1 or Flag 2 (a node that received an .RMP child)
            // that is not one of the two group nodes, selected while a device is linked. Entries
            // flagged 3, and any whose Flag is neither 1 nor 2, fail.
            return (_selectedItem != null)
                && (_selectedItem.Flag == 1 || _selectedItem.Flag == 2)
                && _selectedItem.ItemType != _itemGroupRmpType
                && _selectedItem.ItemType != _itemGroupType
                && IsConnectedAndroid(sender);
        }

        private bool IsSelectedItemExpanded(object sender)
        {
            // Expand and collapse are offered only for folders, and then only the one that matches
            // the current state.
            if (!IsSelectedItemFolder(sender)) return false;
            return _selectedItem.IsExpanded;
        }

        /// <summary>
        /// Reached only when IsSelectedItemExpanded allowed it, so _selectedItem is a non-null
        /// folder.
        /// </summary>
        private void CollapsedFolder(object sender)
        {
            _selectedItem.IsExpanded = false;
            this.trv.Items.Refresh();
        }

        private bool IsSelectedItemCollapsed(object sender)
        {
            if (!IsSelectedItemFolder(sender)) return false;
            return !_selectedItem.IsExpanded;
        }

        /// <summary>
        /// Deletes the selected entry after a yes answer, then updates the views that show it.
        /// </summary>
        private void DeleteItem(object sender)
        {
            if (WpfMessageService.SafeThreadShowQuestion("确定删除当前选择项？", "询问", true).Value)
            {
                int result = 0;
                // A result of 0 counts as success for both link types. Over MTP the device call
                // supplies it. For a removable drive, a path that exists as neither folder nor
                // file also ends with 0, and any exception from the recursive delete gives 1.
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    result = PcAdrdCommHelper.DelAdrdData(_selectedItem.FullPath);
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    try
                    {
                        if (Directory.Exists(_selectedItem.FullPath))
                            Directory.Delete(_selectedItem.FullPath, true);
                        else if (File.Exists(_selectedItem.FullPath))
                            File.Delete(_selectedItem.FullPath);
                        result = 0;
                    }
                    catch
                    {
                        result = 1;
                    }
                }
                if (result == 0)
                {
                    NotifyMessageTipService.Tip("操作成功", "删除文件成功！");
                    // A plain folder parent is reread by clearing its Children and calling
                    // ExpandFolder, which also switches the list to that folder. Group parents are
                    // skipped here because their Children come from the project scan instead.
                    if (_selectedItem.Parent != null
                        && (_selectedItem.Parent.Flag == 1 || _selectedItem.Parent.Flag == 2)
                        && _selectedItem.Parent.ItemType != _itemGroupType
                        && _selectedItem.Parent.ItemType != _itemGroupRmpType)
                    {
                        _selectedItem.Parent.Children.Clear();
                        ExpandFolder(_selectedItem.Parent);
                    }
                    // When the path is listed in one group, it is removed there and the other
                    // group is rescanned by OnDoubleClick with refresh. That call also switches
                    // the list to the rescanned group.
                    if (_rmpFolderGroup.HasChild(_selectedItem.FullPath))
                    {
                        _rmpFolderGroup.Children.RemoveAt(_rmpFolderGroup.GetChildIndex(_selectedItem.FullPath));
                        OnDoubleClick(ref _rmpGroup, true);
                    }
                    else if (_rmpGroup.HasChild(_selectedItem.FullPath))
                    {
                        _rmpGroup.Children.RemoveAt(_rmpGroup.GetChildIndex(_selectedItem.FullPath));
                        OnDoubleClick(ref _rmpFolderGroup, true);
                    }
                }
                else NotifyMessageTipService.Tip("操作失败", "删除文件失败！");
            }
        }

        /// <summary>
        /// Enables delete and copy-to-computer. The selection must exist and a device must be
        /// linked. The folder group node fails on its ItemType; the RMP group node, whose ItemType
        /// is groupRmp and whose Parent is not set, fails the middle test. Entries with any other
        /// ItemType pass.
        /// </summary>
        private bool IsSelectedItemNotNull(object sender)
        {
            return _selectedItem != null
                && IsConnectedAndroid(sender)
                && (_selectedItem.ItemType != _itemGroupRmpType || (_selectedItem.Parent != null && _selectedItem.Parent.ItemType != _itemGroupRmpType))
                && _selectedItem.ItemType != _itemGroupType;
        }

        /// <summary>
        /// Copies the selected device entry to a folder the user picks on this computer.
        /// </summary>
        private void ImportToComputer(object sender)
        {
            string srcDir = _selectedItem.FullPath;
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.Description = "请选择一个导入目录.";
            folderDialog.ShowNewFolderButton = true;
            // The dialog starts at RecycledRmpPath joined with the entry's name; for example,
            // RecycledRmpPath "D:\Backup" and an entry "E:\Projects\Site1" give "D:\Backup\Site1".
            folderDialog.SelectedPath = string.Format("{0}\\{1}", RecycledRmpPath, Path.GetFileName(srcDir));
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string destDir = folderDialog.SelectedPath;

                // Stays -1 for a link type that is neither MTP nor removable, and for a removable
                // copy whose target folder does not exist; both cases report failure.
                int result = -1;
                AsynProgressUIDisplay.ShowWaitCircle();
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    // Over MTP the target folder is created first and the device call does the
                    // copy.
                    if (!Directory.Exists(destDir))
                    {
                        Directory.CreateDirectory(destDir);
                    }
                    result = PcAdrdCommHelper.CopyAdrdToPc(srcDir, destDir);
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    // Folder names are matched by prefix through CantainsInList, so "OfflineMap"
                    // also keeps out a folder named "OfflineMapOld".
                    List<string> filterFolderNames = new List<string> { "OfflineMap" };
                    // A file in the folder with one of these extensions is not copied, and neither
                    // is any later file or any subfolder with the same base name. Files with that
                    // base name met earlier in GetFiles order have already been copied.
                    List<string> filterFileExts = new List<string> { ".jxt", ".io", ".trm", ".grd", ".sxt", ".zip", ".tif", ".tiff" };
                    // The contents of srcDir go straight into destDir, so the entry's own folder
                    // is not recreated there. A single file is copied into destDir under its own
                    // name.
                    if (Directory.Exists(destDir))
                    {
                        CopyFolderWithChildFileOrFolder(srcDir, destDir, filterFolderNames, filterFileExts);
                        result = 0;
                    }
                }
                AsynProgressUIDisplay.StopProgressUI();
                if (result == 0)
                    NotifyMessageTipService.Tip("导入成功", "导入到我的电脑成功！");
                else NotifyMessageTipService.Tip("导入失败", "导入到我的电脑失败！");
            }
        }

        /// <summary>
        /// Copies one or more files picked on this computer into the selected device folder.
        /// </summary>
        private void ImportFileToPad(object sender)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = "选择要导入的文件";
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = "所有文件(*.*)|*.*";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AsynProgressUIDisplay.ShowWaitCircle();
                bool failed = false;
                // Files are copied in the order the dialog returns them. The loop stops at the
                // first failure, and files copied before it stay on the device.
                foreach (string srcPath in openFileDialog.FileNames)
                {
                    int result = -1;
                    if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                    {
                        result = PcAdrdCommHelper.CopyPcToAdrd(srcPath, _selectedItem.FullPath);
                    }
                    else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                    {
                        // On a removable drive each file keeps its name under the selected folder
                        // and replaces any file already there; an exception leaves result at -1.
                        try
                        {
                            string destPath = Path.Combine(_selectedItem.FullPath, Path.GetFileName(srcPath));
                            File.Copy(srcPath, destPath, true);
                            result = 0;
                        }
                        catch
                        { }
                    }
                    if (result != 0)
                    {
                        failed = true;
                        break;
                    }
                }
                AsynProgressUIDisplay.StopProgressUI();
                if (failed)
                    NotifyMessageTipService.Tip("导入失败", "导入到平板(文件)失败！");
                else
                {
                    NotifyMessageTipService.Tip("导入成功", "导入到平板(文件)成功！");
                    // Clearing Children makes ExpandFolder reread the folder; with a null sender
                    // it acts on _selectedItem and shows the new listing in the list.
                    _selectedItem.Children.Clear();
                    ExpandFolder(null);
                }
            }
        }

        /// <summary>
        /// Copies a folder picked on this computer into the selected device folder as a new
        /// subfolder with the same name.
        /// </summary>
        private void ImportFolderToPad(object sender)
        {
            // Here srcDir holds the selected device folder, which becomes the parent of the copy.
            string srcDir = _selectedItem.FullPath;
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.Description = "请选择一个导入目录.";
            folderDialog.ShowNewFolderButton = false;

            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AsynProgressUIDisplay.ShowWaitCircle();
                int result = -1;
                string destDir;
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    // Example: a selected "Phone/Documents" and a picked "C:\Data\Survey" give
                    // "Phone/Documents/Survey/". The folder is created on the device when
                    // IsExistAdrdFile reports 0.
                    destDir = string.Format("{0}/{1}/", srcDir, Path.GetFileName(folderDialog.SelectedPath));
                    if (PcAdrdCommHelper.IsExistAdrdFile(destDir) == 0)
                    {
                        PcAdrdCommHelper.CreateAdrdFile(destDir);
                    }
                    result = PcAdrdCommHelper.CopyPcToAdrd(folderDialog.SelectedPath, destDir);
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    // For a removable drive the subfolder path is built with Path.Combine. Fewer
                    // extensions are filtered than when copying to the computer: only .jxt, .zip,
                    // .tif and .tiff files, and the names they block, are left out.
                    destDir = Path.Combine(_selectedItem.FullPath, Path.GetFileName(folderDialog.SelectedPath));
                    List<string> filterFolderNames = new List<string> { "OfflineMap" };
                    List<string> filterFileExts = new List<string> { ".jxt", ".zip", ".tif", ".tiff" };
                    // If the picked folder no longer exists, nothing is copied and result stays
                    // -1.
                    if (Directory.Exists(folderDialog.SelectedPath))
                    {
                        if (!Directory.Exists(destDir))
                        {
                            Directory.CreateDirectory(destDir);
                        }
                        CopyFolderWithChildFileOrFolder(folderDialog.SelectedPath, destDir, filterFolderNames, filterFileExts);
                        result = 0;
                    }
                }
                AsynProgressUIDisplay.StopProgressUI();
                if (result == 0)
                {
                    NotifyMessageTipService.Tip("导入成功", "导入到平板(文件夹)成功！");
                    _selectedItem.Children.Clear();
                    ExpandFolder(null);
                }
                else
                    NotifyMessageTipService.Tip("导入失败", "导入到平板(文件夹)失败！");
            }
        }

        /// <summary>
        /// Tree refresh. With nothing selected, every node flagged 1 or 2 in _androidItems is
        /// reread one level deep. Otherwise the selection is reloaded through OnDoubleClick with
        /// refresh, which also shows it in the list.
        /// </summary>
        private void trvUpdate(object sender)
        {
            if (_selectedItem == null)
            {
                for (int i = 0; i < _androidItems.Count; i++)
                {
                    AndroidBrowserItem item = _androidItems[i];
                    if (item.Flag == 1 || item.Flag == 2)
                    {
                        LoadSubAndroidItems(ref item);
                    }
                }
            }
            else
            {
                OnDoubleClick(ref _selectedItem, true);
            }
        }

        /// <summary>
        /// List refresh. With nothing selected it rereads the top-level nodes just as trvUpdate
        /// does. With a selection it rereads the folder the selection sits in, or the selection
        /// itself when it has no parent; the list rows are not rebuilt here.
        /// </summary>
        private void lsvUpdate(object sender)
        {
            if (_selectedItem == null)
            {
                for (int i = 0; i < _androidItems.Count; i++)
                {
                    AndroidBrowserItem item = _androidItems[i];
                    if (item.Flag == 1 || item.Flag == 2)
                    {
                        LoadSubAndroidItems(ref item);
                    }
                }
            }
            else
            {
                if (_selectedItem.Parent != null)
                {
                    // A property cannot be passed by ref, so the parent goes through a local
                    // first.
                    AndroidBrowserItem separatedItem= _selectedItem.Parent;
                    LoadSubAndroidItems(ref separatedItem);
                }
                    
                else
                    LoadSubAndroidItems(ref _selectedItem);
            }
        }        

        /// <summary>
        /// Toggles and stores the folder-group setting. Removing before adding keeps the group
        /// listed once and moves it to the end of the top level; the project scan runs only when
        /// the group is still empty.
        /// </summary>
        private void ShowAllRmpFolders(object sender)
        {
            IsShowRmpFolder = !IsShowRmpFolder;
            if (IsShowRmpFolder)
            {
                if (_androidItems.Contains(_rmpFolderGroup)) _androidItems.Remove(_rmpFolderGroup);
                _androidItems.Add(_rmpFolderGroup);
                if (_rmpFolderGroup.Children.Count < 1) LoadAllRmpsRelated(true, false);
            }
            else
            {
                if (_androidItems.Contains(_rmpFolderGroup)) _androidItems.Remove(_rmpFolderGroup);
            }
        }

        /// <summary>
        /// Works like ShowAllRmpFolders for the RMP group, scanning only for RMP entries when the
        /// group is empty.
        /// </summary>
        private void ShowAllRmps(object sender)
        {
            IsShowRmp = !IsShowRmp;
            if (IsShowRmp)
            {
                if (_androidItems.Contains(_rmpGroup)) _androidItems.Remove(_rmpGroup);
                _androidItems.Add(_rmpGroup);
                if (_rmpGroup.Children.Count < 1) LoadAllRmpsRelated(false, true);
            }
            else
            {
                if (_androidItems.Contains(_rmpGroup)) _androidItems.Remove(_rmpGroup);
            }
        }

        /// <summary>
        /// Rebuilt before each list context menu opens. It mirrors the tree menu, with a go-back
        /// entry in place of collapse and the group toggles, and a refresh that rereads the listed
        /// folder through lsvUpdate.
        /// </summary>
        private void InitLsvContextMenu()
        {
            _lsvContextMenu.Items.Clear();
            _lsvContextMenu.Items.Add(new MenuItem
            {
                Header = "进入下一级",
                Command = new DelegateCommand(this.ExpandFolder, this.IsSelectedItemCollapsed)
            });
            _lsvContextMenu.Items.Add(new MenuItem
            {
                Header = "返回上一级",
                Command = new DelegateCommand(this.BackUpLevel, this.IsConnectedAndroid)
            });
            _lsvContextMenu.Items.Add(new Separator());
            _lsvContextMenu.Items.Add(new MenuItem
            {
                Header = "导入到平板(文件)",
                Command = new DelegateCommand(this.ImportFileToPad, this.IsSelectedItemFolder),
            });
            _lsvContextMenu.Items.Add(new MenuItem
            {
                Header = "导入到平板(文件夹)",
                Command = new DelegateCommand(this.ImportFolderToPad, this.IsSelectedItemFolder),
            });
            _lsvContextMenu.Items.Add(new MenuItem
            {
                Header = "导入到我的电脑",
                Command = new DelegateCommand(this.ImportToComputer, this.IsSelectedItemNotNull),
            });
            _lsvContextMenu.Items.Add(new Separator());
            _lsvContextMenu.Items.Add(new MenuItem
            {
                Header = "删除文件（夹）",
                Command = new DelegateCommand(this.DeleteItem, this.IsSelectedItemNotNull),
            });
            _lsvContextMenu.Items.Add(new Separator());
            _lsvContextMenu.Items.Add(new MenuItem
            {
                Header = "刷新",
                Command = new DelegateCommand(this.lsvUpdate, this.IsConnectedAndroid),
            });
        }

        /// <summary>
        /// Goes up one level in the list. With the selection inside a folder, the list shows the
        /// children of the node above that folder: selecting "a.txt" in "Docs" under root "Phone"
        /// shows Phone's children, and a null grandparent shows the top level. A selection without
        /// a parent is loaded and expanded, and the list shows the top level.
        /// </summary>
        private void BackUpLevel(object sender)
        {
            if (_selectedItem !=null && _selectedItem.Parent != null)
            {
                OnItemExpanded(_selectedItem.Parent.Parent);
            }
            else
            {
                if (_selectedItem.Children.Count == 0) LoadSubAndroidItems(ref _selectedItem);
                _selectedItem.IsExpanded = true;
                OnItemExpanded(_selectedItem.Parent);
                this.trv.Items.Refresh();
            }
        }

        /// <summary>
        /// 加载、刷新和添加安卓子项目
        /// </summary>
        private void LoadAndroidItems()
        {
            // Null from GetAndroidRootPaths leaves the tree and list untouched.
            List<string> rootPaths = PcAdrdCommHelper.GetAndroidRootPaths();
            if (rootPaths == null) return;
            // Clearing also drops the two group nodes; UpdateConnectedStatus queues their
            // re-adding after this call.
            _androidItems.Clear();
            foreach (string rootPath in rootPaths)
            {
                if (string.IsNullOrEmpty(rootPath)) continue;
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    AndroidBrowserItem root = new AndroidBrowserItem { DisplayName = System.IO.Path.GetFileName(rootPath), FullPath = rootPath, ItemType = "root", IsExpanded = false, Flag = 1 };
                    IntPtr info = new IntPtr();
                    // ScanAdrdData fills info with the head of a native chain of FILE_INFO
                    // records, each pointing to the next through pNext until a zero pointer. The
                    // code below walks that chain and builds one child per record.
                    PcAdrdCommHelper.ScanAdrdData(rootPath, ref info);
                    // A root whose scan returns a zero pointer is left out of the tree entirely.
                    if (info != IntPtr.Zero)
                    {
                        // Marshal.PtrToStructure copies each native record into a managed
                        // FILE_INFO before its fields are read.
                        PcAdrdCommHelper.FILE_INFO m = (PcAdrdCommHelper.FILE_INFO)Marshal.PtrToStructure(info, typeof(PcAdrdCommHelper.FILE_INFO));
                        // The fixed character buffers are cut at their first '\0'. A buffer
                        // without one would make IndexOf return -1, which Substring rejects with
                        // an exception.
                        string fileName = new string(m.szFileName);
                        string filePath = new string(m.szFilePath);
                        string fileType = new string(m.szFileType);
                        string lastModifiedTime = new string(m.szLastTime);
                        AndroidBrowserItem child = new AndroidBrowserItem
                        {
                            DisplayName = fileName.Substring(0, fileName.IndexOf('\0')),
                            FullPath = filePath.Substring(0, filePath.IndexOf('\0')),
                            ItemType = fileType.Substring(0, fileType.IndexOf('\0')),
                            ItemSize = m.nFileSize,
                            LastModifiedTime = lastModifiedTime.Substring(0, lastModifiedTime.IndexOf('\0'))
                        };
                        root.AddChild(child);

                        // An entry whose extension is .RMP in any case becomes Flag 3, and the
                        // node it was added to becomes Flag 2. For example, "site.rmp" gives
                        // ".rmp", which upper-cases to ".RMP", so the root's Flag goes from 1 to
                        // 2. Folders with that extension are flagged the same way.
                        string ext = System.IO.Path.GetExtension(child.FullPath);
                        if (ext.ToUpper() == ".RMP")
                        {
                            child.Flag = 3;
                            if (child.Parent != null)
                            {
                                child.Parent.Flag = 2;
                            }
                        }
                        IntPtr infoNext = m.pNext;
                        while (infoNext != IntPtr.Zero)
                        {
                            PcAdrdCommHelper.FILE_INFO mNext = (PcAdrdCommHelper.FILE_INFO)Marshal.PtrToStructure(infoNext, typeof(PcAdrdCommHelper.FILE_INFO));
                            fileName = new string(mNext.szFileName);
                            filePath = new string(mNext.szFilePath);
                            fileType = new string(mNext.szFileType);
                            lastModifiedTime = new string(mNext.szLastTime);
                            AndroidBrowserItem childNext = new AndroidBrowserItem
                            {
                                DisplayName = fileName.Substring(0, fileName.IndexOf('\0')),
                                FullPath = filePath.Substring(0, filePath.IndexOf('\0')),
                                ItemType = fileType.Substring(0, fileType.IndexOf('\0')),
                                ItemSize = mNext.nFileSize,
                                LastModifiedTime = lastModifiedTime.Substring(0, lastModifiedTime.IndexOf('\0'))
                            };
                            root.AddChild(childNext);
                            ext = System.IO.Path.GetExtension(childNext.FullPath);
                            if (ext.ToUpper() == ".RMP")
                            {
                                childNext.Flag = 3;
                                if (childNext.Parent != null)
                                {
                                    childNext.Parent.Flag = 2;
                                }
                            }
                            infoNext = mNext.pNext;
                        }
                        _androidItems.Add(root);
                    }
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    if (Directory.Exists(rootPath))
                    {
                        // For a removable drive the root shows its whole path as its name, and it
                        // is listed only if the path exists.
                        AndroidBrowserItem root = new AndroidBrowserItem { DisplayName = rootPath, FullPath = rootPath, ItemType = "root", IsExpanded = false, Flag = 1 };
                        DirectoryInfo rootDir = new DirectoryInfo(rootPath);
                        IEnumerable<DirectoryInfo> dirs = rootDir.EnumerateDirectories();
                        IEnumerable<FileInfo> files = rootDir.EnumerateFiles();
                        // Folders are added before files, each in enumeration order.
                        foreach (DirectoryInfo dir in dirs)
                        {
                            // Folders get a fixed ItemSize of 32768 (1024 * 32). Folders and files
                            // both take LastModifiedTime from LastAccessTime through
                            // ToLongDateString, so only a date is shown.
                            AndroidBrowserItem child = new AndroidBrowserItem
                            {
                                DisplayName = System.IO.Path.GetFileName(dir.FullName),
                                FullPath = dir.FullName,
                                ItemType = "dir",
                                ItemSize = 1024 * 32,
                                LastModifiedTime = dir.LastAccessTime.ToLongDateString()
                            };
                            root.AddChild(child);
                            string ext = System.IO.Path.GetExtension(child.FullPath);
                            if (ext.ToUpper() == ".RMP")
                            {
                                child.Flag = 3;
                                if (child.Parent != null)
                                {
                                    child.Parent.Flag = 2;
                                }
                            }
                        }
                        foreach (FileInfo file in files)
                        {
                            AndroidBrowserItem child = new AndroidBrowserItem
                            {
                                DisplayName = System.IO.Path.GetFileName(file.FullName),
                                FullPath = file.FullName,
                                ItemType = "file",
                                ItemSize = file.Length,
                                LastModifiedTime = file.LastAccessTime.ToLongDateString()
                            };
                            root.AddChild(child);
                            string ext = System.IO.Path.GetExtension(child.FullPath);
                            if (ext.ToUpper() == ".RMP")
                            {
                                child.Flag = 3;
                                if (child.Parent != null)
                                {
                                    child.Parent.Flag = 2;
                                }
                            }
                        }
                        _androidItems.Add(root);
                    }
                }
            }
            // After the tree is rebound, the list is refilled with the back row and the top-level
            // nodes.
            trv.ItemsSource = _androidItems;
            lsv.Items.Clear();
            OnItemExpanded(null);
        }

        /// <summary>
        /// 加载、刷新和添加安卓子项目
        /// </summary>
        /// <param name="parent">父节点</param>
        private void LoadSubAndroidItems(ref AndroidBrowserItem parent, bool onlyTop = true, string format = "")
        {
            // Only nodes flagged 1 or 2 with a non-empty FullPath are reread. With onlyTop false,
            // each new entry flagged 1 or 2 is loaded recursively before it is added. format keeps
            // only entries whose extension equals it exactly, case included, so ".rmp" does not
            // match "A.RMP"; entries it leaves out still go through the .RMP flag step.
            if (parent != null && (parent.Flag == 1 || parent.Flag == 2))
            {
                string path = parent.FullPath;
                // An empty path returns before the clear, so the current children are kept.
                if (string.IsNullOrEmpty(path)) return;
                // Children are cleared first so a reload replaces the earlier listing instead of
                // adding to it.
                parent.Children.Clear();
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    IntPtr info = new IntPtr();
                    PcAdrdCommHelper.ScanAdrdData(path, ref info);
                    if (info != IntPtr.Zero)
                    {
                        PcAdrdCommHelper.FILE_INFO m = (PcAdrdCommHelper.FILE_INFO)Marshal.PtrToStructure(info, typeof(PcAdrdCommHelper.FILE_INFO));
                        string fileName = new string(m.szFileName);
                        string filePath = new string(m.szFilePath);
                        string fileType = new string(m.szFileType);
                        string lastModifiedTime = new string(m.szLastTime);
                        AndroidBrowserItem child = new AndroidBrowserItem
                        {
                            DisplayName = fileName.Substring(0, fileName.IndexOf('\0')),
                            FullPath = filePath.Substring(0, filePath.IndexOf('\0')),
                            ItemType = fileType.Substring(0, fileType.IndexOf('\0')),
                            ItemSize = m.nFileSize,
                            LastModifiedTime = lastModifiedTime.Substring(0, lastModifiedTime.IndexOf('\0'))
                        };
                        // The recursion test runs before the entry is flagged, so it sees the Flag
                        // the new item starts with.
                        if (!onlyTop && (child.Flag == 1 || child.Flag == 2))
                        {
                            LoadSubAndroidItems(ref child, onlyTop, format);
                        }
                        string ext = System.IO.Path.GetExtension(child.FullPath);
                        if (string.IsNullOrEmpty(format) || ext == format) parent.AddChild(child);

                        if (ext.ToUpper() == ".RMP")
                        {
                            child.Flag = 3;
                            if (child.Parent != null)
                            {
                                child.Parent.Flag = 2;
                            }
                        }
                        IntPtr infoNext = m.pNext;
                        while (infoNext != IntPtr.Zero)
                        {
                            PcAdrdCommHelper.FILE_INFO mNext = (PcAdrdCommHelper.FILE_INFO)Marshal.PtrToStructure(infoNext, typeof(PcAdrdCommHelper.FILE_INFO));
                            fileName = new string(mNext.szFileName);
                            filePath = new string(mNext.szFilePath);
                            fileType = new string(mNext.szFileType);
                            lastModifiedTime = new string(mNext.szLastTime);
                            AndroidBrowserItem childNext = new AndroidBrowserItem
                            {
                                DisplayName = fileName.Substring(0, fileName.IndexOf('\0')),
                                FullPath = filePath.Substring(0, filePath.IndexOf('\0')),
                                ItemType = fileType.Substring(0, fileType.IndexOf('\0')),
                                ItemSize = mNext.nFileSize,
                                LastModifiedTime = lastModifiedTime.Substring(0, lastModifiedTime.IndexOf('\0'))
                            };
                            if (!onlyTop && (childNext.Flag == 1 || childNext.Flag == 2))
                            {
                                LoadSubAndroidItems(ref childNext, onlyTop, format);
                            }
                            ext = System.IO.Path.GetExtension(childNext.FullPath);
                            if (string.IsNullOrEmpty(format) || ext == format) parent.AddChild(childNext);

                            if (ext.ToUpper() == ".RMP")
                            {
                                childNext.Flag = 3;
                                if (childNext.Parent != null)
                                {
                                    childNext.Parent.Flag = 2;
                                }
                            }
                            infoNext = mNext.pNext;
                        }
                    }
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    if (Directory.Exists(path))
                    {
                        DirectoryInfo parentDir = new DirectoryInfo(path);
                        // A folder whose access rules are protected from inheritance ends up with
                        // no children, since Children was already cleared above.
                        if (parentDir.GetAccessControl().AreAccessRulesProtected) return;
                        IEnumerable<DirectoryInfo> dirs = parentDir.EnumerateDirectories();
                        IEnumerable<FileInfo> files = parentDir.EnumerateFiles();
                        foreach (DirectoryInfo dir in dirs)
                        {
                            AndroidBrowserItem child = new AndroidBrowserItem
                            {
                                DisplayName = System.IO.Path.GetFileName(dir.FullName),
                                FullPath = dir.FullName,
                                ItemType = "dir",
                                ItemSize = 1024 * 32,
                                LastModifiedTime = dir.LastAccessTime.ToLongDateString()
                            };
                            if (!onlyTop && (child.Flag == 1 || child.Flag == 2))
                            {
                                LoadSubAndroidItems(ref child, onlyTop, format);
                            }
                            string ext = System.IO.Path.GetExtension(child.FullPath);
                            if (string.IsNullOrEmpty(format) || ext == format) parent.AddChild(child);

                            if (ext.ToUpper() == ".RMP")
                            {
                                child.Flag = 3;
                                if (child.Parent != null)
                                {
                                    child.Parent.Flag = 2;
                                }
                            }
                        }

                        // Files are not recursed into; they are only filtered by format and
                        // flagged.
                        foreach (FileInfo file in files)
                        {
                            AndroidBrowserItem child = new AndroidBrowserItem
                            {
                                DisplayName = System.IO.Path.GetFileName(file.FullName),
                                FullPath = file.FullName,
                                ItemType = "file",
                                ItemSize = file.Length,
                                LastModifiedTime = file.LastAccessTime.ToLongDateString()
                            };
                            string ext = System.IO.Path.GetExtension(child.FullPath);
                            if (string.IsNullOrEmpty(format) || ext == format) parent.AddChild(child);

                            if (ext.ToUpper() == ".RMP")
                            {
                                child.Flag = 3;
                                if (child.Parent != null)
                                {
                                    child.Parent.Flag = 2;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills one or both project groups from every device root. Each folder-group scan first
        /// empties the base-directory list. With refresh the chosen group is cleared before the
        /// count test, so a rescan always runs.
        /// </summary>
        private void LoadAllRmpsRelated(bool addFolder = true, bool addRmp = false, bool refresh = false)
        {
            // Null from GetAndroidRootPaths returns before anything is cleared.
            List<string> rootPaths = PcAdrdCommHelper.GetAndroidRootPaths();
            if (rootPaths == null) return;
            if (addFolder)
            {
                _AndroidRmpBaseDirectorys.Clear();
                if (refresh)
                {
                    _rmpFolderGroup.Children.Clear();
                }
                // A group already holding more than one child is kept and the method returns,
                // which also skips the RMP part of a call that asks for both. A group with one
                // child is scanned again without being emptied first.
                if (_rmpFolderGroup.Children.Count > 1) return;
            }
            if (addRmp)
            {
                if (refresh)
                {
                    _rmpGroup.Children.Clear();
                }
                if (_rmpGroup.Children.Count > 1) return;
            }
            // The wait circle covers the scan of all roots.
            AsynProgressUIDisplay.ShowWaitCircle();
            foreach (string rootPath in rootPaths)
            {
                if (string.IsNullOrEmpty(rootPath)) continue;
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    // Each root gets a fresh scan node, separate from the tree's roots, and the
                    // scanned entries are attached under it.
                    AndroidBrowserItem root = new AndroidBrowserItem { DisplayName = System.IO.Path.GetFileName(rootPath), FullPath = rootPath, ItemType = "root", IsExpanded = false, Flag = 1 };
                    string path = rootPath;
                    if (_specialFolders.Count > 0)
                    {
                        // Example: root "Phone" with special folders "Projects" and "Data" gives
                        // the scan path "Phone/Projects/Data/". With no special folders the root
                        // itself is scanned.
                        string specailPaths = "";
                        foreach (string folder in _specialFolders)
                        {
                            string f = folder;
                            specailPaths = specailPaths + f + "/";
                        }
                        path = string.Format("{0}/{1}", rootPath, specailPaths);
                    }
                    try
                    {
                        IntPtr infoRmpBaseDir = new IntPtr();
                        // The probe scans rootPath, not path, and uses only whether the result is
                        // non-zero; on a non-zero result the special-folder path is recorded as a
                        // base directory.
                        PcAdrdCommHelper.ScanAdrdData(rootPath, ref infoRmpBaseDir);
                        if (infoRmpBaseDir != IntPtr.Zero)
                        {
                            if (!_AndroidRmpBaseDirectorys.Contains(path))
                                _AndroidRmpBaseDirectorys.Add(path);
                        }
                    }
                    catch { }
                    if (addFolder)
                    {
                        // Folder mode adds each folder that holds an .RMP entry to the folder
                        // group; the RMP call below adds the .RMP entries themselves to the RMP
                        // group.
                        LoadSubAndroidItems(ref _rmpFolderGroup, ref root, path);
                    }
                    if (addRmp)
                    {
                        LoadSubAndroidItems(ref _rmpGroup, ref root, path, false, true);
                    }
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    // For a drive root such as "E:\", GetDirectoryName returns null, so that scan
                    // node has no display name.
                    AndroidBrowserItem root = new AndroidBrowserItem { DisplayName = System.IO.Path.GetDirectoryName(rootPath), FullPath = rootPath, ItemType = "root", IsExpanded = false, Flag = 1 };
                    string path = rootPath;
                    if (_specialFolders.Count > 0)
                    {
                        string specailPaths = "";
                        foreach (string folder in _specialFolders)
                        {
                            string f = folder;
                            // Example: "E:\" with "Projects" and "Data" gives "E:\Projects\Data\"
                            // through Path.Combine.
                            specailPaths = specailPaths + f + "\\";
                        }
                        path = System.IO.Path.Combine(rootPath, specailPaths);
                    }
                    try
                    {
                        // On this side the base directory is recorded only when the joined path
                        // exists.
                        if (Directory.Exists(path))
                        {
                            if (!_AndroidRmpBaseDirectorys.Contains(path))
                                _AndroidRmpBaseDirectorys.Add(path);
                        }
                    }
                    catch
                    { }
                    if (addFolder)
                    {
                        LoadSubAndroidItems(ref _rmpFolderGroup, ref root, path);
                    }
                    if (addRmp)
                    {
                        LoadSubAndroidItems(ref _rmpGroup, ref root, path, false, true);
                    }
                }
            }
            AsynProgressUIDisplay.StopProgressUI();
        }

        /// <summary>
        /// Recursive project scan. Each entry under path is attached to parent and flagged 3 when
        /// its extension is .RMP, which makes parent Flag 2; it is then scanned the same way with
        /// its own FullPath, but only if it is flagged 1 or 2. After each entry, once
        /// parent.HasChild(3) is true, folder mode adds parent to group and records the folder
        /// above it, while RMP mode copies parent's Flag 3 children into group. Either way, the
        /// rest of that folder is not read.
        /// </summary>
        private void LoadSubAndroidItems(ref AndroidBrowserItem group, ref AndroidBrowserItem parent, string path, bool addFolder = true, bool addRmp = false)
        {
            if (group != null && parent != null && (parent.Flag == 1 || parent.Flag == 2))
            {
                if (string.IsNullOrEmpty(path)) return;
                if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                {
                    IntPtr rootInfo = new IntPtr();
                    PcAdrdCommHelper.ScanAdrdData(path, ref rootInfo);
                    if (rootInfo != IntPtr.Zero)
                    {
                        PcAdrdCommHelper.FILE_INFO m = (PcAdrdCommHelper.FILE_INFO)Marshal.PtrToStructure(rootInfo, typeof(PcAdrdCommHelper.FILE_INFO));
                        string fileName = new string(m.szFileName);
                        string filePath = new string(m.szFilePath);
                        string fileType = new string(m.szFileType);
                        string lastModifiedTime = new string(m.szLastTime);
                        AndroidBrowserItem parentRoot = new AndroidBrowserItem
                        {
                            DisplayName = fileName.Substring(0, fileName.IndexOf('\0')),
                            FullPath = filePath.Substring(0, filePath.IndexOf('\0')),
                            ItemType = fileType.Substring(0, fileType.IndexOf('\0')),
                            ItemSize = m.nFileSize,
                            LastModifiedTime = lastModifiedTime.Substring(0, lastModifiedTime.IndexOf('\0'))
                        };
                        parent.AddChild(parentRoot);

                        string ext = System.IO.Path.GetExtension(parentRoot.FullPath);
                        if (ext.ToUpper() == ".RMP")
                        {
                            parentRoot.Flag = 3;
                            if (parentRoot.Parent != null)
                            {
                                parentRoot.Parent.Flag = 2;
                            }
                        }
                        // The first record is scanned before its siblings are read, so the scan
                        // goes depth first.
                        LoadSubAndroidItems(ref group, ref parentRoot, parentRoot.FullPath, addFolder, addRmp);
                        if (addFolder)
                        {
                            if (parent.HasChild(3))
                            {
                                group.AddChild(parent);
                                try
                                {
                                    // Example: parent "Phone/Projects/Site1" gives
                                    // "Phone/Projects/". The Replace turns any '\' from
                                    // GetDirectoryName back into '/', matching the MTP paths
                                    // recorded elsewhere.
                                    string dirName = System.IO.Path.GetDirectoryName(parent.FullPath) + "/";
                                    dirName = dirName.Replace('\\', '/');
                                    if (!_AndroidRmpBaseDirectorys.Contains(dirName))
                                        _AndroidRmpBaseDirectorys.Add(dirName);
                                }
                                catch { }
                                // The remaining records of this folder are not read once the
                                // folder has been added.
                                return;
                            }
                        }
                        if (addRmp)
                        {
                            if (parent.HasChild(3))
                            {
                                // Only the Flag 3 children attached so far are copied into the
                                // group.
                                foreach (AndroidBrowserItem child in parent.Children)
                                {
                                    AndroidBrowserItem c = child;
                                    if (c.Flag == 3) group.AddChild(c);
                                }
                                return;
                            }
                        }
                        IntPtr infoNext = m.pNext;
                        while (infoNext != IntPtr.Zero)
                        {
                            PcAdrdCommHelper.FILE_INFO mNext = (PcAdrdCommHelper.FILE_INFO)Marshal.PtrToStructure(infoNext, typeof(PcAdrdCommHelper.FILE_INFO));
                            fileName = new string(mNext.szFileName);
                            filePath = new string(mNext.szFilePath);
                            fileType = new string(mNext.szFileType);
                            lastModifiedTime = new string(mNext.szLastTime);
                            AndroidBrowserItem childNext = new AndroidBrowserItem
                            {
                                DisplayName = fileName.Substring(0, fileName.IndexOf('\0')),
                                FullPath = filePath.Substring(0, filePath.IndexOf('\0')),
                                ItemType = fileType.Substring(0, fileType.IndexOf('\0')),
                                ItemSize = mNext.nFileSize,
                                LastModifiedTime = lastModifiedTime.Substring(0, lastModifiedTime.IndexOf('\0'))
                            };
                            parent.AddChild(childNext);

                            ext = System.IO.Path.GetExtension(childNext.FullPath);
                            if (ext.ToUpper() == ".RMP")
                            {
                                childNext.Flag = 3;
                                if (childNext.Parent != null)
                                {
                                    childNext.Parent.Flag = 2;
                                }
                            }
                            LoadSubAndroidItems(ref group, ref childNext, childNext.FullPath, addFolder, addRmp);
                            if (addFolder)
                            {
                                if (parent.HasChild(3))
                                {
                                    group.AddChild(parent);
                                    try
                                    {
                                        string dirName = System.IO.Path.GetDirectoryName(parent.FullPath) + "/";
                                        dirName = dirName.Replace('\\', '/');
                                        if (!_AndroidRmpBaseDirectorys.Contains(dirName))
                                            _AndroidRmpBaseDirectorys.Add(dirName);
                                    }
                                    catch { }
                                    // break leaves the chain walk, which ends the call the same
                                    // way as the return above.
                                    break;
                                }
                            }
                            if (addRmp)
                            {
                                if (parent.HasChild(3))
                                {
                                    foreach (AndroidBrowserItem child in parent.Children)
                                    {
                                        AndroidBrowserItem c = child;
                                        if (c.Flag == 3) group.AddChild(c);
                                    }
                                    break;
                                }
                            }
                            infoNext = mNext.pNext;
                        }
                    }
                }
                else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                {
                    if (Directory.Exists(path))
                    {
                        DirectoryInfo parentDir = new DirectoryInfo(path);
                        if (parentDir.GetAccessControl().AreAccessRulesProtected) return;
                        IEnumerable<DirectoryInfo> dirs = parentDir.EnumerateDirectories();
                        IEnumerable<FileInfo> files = parentDir.EnumerateFiles();
                        // Subfolders are scanned before any file in the same folder, so a folder's
                        // own .RMP files are checked only after all its subfolders have been
                        // searched.
                        foreach (DirectoryInfo dir in dirs)
                        {
                            AndroidBrowserItem child = new AndroidBrowserItem
                            {
                                DisplayName = System.IO.Path.GetFileName(dir.FullName),
                                FullPath = dir.FullName,
                                ItemType = "dir",
                                ItemSize = 1024 * 32,
                                LastModifiedTime = dir.LastAccessTime.ToLongDateString()
                            };
                            parent.AddChild(child);

                            string ext = System.IO.Path.GetExtension(child.FullPath);
                            if (ext.ToUpper() == ".RMP")
                            {
                                child.Flag = 3;
                                if (child.Parent != null)
                                {
                                    child.Parent.Flag = 2;
                                }
                            }
                            LoadSubAndroidItems(ref group, ref child, child.FullPath, addFolder, addRmp);
                            if (addFolder)
                            {
                                if (parent.HasChild(3))
                                {
                                    group.AddChild(parent);
                                    try
                                    {
                                        // Example: "E:\Projects\Site1" gives the base directory
                                        // "E:\Projects\"; on the removable side the '\' separators
                                        // are kept.
                                        string dirName = System.IO.Path.GetDirectoryName(parent.FullPath) + "\\";
                                        if (!_AndroidRmpBaseDirectorys.Contains(dirName))
                                            _AndroidRmpBaseDirectorys.Add(dirName);
                                    }
                                    catch { }
                                    return;
                                }
                            }
                            if (addRmp)
                            {
                                if (parent.HasChild(3))
                                {
                                    foreach (AndroidBrowserItem item in parent.Children)
                                    {
                                        AndroidBrowserItem c = item;
                                        if (c.Flag == 3) group.AddChild(c);
                                    }
                                    return;
                                }
                            }
                        }

                        // Files are not recursed into; each one is checked against the same stop
                        // rule as the folders.
                        foreach (FileInfo file in files)
                        {
                            AndroidBrowserItem child = new AndroidBrowserItem
                            {
                                DisplayName = System.IO.Path.GetFileName(file.FullName),
                                FullPath = file.FullName,
                                ItemType = "file",
                                ItemSize = file.Length,
                                LastModifiedTime = file.LastAccessTime.ToLongDateString()
                            };
                            parent.AddChild(child);

                            string ext = System.IO.Path.GetExtension(child.FullPath);
                            if (ext.ToUpper() == ".RMP")
                            {
                                child.Flag = 3;
                                if (child.Parent != null)
                                {
                                    child.Parent.Flag = 2;
                                }
                            }
                            if (addFolder)
                            {
                                if (parent.HasChild(3))
                                {
                                    group.AddChild(parent);
                                    try
                                    {
                                        string dirName = System.IO.Path.GetDirectoryName(parent.FullPath) + "\\";
                                        if (!_AndroidRmpBaseDirectorys.Contains(dirName))
                                            _AndroidRmpBaseDirectorys.Add(dirName);
                                    }
                                    catch { }
                                    return;
                                }
                            }
                            if (addRmp)
                            {
                                if (parent.HasChild(3))
                                {
                                    foreach (AndroidBrowserItem item in parent.Children)
                                    {
                                        AndroidBrowserItem c = item;
                                        if (c.Flag == 3) group.AddChild(c);
                                    }
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list for one level: a back row first, then item's children, or the
        /// top-level nodes when item is null. The back row carries item's Parent, so
        /// double-clicking it shows the level above. While "Docs" under root "Phone" is listed, the
        /// back row leads to Phone's children; from a root it leads to the top level.
        /// </summary>
        private void OnItemExpanded(AndroidBrowserItem item)
        {
            if (lsv != null)
            {
                lsv.Items.Clear();
                // Flag 1 lets the back row pass the list's double-click test.
                lsv.Items.Add(new AndroidBrowserItem { DisplayName = _backItemDisplayName, Flag = 1 , Parent = item!=null? item.Parent: null });
                if (item != null)
                {
                    foreach (AndroidBrowserItem child in item.Children)
                    {
                        AndroidBrowserItem c = child;
                        lsv.Items.Add(c);
                    }
                }
                else
                {
                    foreach (AndroidBrowserItem child in _androidItems)
                    {
                        AndroidBrowserItem c = child;
                        lsv.Items.Add(c);
                    }
                }
            }
        }

        /// <summary>
        /// Prefix match with string.StartsWith, which is case-sensitive and culture-sensitive. For
        /// example, "OfflineMapOld" matches "OfflineMap" but "offlinemap" does not, and an empty
        /// filter list returns false.
        /// </summary>
        private static bool CantainsInList(List<string> filterFolderNames, string name)
        {
            foreach (string folderName in filterFolderNames)
            {
                if (name.StartsWith(folderName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts the items that the copy will process: one for the path itself, one for each file
        /// not filtered out, and the same again for each subfolder it descends into. Example: a
        /// folder listing a.txt, b.jxt and b.txt in that order adds 2, the folder and a.txt, since
        /// b.jxt is filtered out and then blocks b.txt.
        /// </summary>
        private void AllFileFolderCount(string copiedFullPath, List<string> filterFolderNames, List<string> filterFileExts, ref int count)
        {
            // The path is counted even when it is a file or does not exist.
            count++;
            string dir = Path.GetDirectoryName(copiedFullPath);
            string curFileName = Path.GetFileNameWithoutExtension(copiedFullPath);
            if (Directory.Exists(copiedFullPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(copiedFullPath);
                DirectoryInfo[] directoryInfos = dirInfo.GetDirectories();
                FileInfo[] fileInfos = dirInfo.GetFiles();

                List<string> repate = new List<string>();
                foreach (FileInfo fileInfo in fileInfos)
                {
                    curFileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                    string ext = Path.GetExtension(fileInfo.FullName);
                    if (filterFileExts.Contains(ext))
                    {
                        if (!repate.Contains(curFileName))
                        {
                            repate.Add(curFileName);
                        }
                    }
                    if (!repate.Contains(curFileName)) count++;
                }

                foreach (DirectoryInfo directoryInfo in directoryInfos)
                {
                    if (!CantainsInList(filterFolderNames, curFileName) && !repate.Contains(curFileName))
                    {
                        AllFileFolderCount(directoryInfo.FullName, filterFolderNames, filterFileExts, ref count);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a folder tree on the local file system, applying the same name and extension
        /// filters as AllFileFolderCount; a single file is copied into targetPath unfiltered. The
        /// first call stores the progress title and adds the item count to _processSumStep.
        /// Existing target files are overwritten.
        /// </summary>
        private void CopyFolderWithChildFileOrFolder(string copiedFullPath, string targetPath, List<string> filterFolderNames, List<string> filterFileExts, bool firstCopy = true)
        {
            // Only the outer call counts and sets the title; recursive calls pass firstCopy as
            // false.
            if (firstCopy)
            {
                _processTitle = "复制数据:" + copiedFullPath;
                AllFileFolderCount(copiedFullPath, filterFolderNames, filterFileExts, ref _processSumStep);
            }
            string dir = Path.GetDirectoryName(copiedFullPath);
            string curFileName = Path.GetFileNameWithoutExtension(copiedFullPath);
            // The target folder is created even when the source turns out to be neither a file nor
            // a folder.
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            if (Directory.Exists(copiedFullPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(copiedFullPath);
                DirectoryInfo[] directoryInfos = dirInfo.GetDirectories();
                FileInfo[] fileInfos = dirInfo.GetFiles();
                List<string> repate = new List<string>();
                foreach (FileInfo fileInfo in fileInfos)
                {
                    curFileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                    string ext = Path.GetExtension(fileInfo.FullName);
                    if (filterFileExts.Contains(ext))
                    {
                        if (!repate.Contains(curFileName))
                        {
                            repate.Add(curFileName);
                        }
                    }
                    if (!repate.Contains(curFileName))
                    {
                        File.Copy(fileInfo.FullName, Path.Combine(targetPath, fileInfo.Name), true);
                    }
                }

                foreach (DirectoryInfo directoryInfo in directoryInfos)
                {
                    curFileName = Path.GetFileNameWithoutExtension(directoryInfo.FullName);
                    // Example: a file "Site1.jxt" puts "Site1" in repate, so a subfolder named
                    // "Site1" or "Site1.bak" is not copied, because GetFileNameWithoutExtension
                    // strips ".bak" from the folder name first.
                    if (!CantainsInList(filterFolderNames, curFileName) && !repate.Contains(curFileName))
                    {
                        // Each subfolder is copied into a folder of the same name under
                        // targetPath.
                        CopyFolderWithChildFileOrFolder(directoryInfo.FullName, Path.Combine(targetPath, directoryInfo.Name), filterFolderNames, filterFileExts, false);
                    }
                }
            }
            else if (File.Exists(copiedFullPath))
            {
                // A single file lands inside targetPath under its own name.
                File.Copy(copiedFullPath, Path.Combine(targetPath, Path.GetFileName(copiedFullPath)), true);
            }
        }        

        /// <summary>
        /// Runs in the tunnelling phase, before the tree handles the click. The element under the
        /// pointer is walked up to its TreeViewItem; a click outside any item returns and keeps the
        /// current selection. A right click rebuilds and opens the tree menu for the clicked node.
        /// </summary>
        private void trv_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TreeView ctl = sender as TreeView;
            if (ctl == null) return;
            UIElement element = ctl.InputHitTest(e.GetPosition(ctl)) as UIElement;
            if (element == null) return;
            TreeViewItem item = (TreeViewItem)Utils.FindVisualParent<TreeViewItem>(element);
            if (item == null) return;
            if (item.Header is AndroidBrowserItem)
            {
                _selectedItem = item.Header as AndroidBrowserItem;
                if (!_selectedItem.IsSelected) _selectedItem.IsSelected = true;
                lsv.ScrollIntoView(_selectedItem);
                if (e.ChangedButton == System.Windows.Input.MouseButton.Right)
                {
                    InitTrvContextMenu();
                    _trvContextMenu.PlacementTarget = (UIElement)ctl;
                    _trvContextMenu.IsOpen = true;
                }
            }
            else
            {
                _selectedItem = null;
            }
            // A node whose path no longer exists is removed from its parent, and the selection
            // becomes null.
            CheckSelectedItemExist(ref _selectedItem);
        }

        private void trv_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Children are loaded only on demand, so a folder that was shown before keeps its
            // earlier listing until it is refreshed.
            if (CheckSelectedItemExist(ref _selectedItem)) OnDoubleClick(ref _selectedItem);
        }

        private void lsv_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (CheckSelectedItemExist(ref _selectedItem))
            {
                // Only rows flagged 1 or 2, the back row included, react; a row flagged 3 does
                // nothing.
                if (_selectedItem != null && (_selectedItem.Flag == 1 || _selectedItem.Flag == 2))
                {
                    // The back row is recognised by its label and returns to the level held in its
                    // Parent.
                    if (_selectedItem.DisplayName == _backItemDisplayName)
                    {
                        OnItemExpanded(_selectedItem.Parent);
                    }
                    else
                    {
                        OnDoubleClick(ref _selectedItem);
                        // Refresh redraws the tree because the node just loaded may also be shown
                        // there.
                        this.trv.Items.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Works like the tree handler for list rows, reading ListViewItem.Content and without
        /// scrolling.
        /// </summary>
        private void lsv_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ListView ctl = sender as ListView;
            if (ctl == null) return;
            UIElement element = ctl.InputHitTest(e.GetPosition(ctl)) as UIElement;
            if (element == null) return;
            ListViewItem item = (ListViewItem)Utils.FindVisualParent<ListViewItem>(element);
            if (item == null) return;
            if (item.Content is AndroidBrowserItem)
            {
                _selectedItem = item.Content as AndroidBrowserItem;
                if (!_selectedItem.IsSelected) _selectedItem.IsSelected = true;
                if (e.ChangedButton == System.Windows.Input.MouseButton.Right)
                {
                    InitLsvContextMenu();
                    _lsvContextMenu.PlacementTarget = (UIElement)ctl;
                    _lsvContextMenu.IsOpen = true;
                }
            }
            else
            {
                _selectedItem = null;
            }
            CheckSelectedItemExist(ref _selectedItem);
        }

        /// <summary>
        /// Loads item's contents when needed and shows them in the list. Group nodes are filled by
        /// the project scan, and other nodes by LoadSubAndroidItems, when they are empty or refresh
        /// is set. Nodes flagged neither 1 nor 2 are ignored.
        /// </summary>
        private void OnDoubleClick(ref AndroidBrowserItem item, bool refresh = false)
        {
            if (item != null && (item.Flag == 1 || item.Flag == 2))
            {
                if (item.ItemType == _itemGroupRmpType)
                {
                    // DeleteItem reaches this branch with refresh set, so LoadAllRmpsRelated
                    // empties the RMP group before rescanning it.
                    if (item.Children.Count < 1 || refresh) LoadAllRmpsRelated(false, true, refresh);
                }
                else if (item.ItemType == _itemGroupType)
                {
                    // The folder-group scan also empties _AndroidRmpBaseDirectorys and refills it
                    // as folders are found.
                    if (item.Children.Count < 1 || refresh) LoadAllRmpsRelated(true,false,refresh);
                }
                else
                {
                    AndroidBrowserItem Root = item.Root;
                    if (Root!=null && (Root.ItemType == _itemGroupRmpType || Root.ItemType== _itemGroupType))
                    {
                        if (item.Children.Count < 1 || refresh) LoadSubAndroidItems(ref item);
                    }
                    else
                    {
                        if (item.Children.Count == 0 || refresh) LoadSubAndroidItems(ref item);
                    }
                    
                }
                // The list ends on item even when nothing had to be loaded.
                OnItemExpanded(item);
            }
        }

        /// <summary>
        /// Checks that the item still exists and detaches it from its parent when it does not. The
        /// ref is set to null so the caller's selection is cleared. When the link is down or the
        /// device is a removable drive, the local file system is asked; otherwise the device is
        /// asked. Items without a parent are never removed and report true, and so does the back
        /// row, which has no FullPath to check.
        /// </summary>
        private bool CheckSelectedItemExist(ref AndroidBrowserItem item)
        {
            if (item == null) return false;
            if (item.FullPath == null) return true;
            if (!PcAdrdCommHelper.IsConnectedAndroid || PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
            {
                if (!Directory.Exists(item.FullPath) && !File.Exists(item.FullPath))
                {
                    if (item.Parent != null)
                    {
                        item.Parent.Children.Remove(item);
                        item = null;
                        return false;
                    }
                }
            }
            else if (PcAdrdCommHelper.IsConnectedAndroid)
            {
                // IsExistAdrdFile returning 0 is taken to mean the path is gone from the device.
                if (PcAdrdCommHelper.IsExistAdrdFile(item.FullPath) == 0)
                {
                    if (item.Parent != null)
                    {
                        item.Parent.Children.Remove(item);
                        item = null;
                        return false;
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// 是否自动启动
        /// </summary>
        public bool IsAutoRun
        {
            // Reads the XML file on every call. A missing file, a missing key, or a value other
            // than "true" or "false" in any case gives true; for example, "False" upper-cases to
            // "FALSE" and gives false, while "no" gives true.
            get
            {
                ArrayList array = ConfigService.ReadXmlInfo(_configXmlPath);
                if (array != null)
                {
                    foreach (EngineBase.keyValuePair kp in array)
                    {
                        if (kp.key == "IsAutoRunLinkAndroid")
                        {
                            switch (kp.value.ToUpper())
                            {
                                case "TRUE": return true;
                                case "FALSE": return false;
                            }
                            break;
                        }
                    }
                    array = null;
                }
                return true;
            }
            set
            {
                // The box is updated before the value is saved, so it matches what is stored.
                chbAutoRun.IsChecked = value;
                ConfigService.SaveToXmlFile(_configXmlPath, new EngineBase.keyValuePair { key = "IsAutoRunLinkAndroid", value = value.ToString() }, "ConfigureInfo");
            }
        }

        /// <summary>
        /// 是否显示工程文件夹
        /// </summary>
        public bool IsShowRmpFolder
        {
            // Same rules as IsAutoRun under the key IsShowRmpFolder: true unless the file holds
            // "false" in some case.
            get
            {
                ArrayList array = ConfigService.ReadXmlInfo(_configXmlPath);
                if (array != null)
                {
                    foreach (EngineBase.keyValuePair kp in array)
                    {
                        if (kp.key == "IsShowRmpFolder")
                        {
                            switch (kp.value.ToUpper())
                            {
                                case "TRUE": return true;
                                case "FALSE": return false;
                            }
                            break;
                        }
                    }
                    array = null;
                }
                return true;
            }
            set
            {
                // The value is only stored; ShowAllRmpFolders and UpdateConnectedStatus act on it
                // the next time they run.
                ConfigService.SaveToXmlFile(_configXmlPath, new EngineBase.keyValuePair { key = "IsShowRmpFolder", value = value.ToString() }, "ConfigureInfo");
            }
        }

        /// <summary>
        /// 是否显示工程文件
        /// </summary>
        public bool IsShowRmp
        {
            // Same rules as IsAutoRun under the key IsShowRmp.
            get
            {
                ArrayList array = ConfigService.ReadXmlInfo(_configXmlPath);
                if (array != null)
                {
                    foreach (EngineBase.keyValuePair kp in array)
                    {
                        if (kp.key == "IsShowRmp")
                        {
                            switch (kp.value.ToUpper())
                            {
                                case "TRUE": return true;
                                case "FALSE": return false;
                            }
                            break;
                        }
                    }
                    array = null;
                }
                return true;
            }
            set
            {
                // The value is only stored; ShowAllRmps and UpdateConnectedStatus act on it.
                ConfigService.SaveToXmlFile(_configXmlPath, new EngineBase.keyValuePair { key = "IsShowRmp", value = value.ToString() }, "ConfigureInfo");
            }
        }

        /// <summary>
        /// Reads and replaces the static list, so the value applies to every instance; the entries
        /// are used in list order when scan paths are built.
        /// </summary>
        public List<string> SpecialFolders
        {
            get
            {
                return _specialFolders;
            }
            set
            {
                _specialFolders = value;
            }
        }

        /// <summary>
        /// Starting folder for the copy-to-computer dialog; the selected entry's name is appended
        /// to it.
        /// </summary>
        public string RecycledRmpPath { get; set; }

        /// <summary>
        /// 清空所有已加载的根目录
        /// </summary>
        public void ClearLoadedItems()
        {
            // Empties both group nodes and the top-level items but keeps _AndroidRmpBaseDirectorys
            // and the list rows. With the groups empty, the next connected update or
            // GetAndroidRmpDirectorys call rescans them.
            _rmpFolderGroup.Children.Clear();
            _rmpGroup.Children.Clear();
            _androidItems.Clear();
        }        

        #region IAndroidConnected成员

        /// <summary>
        /// 更新平板连接状态
        /// </summary>
        /// <param name="status"></param>
        /// <param name="refresh"></param>
        public void UpdateConnectedStatus(AndroidConnectedStatus status, bool refresh = false)
        {
            // The work is split in two. The synchronous part sets the status text and title and
            // rebuilds the roots, or on disconnect clears the groups, base directories and items.
            // The delegate queued through SafeThreadAsyncCall then adds or removes the group
            // nodes. Because LoadAndroidItems clears _androidItems, the groups are re-added by
            // that later step. Any exception in the synchronous part is swallowed.
            try
            {
                Action onlyLinkAndroid = delegate()
                {
                    if (status == AndroidConnectedStatus.Connected)
                    {
                        if (IsShowRmpFolder)
                        {
                            if (!_androidItems.Contains(_rmpFolderGroup)) _androidItems.Add(_rmpFolderGroup);
                            // With refresh the group is emptied, so the count test below always
                            // starts a rescan.
                            if (refresh)
                            {
                                _rmpFolderGroup.Children.Clear();
                            }
                            if (_rmpFolderGroup.Children.Count < 1) LoadAllRmpsRelated(true, false, refresh);
                        }
                        else
                        {
                            if (_androidItems.Contains(_rmpFolderGroup)) _androidItems.Remove(_rmpFolderGroup);
                        }
                        if (IsShowRmp)
                        {
                            if (!_androidItems.Contains(_rmpGroup)) _androidItems.Add(_rmpGroup);
                            if (refresh)
                            {
                                _rmpGroup.Children.Clear();
                            }
                            if (_rmpGroup.Children.Count < 1) LoadAllRmpsRelated(false, true, refresh);
                        }
                        else
                        {
                            if (_androidItems.Contains(_rmpGroup)) _androidItems.Remove(_rmpGroup);
                        }
                    }
                    else if (status == AndroidConnectedStatus.DisConnected)
                    {
                        if (_androidItems.Contains(_rmpFolderGroup)) _androidItems.Remove(_rmpFolderGroup);
                        if (_androidItems.Contains(_rmpGroup)) _androidItems.Remove(_rmpGroup);
                        // The list is emptied only inside the queued step.
                        lsv.Items.Clear();
                    }
                };
                if (status == AndroidConnectedStatus.Connected)
                {
                    txbStatus.Text = "已连接";
                    if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                    {
                        this.Title = string.IsNullOrEmpty(PcAdrdCommHelper.AndroidNO) ? "安卓文件管理-[已连接平板]" : string.Format("安卓文件管理-[已连接平板({0})]", PcAdrdCommHelper.AndroidNO);
                        // A device number that PadSurpportHelper does not know yet is added to its
                        // list and saved at once.
                        if (!PadSurpportHelper.Helper.IsSurpportPad(PcAdrdCommHelper.AndroidNO))
                        {
                            PadSurpportHelper.Helper.AddPad(new PadSurpportHelper.PadInfo { Name = PcAdrdCommHelper.AndroidNO });
                            PadSurpportHelper.Helper.Save();
                        }
                    }
                    else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                    {
                        this.Title = string.IsNullOrEmpty(PcAdrdCommHelper.AndroidNO) ? "安卓文件管理-[已连接]" : string.Format("安卓文件管理-[已连接({0})]", PcAdrdCommHelper.AndroidNO);
                    }
                    LoadAndroidItems();
                }
                else if (status == AndroidConnectedStatus.DisConnected)
                {
                    txbStatus.Text = "未连接";
                    this.Title = "安卓文件管理-[未连接平板]";
                    // Clearing here means the next connect rescans both groups from empty.
                    _rmpFolderGroup.Children.Clear();
                    _rmpGroup.Children.Clear();
                    _AndroidRmpBaseDirectorys.Clear();
                    _androidItems.Clear();
                }
                // _status is stored before the queued step runs.
                _status = status;
                WorkbenchSingleton.SafeThreadAsyncCall(onlyLinkAndroid);
            }
            catch { }
        }

        /// <summary>
        /// 获取RMP文件所在目录地址
        /// </summary>
        /// <returns></returns>
        public List<string> GetAndroidRmpBaseDirectorys()
        {
            // Scans only when both the base-directory list and the folder group are empty. The
            // live list is returned, and the next folder-group scan empties it.
            if (_AndroidRmpBaseDirectorys.Count < 1)
            {
                if (_rmpFolderGroup.Children.Count < 1)
                {
                    LoadAllRmpsRelated();
                }
            }
            return _AndroidRmpBaseDirectorys;
        }
        /// <summary>
        /// Base directories found by the folder-group scan: the special-folder path under each root
        /// and the folders that hold project folders, with '/' on MTP and '\' on removable drives.
        /// The list is cleared at the start of each folder scan and on disconnect.
        /// </summary>
        private List<string> _AndroidRmpBaseDirectorys = new List<string>();
        /// <summary>
        /// 获取RMP文件目录地址
        /// </summary>
        /// <returns></returns>
        public List<string> GetAndroidRmpDirectorys()
        {
            // A new list is built on each call. For example, two folder-group children with the
            // same FullPath yield one entry, and children with an empty FullPath are skipped.
            List<string> rmpDirectorys = new List<string>();
            if (_rmpFolderGroup.Children.Count < 1)
            {
                // With no arguments, LoadAllRmpsRelated scans for the folder group only.
                LoadAllRmpsRelated();
            }
            foreach (AndroidBrowserItem child in _rmpFolderGroup.Children)
            {
                AndroidBrowserItem android = child;
                if (string.IsNullOrEmpty(android.FullPath)) continue;
                string fullPath = android.FullPath;
                if (!rmpDirectorys.Contains(fullPath)) rmpDirectorys.Add(fullPath);
            }
            return rmpDirectorys;
        }
        #endregion
    }
}
