/*
 * Shows a modal progress window while an action runs on the main window's dispatcher.
 * InitProgressDialog hands DoSomething to the window as its callback, and the window's background
 * thread calls it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EngineBase.GUI
{
    /// <summary>
    /// 加载数据对话框
    /// </summary>
    public class ProgressDialog
    {
        private Control Control;
        private System.Action m_Action;
        private string Caption = "";
        /// <summary>
        /// This constructor leaves Caption as an empty string, so the dialog shows no message.
        /// </summary>
        public ProgressDialog(Control _Control, System.Action _Action)
        {
            Control = _Control;
            m_Action = _Action;

        }
        public ProgressDialog(System.Action _Action, string _Caption = "Please waiting ...")
        {
            m_Action = _Action;
            Caption = _Caption;
        }

        /// <summary>
        /// 创建进度条
        /// </summary>
        public void InitProgressDialog()
        {
            var progWin = new ProgressDialogWindow(FluentWorkbench.Instance);
            progWin.CaptionInformation = Caption;
            LoadingCallback d_Do = new LoadingCallback(DoSomething);
            progWin.CallbackDoSomething = d_Do;
            // ShowDialog blocks until the window closes itself after the callback has run.
            progWin.ShowDialog();
        }

        /// <summary>
        /// 做某件事情
        /// </summary>
        public void DoSomething()
        {
            // Invoke is synchronous, so the calling thread waits until the action has run on the
            // UI thread at idle priority.
            FluentWorkbench.Instance.Dispatcher.Invoke(DispatcherPriority.SystemIdle, m_Action);
        }
    }
}
