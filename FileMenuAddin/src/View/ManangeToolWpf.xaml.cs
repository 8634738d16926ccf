/*
 * Shows a dialog for building a new toolbar: the left list offers a separator plus every clonable
 * tool from ManageToolsService.Tools, and the right list (TargetList) holds clones chosen with
 * Add. Remove and Clear edit TargetList. OK checks that at least one tool and a name are present,
 * and CreateToolBar then clones each chosen tool again into a new ToolBarEx. That bar is added to
 * the workbench dock container at the dock picked in the combo. ContainerDockClass pairs each
 * ContainerDock value with the Chinese label shown in the combo and maps labels back to values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using ICSharpCode.Core;
using EngineBase;
using FileMenuAddin.ViewModel;
using ICSharpCode.Core.Fluent;
using EngineBase.GUI;
using EngineBase.Controls;

namespace FileMenuAddin.View
{
    /// <summary>
    /// ManangeToolWpf.xaml 的交互逻辑
    /// </summary>
    public partial class ManangeToolWpf : Window
    {
        /// <summary>
        /// Replaced in the constructor by the list LoadTools returns.
        /// </summary>
        private ToolList SourceList = new ToolList();
        /// <summary>
        /// The tools chosen for the new bar, bound to lsvNewToolBar; it holds cloned tools, never
        /// the source instances.
        /// </summary>
        private ToolList TargetList = new ToolList();

        public ManangeToolWpf()
        {
            InitializeComponent();
            SourceList = LoadTools();
            LsvToolSource.ItemsSource = SourceList;

            lsvNewToolBar.ItemsSource = TargetList;

            List<ContainerDockClass> lstContainerDock = new List<ContainerDockClass>();
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Top));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Bottom));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Left));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Right));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Both));
            lstContainerDock.Add(new ContainerDockClass(ContainerDock.Vertical));
            cmbDock.ItemsSource = lstContainerDock;
            // Index 4 selects ContainerDock.Both as the default dock.
            cmbDock.SelectedIndex = 4;
        }

        private ToolList LoadTools()
        {
            ToolList namelsit = new ToolList();

            //add Separator
            ToolItemModel StrToolItem = new ToolItemModel();
            // The separator entry is always first in the source list, and its Tag is this
            // instance. btnAdd_Click clones it directly rather than through CloneObject.
            ITool tool = new ConditionalSeparator(null, null, true, null);
            StrToolItem.Name = "分隔符";
            StrToolItem.Icon = FluentResourceService.GetBitmapSource("Icon_Separator");
            StrToolItem.Tag = tool;
            namelsit.Add(StrToolItem);

            List<ITool> itemList = ManageToolsService.Tools;

            foreach (var item in itemList)
            {
                // Tools with IsCanClone false are left out, since adding or building a bar needs a
                // clone of each tool.
                if (item.IsCanClone)
                {
                    StrToolItem = new ToolItemModel();
                    if (item.Codon.Properties.Contains("label"))
                    {
                        StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(item.Codon.Properties["label"]));
                    }
                    else if (item.Codon.Properties.Contains("tooltip"))
                    {
                        StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(item.Codon.Properties["tooltip"]));
                    }
                    else
                        StrToolItem.Name = item.Codon.Id;

                    if(item.Codon.Properties.Contains("icon"))
                    {
                    	StrToolItem.Icon = FluentResourceService.GetBitmapSource(item.Codon.Properties["icon"]);
                    }
                    else if( item.Codon.Properties.Contains("largeicon"))
                    {
                        StrToolItem.Icon = FluentResourceService.GetBitmapSource(item.Codon.Properties["largeicon"]);
                    }
                    StrToolItem.Tag = item;

                    namelsit.Add(StrToolItem);
                }
            }
            return namelsit;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (lsvNewToolBar.Items.Count < 1)
            {
                WpfMessageService.SafeThreadShowWarning("请先选择要添加到新工具栏中的工具!!!", "警告");
                return;
            }

            if (string.IsNullOrEmpty(this.txbName.Text))
            {
                WpfMessageService.SafeThreadShowWarning("请先设置新工具栏工具名!!!", "警告");
                return;
            }

            this.CreateToolBar();
            
            this.DialogResult = true;
            this.Close();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the source list has no selection.
            if (LsvToolSource.SelectedItems.Count <= 0)
                return;

            foreach (var item in LsvToolSource.SelectedItems)
            {
                ToolItemModel value = item as ToolItemModel;

                if (value == null)
                    continue;

                var tool = value.Tag as ITool;
                if (tool == null)
                    continue;

                // Separators are let through even when not clonable, because they clone themselves
                // below.
                if ((!tool.IsCanClone) && !(tool is ConditionalSeparator))
                    continue;

                // An ordinary tool is cloned from its CloneObject; a separator is cast to
                // ICloneable and cloned as is.
                var objICloneable = tool.CloneObject as ICloneable;
                if (tool is ConditionalSeparator)
                {
                    objICloneable = tool as ICloneable;
                }
                // Each Add makes a new instance, so adding the same tool twice gives two separate
                // entries.
                var objTool = objICloneable.Clone() as ITool;

                ToolItemModel StrToolItem = new ToolItemModel();
                if (tool is ConditionalSeparator)
                {
                    StrToolItem.Name = "分隔符";
                    StrToolItem.Icon = FluentResourceService.GetBitmapSource("Icon_Separator");
                    // This Tag is overwritten below with the clone, so the target entry always
                    // refers to the cloned tool.
                    StrToolItem.Tag = tool;
                }

                if (objTool.Codon != null)
                {
                    if (objTool.Codon.Properties.Contains("label"))
	                {
                		 StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(objTool.Codon.Properties["label"]));
	                }
                    else if (objTool.Codon.Properties.Contains("tooltip"))
                    {
                        StrToolItem.Name = MenuService.ConvertLabel(StringParser.Parse(objTool.Codon.Properties["tooltip"]));
                    }
                    else
                        StrToolItem.Name = objTool.Codon.Id;

                    if (objTool.Codon.Properties.Contains("icon"))
                    {
                        StrToolItem.Icon = FluentResourceService.GetBitmapSource(objTool.Codon.Properties["icon"]);
                    }
                    else if (objTool.Codon.Properties.Contains("largeicon"))
                    {
                        StrToolItem.Icon = FluentResourceService.GetBitmapSource(objTool.Codon.Properties["largeicon"]);
                    }
                }
                StrToolItem.Tag = objTool;

                TargetList.Add(StrToolItem);
                lsvNewToolBar.Items.Refresh();
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (LsvToolSource.SelectedItems.Count > 0)
            {                
                // Works from the selection in the source list, not the new-bar list. For each
                // selected tool, the first TargetList entry with the same Name is removed, so one
                // click removes one copy. Example: for [Save, 分隔符, Save], selecting Save removes
                // index 0 and leaves [分隔符, Save].
                foreach (var item in LsvToolSource.SelectedItems)
                { 
                    // Starts at -1 and is incremented before each comparison, so after the break
                    // it is the index of the match.
                    int removeIndex = -1;
                    bool found = false;
                    foreach (ToolItemModel model in TargetList)
                    {
                        removeIndex += 1;
                        if ((item as ToolItemModel).Name == model.Name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        TargetList.RemoveAt(removeIndex);
                        lsvNewToolBar.Items.Refresh();
                    }
                }
            }

        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // The ItemsSource is unbound, the list cleared and the source bound again, so the view
            // starts empty from the same TargetList.
            lsvNewToolBar.ItemsSource = null;
            TargetList.Clear();
            lsvNewToolBar.ItemsSource = TargetList;
            lsvNewToolBar.Items.Refresh();
        }

        private void CreateToolBar()
        {
            try
            {
                ToolBarEx toolbar = new ToolBarEx();
                // lsvNewToolBar.Items are the TargetList entries, in the order shown to the user.
                foreach (var item in lsvNewToolBar.Items)
                {
                    ToolItemModel value = item as ToolItemModel;

                    if (value == null)
                        continue;

                    var objTool = value.Tag as ITool;
                    if (objTool == null)
                        continue;

                    // Entries whose tool reports IsCanClone false are left off the new bar.
                    if (!objTool.IsCanClone)
                        continue;
                    var cloneObj = objTool.CloneObject as System.ICloneable;
                    // The bar gets a further clone of CloneObject rather than the tool held in the
                    // dialog.
                    toolbar.Items.Add(cloneObj.Clone());
                }
                toolbar.IsCanRealClosedToolBar = true;
                toolbar.IsCloneBar = true;
                toolbar.Dock = (cmbDock.SelectedItem as ContainerDockClass).Dock;
                toolbar.Header = this.txbName.Text;
                toolbar.IsCanVerticalLayoutThisToolBar = true;
                toolbar.IsCanSave = true;
                var addbar = (WorkbenchSingleton.Workbench as IMainWindow).DockToolContainer as IAddToolBar;
                addbar.Add(toolbar.Dock, toolbar, false);
            }
            catch (Exception e)
            {
                // Errors are only shown. btnOK_Click still sets DialogResult to true afterwards,
                // even if no bar was added.
                WpfMessageService.SafeThreadShowError(e.Message, "错误");
            }
        }

        private void txbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty((sender as TextBox).Text))
            {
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

    /// <summary>
    /// Wraps a ContainerDock value so the combo shows a Chinese label via ToString; the dock combos
    /// in both dialogs are lists of these.
    /// </summary>
    class ContainerDockClass
    {
        private ContainerDock _dock;

        public ContainerDockClass(ContainerDock dock)
        {
            this.Dock = dock;
        }

        public ContainerDock Dock
        {
            get { return _dock; }
            private set { _dock = value; }
        }

        public override string ToString()
        {
            // A ContainerDock value not listed below gives "", which matches no combo entry.
            string result = "";

            switch (Dock)
            {
                case ContainerDock.Top:
                    result = "视图上方";
                    break;
                case ContainerDock.Bottom:
                    result = "视图下方";
                    break;
                case ContainerDock.Left:
                    result = "视图左侧";
                    break;
                case ContainerDock.Right:
                    result = "视图右侧";
                    break;
                case ContainerDock.Both:
                    result = "横向浮动";
                    break;
                case ContainerDock.Vertical:
                    result = "纵向浮动";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Turns a label from ToString back into its ContainerDock value, for example "视图左侧"
        /// becomes Left. Any unknown string gives Top.
        /// </summary>
        public static ContainerDock StringToDock(string str)
        {
            var result = ContainerDock.Top;
            switch (str)
            {
                case "视图上方":
                    result = ContainerDock.Top;
                    break;
                case "视图下方":
                    result = ContainerDock.Bottom;
                    break;
                case "视图左侧":
                    result = ContainerDock.Left;
                    break;
                case "视图右侧":
                    result = ContainerDock.Right;
                    break;
                case "横向浮动":
                    result = ContainerDock.Both;
                    break;
                case "纵向浮动":
                    result = ContainerDock.Vertical;
                    break;
            }
            return result;
        }
    }
}
