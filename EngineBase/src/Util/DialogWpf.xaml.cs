/*
 * A dialog window that shows caller-supplied UI content and runs optional OK and Cancel actions.
 * Callers register each action once through the setter methods, which wrap it in a
 * DelegateCommand; the button handlers execute that command with the dialog itself as the
 * parameter.
 */
using System;
using System.Windows;

namespace EngineBase.Util
{
    /// <summary>
    /// Dialog
    /// </summary>
    public partial class DialogWpf : EngineBase.Controls.FloatWindow
    {
        #region 成员
        /// <summary>
        /// Stays null until SetOkCommand is first called; clicking OK with it null does nothing.
        /// </summary>
        System.Windows.Input.ICommand _okCmd = null;
        System.Windows.Input.ICommand _cancelCmd = null;
        #endregion
        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public DialogWpf()
        {
            InitializeComponent();
        }
        #endregion
        #region 按钮
        /// <summary>
        /// 设置按钮是否可见
        /// </summary>
        /// <param name="a"></param>
        public void SetButtonVisibly(Visibility a)
        {
            this.btnOk.Visibility = a;
        }
        /// <summary>
        /// Ok
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // OK does not close the window, so closing is left to the action, which receives this
            // dialog as its argument.
            if (this._okCmd != null) this._okCmd.Execute(this);
        }
        /// <summary>
        /// Cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Runs before Close so the action can still read the dialog's content; the window
            // closes even when no action was set.
            if (this._cancelCmd != null) this._cancelCmd.Execute(this);
            this.Close();
        }
        /// <summary>
        /// 设置OK
        /// </summary>
        /// <param name="sender"></param>
        public void SetOkCommand(Action<object> sender)
        {
            // Only the first registration takes effect; later calls are ignored.
            if(_okCmd==null)_okCmd = new EngineBase.Services.DelegateCommand(sender);
        }
        /// <summary>
        /// 设置Cancel
        /// </summary>
        /// <param name="sender"></param>
        public void SetCancelCommand(Action<object> sender)
        {
            if (_cancelCmd == null) _cancelCmd = new EngineBase.Services.DelegateCommand(sender);
        }
        /// <summary>
        /// 添加元素内容
        /// </summary>
        /// <param name="child"></param>
        /// <param name="clear"></param>
        public void AddElementToHost(UIElement child, bool clear = true)
        {
            // Passing false appends, so several children can be stacked in the host.
            if (clear)
            {
                this.elementHost.Children.Clear();
            }
            this.elementHost.Children.Add(child);
        }
        #endregion
    }
}
