/*
 * Implements the status bar service for WPF by forwarding each call to the single WpfBaseStatusBar
 * passed to the constructor. The two position methods fill one resource text template with padded
 * values. Message and progress calls go to the bar's own methods. HidePro writes a closing message
 * that matches how the work ended and then hides the progress bar.
 */
using System;
using ICSharpCode.Core;
using EngineBase.GUI;
using System.Windows.Controls;



namespace EngineBase.Services.StatusBar
{
    /// <summary>
    /// WPF中负责操作状态栏的服务类.
    /// </summary>
    public class WpfStatusBarService : IStatusBarService
    {
        /// <summary>
        /// The bar every method writes to, fixed at construction.
        /// </summary>
        private readonly WpfBaseStatusBar statusBar;

        public WpfStatusBarService(WpfBaseStatusBar _statusBar)
        {
            this.statusBar = _statusBar;
        }


        #region IStatusBarService 成员

        /// <summary>
        /// 刷新状态栏.
        /// </summary>
        public void Update()
        {
            // Asks WPF for a layout pass on the bar so pending size and position changes are
            // applied.
            statusBar.UpdateLayout();
        }

        /// <summary>
        /// 在状态信息栏格中显示光标信息.
        /// </summary>
        /// <param name="x">点的X坐标</param>
        /// <param name="y">点的Y坐标</param>
        public void SetCaretPosition(string x, string y, string charOffset)
        {
            // An empty charOffset clears the panel. Otherwise the template gets Line and Column
            // left-aligned and padded to 10 characters, and Unit padded to 5. For example, x "12"
            // becomes "12" followed by eight spaces, which keeps the text width steady as the
            // numbers change.
            if (charOffset == "")
                statusBar.CursorStatusBarPanel.Content = "";
            else
                statusBar.CursorStatusBarPanel.Content = StringParser.Parse("${res:StatusBarService.CursorStatusBarPanelText}",
                   new StringTagPair("Line", String.Format("{0,-10}", x)),
                   new StringTagPair("Column", String.Format("{0,-10}", y)),
                   new StringTagPair("Unit", String.Format("{0,-5}", charOffset)));
        }

        public void SetOtherPosition(string x, string y, string unit)
        {
            // Uses the same template and padding as SetCaretPosition; an empty unit clears
            // JobNameOtherPosition.
            if (unit == "")
                statusBar.JobNameOtherPosition.Content = "";
            else
            {
                string tempStr =  StringParser.Parse("${res:StatusBarService.CursorStatusBarPanelText}",
                    new StringTagPair("Line", String.Format("{0,-10}", x)),
                    new StringTagPair("Column", String.Format("{0,-10}", y)),
                    new StringTagPair("Unit", String.Format("{0,-5}", unit)));
                // The new text replaces what JobNameOtherPosition shows. The cursor panel set by
                // SetCaretPosition is left as it is.
                statusBar.JobNameOtherPosition.Content = tempStr;
            }
        }

        /// <summary>
        /// 在状态信息格中显示监控状态信息.
        /// </summary>
        /// <param name="onlineMode">状态,为"true"则设置为联机状态,否则为离线状态</param>
        public void SetOnlineMode(bool onlineMode)
        {
            // Picks the online or offline text from resources, so the wording comes from the
            // resource strings, not from this code.
            statusBar.ModeStatusBarPanel.Content =
                onlineMode ? SystemStringService.GetResourceString("StatusBarService.Modes.Online")
                    : SystemStringService.GetResourceString("StatusBarService.Modes.Offline");
        }

        /// <summary>
        /// 设置状态栏的显示文字，以及是否以醒目的方式显示。<br/>
        /// 在设计UI时，所谓的醒目的意思是文字应更大些或者是文字的颜色明显和正常文字区分，
        /// 总之要让用户注意到。
        /// </summary>
        /// <param name="message">这个参数是字符串文本</param>
        /// <param name="highlighted">参数真假</param>
        public void SetMessage(string message, bool highlighted, IImage icon)
        {
            // Passes the text and the highlight flag to the bar, which decides how highlighting
            // looks.
            statusBar.SetMessage(message, highlighted);
        }

        /// <summary>
        /// 锁定一个对象,这个对象的生命周期与状态栏活动的生命周期是一致的
        /// </summary>
        public object LockObject
        {
            get
            {
                // A static member of WpfBaseStatusBar, so every service instance returns the same
                // object.
                return WpfBaseStatusBar.lockObj;
            }
        }

        /// <summary>
        /// 在状态栏是显示一个进度条.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="work"></param>
        /// <param name="operateStatus"></param>
        public void DisplayPro(string name, int work, OperationStatus operateStatus)
        {
            // The bar draws the progress bar from the name, work amount and status given here.
            statusBar.DisplayProgress(name, work, operateStatus);
        }

        /// <summary>
        /// 隐藏当前状态栏活动的进度条.
        /// </summary>
        /// <param name="isFinished"></param>
        public void HidePro(bool? isFinished = true)
        {
            // Null writes the cancellation message, true (the default) writes the finished
            // message, and false writes the error message. The message is set first, and the
            // progress bar is hidden afterwards in every case.
            if (isFinished == null)
            {
                statusBar.SetMessage(SystemStringService.GetResourceString
                    ("StatusBarService.Message.CancelFinished"), false);
            }
            else if (isFinished == true)
            {
                statusBar.SetMessage(SystemStringService.GetResourceString
                    ("StatusBarService.Message.Finished"), false);
            }
            else
            {
                statusBar.SetMessage(SystemStringService.GetResourceString
                    ("StatusBarService.Message.ErroFinished"), false);
            }
            statusBar.HideProgress();
        }

        #endregion
    }
}
