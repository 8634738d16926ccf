/*
 * Shows a dialog for editing saved toolbars: the list of history toolbars comes from
 * LoadHistoryToolBarService.Toolbars, and choosing one fills the name box, the dock combo and
 * TargetList with that bar's tools. OK takes the selected bar off the dock container, applies the
 * new header and dock, and adds it back. Right-click menus delete either a whole history entry or
 * single tools from the selected bar. Tool removal changes bar.Bar.Items and then rebuilds
 * TargetList from it, so the shown list always follows the bar's current items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ICSharpCode.Core;
using EngineBase;
using FileMenuAddin.ViewModel;
using ICSharpCode.Core.Fluent;
using EngineBase.GUI;
using EngineBase.Controls;
using EngineBase.Services;
using System.Windows.Media.Effects;
using EngineBase.Util.LoadHistoryToolBar;

namespace FileMenuAddin.View
{
    /// <summary>
    /// HistoryToolsManageWpf.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryToolsManageWpf : Window
    {
        /// <summary>
        /// Display models of the tools on the history bar currently selected, bound to
        /// LsvToolSource in LoadHistory and rebuilt in place on each selection or deletion.
        /// </summary>
        private ToolList TargetList = new ToolList();

        public HistoryToolsManageWpf()
        {
            InitializeComponent();
            LoadHistory();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The check runs before the selection is read, so OK with an empty name does nothing
            // even when no bar is selected.
            if (string.IsNullOrEmpty(this.txbName.Text))
            {
                WpfMessageService.SafeThreadShowWarning("请先设置选中工具栏工具名!!!", "警告");
                return;
            }

            var selectedbar = this.lsvHistoryBars.SelectedItem as EngineBase.Util.LoadHistoryToolBar.ToolbarExClass;
            if (selectedbar != null)
            {
                // The bar is removed and then re-added so the container places it again under the
                // possibly changed Dock value; changing Dock alone would leave it in its old slot.
                var addbar = (WorkbenchSingleton.Workbench as IMainWindow).DockToolContainer as IAddToolBar;
                addbar.Remove(selectedbar.Bar as ICSharpCode.Core.Fluent.ToolBarEx);
                if (!string.IsNullOrEmpty(this.txbName.Text))
                    selectedbar.Bar.Header = this.txbName.Text;
                if ((this.cmbDock.SelectedItem != null) && (this.cmbDock.SelectedItem is ContainerDockClass))
                    selectedbar.Bar.Dock =(this.cmbDock.SelectedItem as ContainerDockClass).Dock;

                // The dock passed here is read after the update above, so it is the combo choice
                // when one is set and otherwise the bar's previous dock.
                addbar.Add(selectedbar.Bar.Dock, selectedbar.Bar as ICSharpCode.Core.Fluent.ToolBarEx, false);
            }

            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }


        private void LoadHistory()
        {
            lsvHistoryBars.ItemsSource = LoadHistoryToolBarService.Toolbars;
            // Binds to the same TargetList instance that later handlers clear and refill, so the
            // binding never has to be replaced.
            LsvToolSource.ItemsSource = TargetList;

            List<ContainerDockClass> lstContainerDock = new List<ContainerDockClass>();
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Top));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Bottom));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Left));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Right));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Both));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Vertical));
            cmbDock.ItemsSource = lstContainerDock;
            // Index 4 is the fifth entry added above, ContainerDock.Both, used as the default
            // until a bar is selected.
            cmbDock.SelectedIndex = 4;

            // Setting SelectedIndex fires lsvHistoryBars_SelectionChanged, which fills the name,
            // dock and tool list for the first bar; with no history bars those stay at their
            // defaults.
            if (lsvHistoryBars.Items.Count > 0)
                lsvHistoryBars.SelectedIndex = 0;
        }

        /// <summary>
        /// 根据选中的工具栏，显示工具栏名和相关工具
        /// </summary>
        private void lsvHistoryBars_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A deselection only (AddedItems empty) leaves the shown name, dock and tools as they
            // were.
            if (e.AddedItems.Count > 0)
            {
                var bar = lsvHistoryBars.SelectedItem as ToolbarExClass;
                if (bar != null)
                {
                    txbName.Text = bar.Bar.Header.ToString();

                    int index = 0;
                    foreach ( ContainerDockClass childclass in cmbDock.ItemsSource)
                    {
                        // Entries are matched by display text because ContainerDockClass does not
                        // override Equals, so a new instance never equals a list entry. For a bar
                        // docked Left both sides read "视图左侧" and index 2 is chosen; a dock with no
                        // list entry leaves the combo unchanged.
                        if (childclass.ToString() == new ContainerDockClass(bar.Bar.Dock).ToString())
                        {
                            cmbDock.SelectedIndex = index;
                            break;
                        }
                        index++;
                    }


                    TargetList.Clear();
                    foreach (var item in bar.Bar.Items)
                    {
                        if (item is ITool)
                        {
                            var tool = item as ITool;
                            ToolItemModel StrToolItem = new ToolItemModel();
                            // A separator gets a fixed name and icon here; if it also has a Codon,
                            // the block below overwrites the name and icon.
                            if (tool is ConditionalSeparator)
                            {
                                StrToolItem.Name = "分隔符";
                                StrToolItem.Icon = FluentResourceService.GetBitmapSource("Icon_Separator");
                                StrToolItem.Tag = tool;
                            }
                            // The name comes from "label", then "tooltip", then the Codon Id.
                            // ItemName is always the Id, and ExecuteCommandDeleteToolSource uses
                            // it to find the control to remove.
                            if (tool.Codon != null)
                            {
                                if (tool.Codon.Properties.Contains("label"))
                                {
                                    StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(tool.Codon.Properties["label"]));
                                }
                                else if (tool.Codon.Properties.Contains("tooltip"))
                                {
                                    StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(tool.Codon.Properties["tooltip"]));
                                }
                                else
                                    StrToolItem.Name = tool.Codon.Id;
                                StrToolItem.ItemName = tool.Codon.Id;


                                if (tool.Codon.Properties.Contains("icon"))
                                {
                                    StrToolItem.Icon = FluentResourceService.GetBitmapSource(tool.Codon.Properties["icon"]);
                                }
                                else if (tool.Codon.Properties.Contains("largeicon"))
                                {
                                    StrToolItem.Icon = FluentResourceService.GetBitmapSource(tool.Codon.Properties["largeicon"]);
                                }
                            }
                            StrToolItem.Tag = tool;

                            TargetList.Add(StrToolItem);
                        }
                    }
                    // TargetList is changed in place, so Refresh makes the list view read it
                    // again.
                    LsvToolSource.Items.Refresh();
                }
            }
        }

        private void ExecuteCommandDelete(object sender)
        {
            // The stored record for the bar is removed first, and then its wrapper is taken out of
            // the bound Toolbars collection. Both steps read SelectedItem, so it must still be set
            // between them.
            LoadHistoryToolBarService.RemoveToolbarInfo((lsvHistoryBars.SelectedItem as ToolbarExClass).Bar as ICSharpCode.Core.Fluent.ToolBarEx);
            LoadHistoryToolBarService.Toolbars.Remove(lsvHistoryBars.SelectedItem as ToolbarExClass);
            lsvHistoryBars.Items.Refresh();
        }

        private bool CanExecuteCommandDelete(object sender)
        {
            // Enables "删除" only while a history bar is selected.
            return lsvHistoryBars.SelectedItem != null;
        }

        /// <summary>
        /// 右键菜单，支持单项删除
        /// </summary>
        private void lsvHistoryBars_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                // A new menu is built on every right-click, so its command always acts on the
                // current selection.
                lsvHistoryBars.ContextMenu = new ContextMenu();
                lsvHistoryBars.ContextMenu.Items.Add(new MenuItem() { Header = "删除", Command = new DelegateCommand(ExecuteCommandDelete, CanExecuteCommandDelete) });
                lsvHistoryBars.ContextMenu.IsOpen = true;
            }
        }

        private void ExecuteCommandDeleteToolSource(object sender)
        {
            var tolebarclass = lsvHistoryBars.SelectedItem as ToolbarExClass;
            if (tolebarclass == null)
                return;
            // Collects one entry per bar item, either the control Name or null, so that an index
            // in this list is also the index of that item in Bar.Items.
            var deleteToolItemBarList = new List<string>();
            foreach (var items in LsvToolSource.SelectedItems)
            {
                ToolItemModel deleteItem = items as ToolItemModel;
                // The list is rebuilt for each selected tool because the previous RemoveAt shifted
                // the later items. Example: for names [A, null, B], deleting B finds index 2 and
                // calls RemoveAt(2); deleting A next then sees [null, B].
                deleteToolItemBarList = new List<string>();
                foreach (var item in tolebarclass.Bar.Items)
                {
                    var value = item;
                    if (value is Control)
                        deleteToolItemBarList.Add((value as Control).Name);
                    else
                        deleteToolItemBarList.Add(null);
                }
                // Models with no ItemName, such as separators without a Codon, never match and are
                // left on the bar. Only the first control with a matching Name is removed.
                if (deleteItem.ItemName != null && deleteToolItemBarList.Contains(deleteItem.ItemName))
                {   
                    tolebarclass.Bar.Items.RemoveAt(deleteToolItemBarList.IndexOf(deleteItem.ItemName));
                }
            }
            // The shown list is rebuilt from the bar's remaining items with the same naming rules
            // as lsvHistoryBars_SelectionChanged, so it matches what is left on the bar.
            TargetList.Clear();
            foreach (var item in tolebarclass.Bar.Items)
            {
                var value = item;
                if (value is ITool)
                {
                    var tool = value as ITool;
                    ToolItemModel StrToolItem = new ToolItemModel();
                    if (tool is ConditionalSeparator)
                    {
                        StrToolItem.Name = "分隔符";
                        StrToolItem.Icon = FluentResourceService.GetBitmapSource("Icon_Separator");
                        StrToolItem.Tag = tool;
                    }
                    if (tool.Codon != null)
                    {
                        if (tool.Codon.Properties.Contains("label"))
                        {
                            StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(tool.Codon.Properties["label"]));
                        }
                        else if (tool.Codon.Properties.Contains("tooltip"))
                        {
                            StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(tool.Codon.Properties["tooltip"]));
                        }
                        else
                            StrToolItem.Name = tool.Codon.Id;
                        StrToolItem.ItemName = tool.Codon.Id;


                        if (tool.Codon.Properties.Contains("icon"))
                        {
                            StrToolItem.Icon = FluentResourceService.GetBitmapSource(tool.Codon.Properties["icon"]);
                        }
                        else if (tool.Codon.Properties.Contains("largeicon"))
                        {
                            StrToolItem.Icon = FluentResourceService.GetBitmapSource(tool.Codon.Properties["largeicon"]);
                        }
                    }
                    StrToolItem.Tag = tool;

                    TargetList.Add(StrToolItem);
                }
            }
            LsvToolSource.Items.Refresh();
            LsvToolSource.Items.Refresh();

        }

        private bool CanExecuteCommandDeleteToolSource(object sender)
        {
            // Enables "删除" only while at least one tool in the list is selected.
            return LsvToolSource.SelectedItem != null;
        }

        /// <summary>
        /// 右键菜单，支持单项删除
        /// </summary>
        private void LsvToolSource_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                LsvToolSource.ContextMenu = new ContextMenu();
                LsvToolSource.ContextMenu.Items.Add(new MenuItem() { Header = "删除", Command = new DelegateCommand(ExecuteCommandDeleteToolSource, CanExecuteCommandDeleteToolSource) });
                LsvToolSource.ContextMenu.IsOpen = true;
            }
        }

        private void txbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty((sender as TextBox).Text))
            {
                // Only the first character is tested. int.TryParse accepts a lone digit such as
                // "3" and rejects letters, so only a leading digit triggers the warning. The text
                // is not changed: the box is refocused and its text selected for the user to
                // retype.
                string number = (sender as TextBox).Text.Substring(0, 1);
                int result = 0;
                if (int.TryParse(number, out result))
                {
                    WpfMessageService.SafeThreadShowWarning("新工具栏工具名不能以数字或特殊符号开头!!!", "警告");
                    (sender as TextBox).Focus();
                    (sender as TextBox).SelectAll();
                }
            }
        }
    }
}
