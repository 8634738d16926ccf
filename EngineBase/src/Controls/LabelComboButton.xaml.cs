/*
 * Code-behind for a labelled combo box with a side button. Its properties forward straight to the
 * XAML elements ControlLabel, ControlCmb and ControlBtnBrowser, and two setter methods attach
 * caller actions. Selection changes go through ControlCmb_SelectionChanged. It caches the newly
 * added item for ControlSelectedItem and runs the action given to SetItemsSelectedChangedCmd with
 * that item, or with null when nothing was added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using EngineBase.Services;
using System.Windows.Controls;

namespace EngineBase.Controls
{
    /// <summary>
    /// LabelComboButton.xaml 的交互逻辑
    /// </summary>
    public partial class LabelComboButton : UserControlEx
    {
        public LabelComboButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Last item added to the selection. It is not cleared when the selection empties, so
        /// ControlSelectedItem can still return it.
        /// </summary>
        object _controlSelectedItem = null;

        /// <summary>
        /// Built by SetItemsSelectedChangedCmd; until then, selection changes only update the
        /// cached item.
        /// </summary>
        ICommand _selectedChangedCmd = null;

        private void ControlCmb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used. With none added, the command receives null but
            // the cached item stays.
            if (e.AddedItems.Count > 0)
            {
                _controlSelectedItem = e.AddedItems[0];
                if (_selectedChangedCmd != null)
                    _selectedChangedCmd.Execute(_controlSelectedItem);
            }
            else
            {
                if (_selectedChangedCmd != null)
                    _selectedChangedCmd.Execute(null);
            }
        }
        
        /// <summary>
        /// Label名称
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public string HeaderLabel
        {
            get
            {
                return ControlLabel.Content.ToString();
            }
            set
            {
                ControlLabel.Content = value;
            }
        }

        /// <summary>
        /// Lable宽度
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public double HeaderLabelMinWidth
        {
            get
            {
                return ControlLabel.MinWidth;
            }
            set
            {
                ControlLabel.MinWidth = value;
            }
        }

        /// <summary>
        /// Button控件宽度
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public double ControlButtonMinWidth
        {
            get
            {
                return ControlBtnBrowser.MinWidth;
            }
            set
            {
                ControlBtnBrowser.MinWidth = value;
            }
        }

        /// <summary>
        /// 设置Button控件点击处理命令
        /// </summary>
        /// <param name="execute"></param>
        public void SetControlButtonCommad(Action<object> execute)
        {
            // Each call replaces the button's command with a new DelegateCommand built from the
            // execute action alone.
            ControlBtnBrowser.Command = new DelegateCommand(execute);
        }

        /// <summary>
        /// ControlItemsSource
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public System.Collections.IEnumerable ControlItemsSource
        {
            get
            {
                return ControlCmb.ItemsSource;
            }
            set
            {
                ControlCmb.ItemsSource = value;
            }
        }

        /// <summary>
        /// ControlItemsSourceSelectedIndex
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public int ControlItemsSourceSelectedIndex
        {
            get
            {
                return ControlCmb.SelectedIndex;
            }
            set
            {
                // Values outside -1 through Items.Count - 1 are ignored, and -1 clears the
                // selection. Example: with 3 items, 2 selects the last one and 3 leaves the index
                // unchanged.
                if (value < ControlCmb.Items.Count && value >=-1)
                    ControlCmb.SelectedIndex = value;
            }
        }

        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public System.Windows.Visibility ControlButtonVisibility 
        {
            get
            {
                return ControlBtnBrowser.Visibility;
            }
            set
            {
                ControlBtnBrowser.Visibility = value;
            }
        }
        /// <summary>
        /// ButtonContent
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public string ButtonContent
        {
            get
            {
                return ControlBtnBrowser.Content.ToString();
            }
            set
            {
                ControlBtnBrowser.Content = value;
            }
        }

        /// <summary>
        /// DisplayMemberPath
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public string DisplayMemberPath
        {
            get
            {
                return ControlCmb.DisplayMemberPath;
            }
            set
            {
                ControlCmb.DisplayMemberPath = value;
            }
        }

        /// <summary>
        /// Whether the combobox is read only.
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public Boolean ControlIsReadOnly
        {
            get
            {
                // Read-only here means not editable: true turns off typing in the combo box and
                // false turns it on.
                return !ControlCmb.IsEditable;
            }
            set
            {
                ControlCmb.IsEditable = !value;
            }
        }

        /// <summary>
        /// The text of the combobox
        /// </summary>
        [System.ComponentModel.Category("LabelComboButtonProperty")]
        public string ControlText
        {
            get
            {
                return ControlCmb.Text;
            }
            set
            {
                ControlCmb.Text = value;
            }
        }

        //
        // 摘要:
        //     Gets the currently selected item in the combobox.
        public object ControlSelectedItem {
            get {
                // Returns the item cached by the selection handler, not ControlCmb.SelectedItem,
                // so it keeps the last selected item after the selection is cleared.
                return this._controlSelectedItem;
            }
        }

        /// <summary>
        /// 设置Combox选择项改变执行命令
        /// </summary>
        /// <param name="execute"></param>
        public void SetItemsSelectedChangedCmd(Action<object> execute)
        {
            // Only one action is kept; a later call replaces the earlier one.
            this._selectedChangedCmd = new DelegateCommand(execute);
        }

        /// <summary>
        /// 刷新控件ItemsSource
        /// </summary>
        public void RefreshControlItemsSource()
        {
            // Items.Refresh regenerates the displayed items from the current source. This shows
            // changes made to a source collection that raises no change notifications.
            this.ControlCmb.Items.Refresh();
        
        }
    }
}
