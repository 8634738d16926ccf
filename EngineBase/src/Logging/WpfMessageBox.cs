/*
 * Shows modal message, error, warning, exception, question and input boxes, all built from one
 * window with three buttons, and returns the user's answer as a nullable bool. Each Show method
 * creates a new box, adds a WpfMessageBoxControl or WpfInputBoxControl to ControlPanel, sets the
 * button captions and hides unused buttons, sets MessageType and then calls ShowDialog. The three
 * button handlers turn the clicked button and MessageType into a DialogResult, or into a cancel
 * flag that the caller reports as null. The Ex methods remember an answer per message text when
 * the user ticks the check box, and skip the box on later calls. The SafeThread methods pick a
 * dispatcher and run the matching Show method through Dispatcher.Invoke, with results staged in
 * static fields shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Media.Effects;
using EngineBase.GUI;
using System.Threading;
using Fluent;
using System.Windows.Input;
using System.Windows.Controls;
using EngineBase.Controls;

namespace EngineBase.Logging
{
    public partial class WpfMessageBox : FloatWindow, IStyleUpdate
    {
        /// <summary>
        /// Win32 menu flags. MF_BYPOSITION makes RemoveMenu read its second argument as a
        /// zero-based position rather than a command id; the others are menu item state flags.
        /// </summary>
        const int MF_BYPOSITION = 0x400;
        const int MF_DISABLED = 0x00000002;
        const int MF_ENABLED = 0x00000000;
        const int MF_GRAYED = 0x00000001;

        /// <summary>
        /// Calls into user32 that LogonWindow_SourceInitialized uses to empty the window's system
        /// menu. With revert set to 0, GetSystemMenu returns the window's own menu handle rather
        /// than restoring the default menu.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hwnd, int revert);

        [DllImport("user32.dll")]
        private static extern int RemoveMenu(IntPtr hmenu, int npos, int wflags);

        [DllImport("user32.dll")]
        private static extern int GetMenuItemCount(IntPtr hmenu);


        [DllImport("user32.dll")]
        private static extern int DrawMenuBar(IntPtr hwnd);

        [DllImport("User32.dll")]
        public static extern bool EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable);
        /// <summary>
        /// Dispatcher that the SafeThread methods marshal onto. It is static and is overwritten by
        /// every constructor call and every SafeThread call, so it holds whatever the latest of
        /// them assigned.
        /// </summary>
        private static System.Windows.Threading.Dispatcher dispatcherDefault;
        /// <summary>
        /// Last message control a Show method built. Both ShowInput overloads set it to null
        /// because their boxes host a WpfInputBoxControl instead.
        /// </summary>
        private static WpfMessageBoxControl messageBoxContrl = null;
        /// <summary>
        /// Set on each box before it is shown. The button handlers read it at click time.
        /// </summary>
        MessageBoxType MessageType;
        /// <summary>
        /// Shared across all calls. Every Show method returns this on the way out, so a ShowError,
        /// ShowWarning or ShowException call that throws inside its try, or a ShowMessage call with
        /// show false, returns whatever the previous dialog left here.
        /// </summary>
        private static Nullable<bool> _result = null;
        /// <summary>
        /// Remembered answers keyed by the exact message text, filled by ShowMessageEx and
        /// ShowQuestionEx when the user ticks the don't-show-again box. Both methods share this one
        /// dictionary, so a message remembered by one of them also suppresses the other. Title,
        /// button layout and owner are not part of the key, and nothing in this class removes
        /// entries.
        /// </summary>
        private static Dictionary<string, Nullable<bool>> _historyMessages = new Dictionary<string, Nullable<bool>>();

        //消息框不同的性质按钮。
        bool isQuestionYesNoCancel_Cancel_Clcked = false;
        /// <summary>
        /// Cancel flags for the two three-button box types. ButtonThirdClick sets one of them
        /// instead of setting a DialogResult. ShowQuestion, ShowQuestionEx and the three-button
        /// ShowInput read the flag after ShowDialog returns and report null, which keeps Cancel
        /// apart from No's false.
        /// </summary>
        bool isInputYesNoCancel_Cancel_Clcked = false;

        IWindowLocation location = new ConfigServiceWrapper();
        bool _isOwnerNull = true;
        Window _blurredWindow;
        /// <summary>
        /// The Window.SourceInitialized event handler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void LogonWindow_SourceInitialized(object sender, EventArgs e)
        {
            // Get window handle
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Get the system menu
            IntPtr sysMenuHandle = GetSystemMenu(hwnd, 0);
            // Get the number of items in the menu
            int menuItemCount = GetMenuItemCount(sysMenuHandle);
            // Remove all items from the menu (starting from the end)
            for (int i = menuItemCount - 1; i >= 0; i--)
            {
                // Items are removed from the last position down to zero because each removal
                // shifts the later items up. With 7 items the loop removes positions 6, 5 and so
                // on down to 0. Counting up from 0 would skip every other item once the positions
                // shift.
                RemoveMenu(sysMenuHandle, i, MF_BYPOSITION | MF_DISABLED);
            }
            // Redraw menu
            DrawMenuBar(hwnd);
        }

        /// <summary>
        /// 判断系统是否有OK内容的资源
        /// </summary>
        static string OKContent
        {
            get
            {
                // The caption is looked up once to test it and again to return it. A result that
                // contains the key's own name counts as a missing resource, and the built-in
                // caption is used instead. The Cancel, Yes, No and check box properties below
                // follow the same rule with their own keys.
                if (SystemStringService.GetResourceString("Global.OKButtonText").Contains("OKButtonText"))
                    return "确定";
                else
                    return SystemStringService.GetResourceString("Global.OKButtonText");
            }
        }

        /// <summary>
        /// 判断系统是否有Cancel内容的资源
        /// </summary>
        static string CancelContent
        {
            get
            {
                if (SystemStringService.GetResourceString("Global.CancelButtonText").Contains("CancelButtonText"))
                    return "取消";
                else
                    return SystemStringService.GetResourceString("Global.CancelButtonText");
            }
        }

        /// <summary>
        /// 判断系统是否有是Yes内容的资源
        /// </summary>
        static string YesContent
        {
            get
            {
                if (SystemStringService.GetResourceString("Global.YesButtonText").Contains("YesButtonText"))
                    return "是";
                else
                    return SystemStringService.GetResourceString("Global.YesButtonText");
            }
        }

        /// <summary>
        /// 判断系统是否有否No内容的资源
        /// </summary>
        static string NoContent
        {
            get
            {
                if (SystemStringService.GetResourceString("Global.NoButtonText").Contains("NoButtonText"))
                    return "否";
                else
                    return SystemStringService.GetResourceString("Global.NoButtonText");
            }
        }

        /// <summary>
        /// 判断系统是否有不再提示chbIsNotShowNextTimeText内容的资源
        /// </summary>
        static string chbIsNotShowNextTimeContent
        {
            get
            {
                // Caption for the don't-show-again check box, which only the Ex methods reveal.
                if (SystemStringService.GetResourceString("Global.ChbIsNotShowNextTimeText").Contains("ChbIsNotShowNextTimeText"))
                    return "不再显示此提示";
                else
                    return SystemStringService.GetResourceString("Global.ChbIsNotShowNextTimeText");
            }
        }
        /// <summary>
        /// 显示一个新窗体消息(OK/Cancel按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示两个按钮(默认)，否则只显示一个按钮</param>
        /// <param name="owner">L新窗体的父窗体</param>
        public static Nullable<bool> ShowMessage(string message, string title, bool twoButton = true, Window owner = null, bool show = true)
        {
            try
            {
                // The control is added to ControlPanel only after the window is constructed,
                // because the constructor clears ControlPanel.
                messageBoxContrl = new WpfMessageBoxControl(message, title);
                WpfMessageBox win = new WpfMessageBox(title);
                messageBoxContrl.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.message);
                UpdateOwner(owner, win);
                win.ControlPanel.Children.Add(messageBoxContrl);
                // With two buttons, btnSecond is OK and btnThird is Cancel under MessageOkCancel,
                // so OK gives true and Cancel gives false. With one button, btnThird alone is OK
                // under Default, and ButtonThirdClick maps that to true.
                if (twoButton)
                {
                    win.btnFirst.Visibility = Visibility.Collapsed;
                    win.btnSecond.Content = OKContent;
                    win.btnThird.Content = CancelContent;
                    // Requests focus for btnThird, the button that WindowEx_PreviewKeyDown acts on
                    // while it holds focus.
                    win.btnThird.Focus();
                    win.MessageType = MessageBoxType.MessageOkCancel;
                }
                else
                {
                    win.btnFirst.Visibility = Visibility.Collapsed;
                    win.btnThird.Content = OKContent;
                    win.btnThird.Focus();
                    win.btnSecond.Visibility = Visibility.Collapsed;
                    win.MessageType = MessageBoxType.Default;
                }
                if (show)
                {
                    // ShowDialog blocks until a button handler or the user closes the box, and
                    // DialogResult is read only after that.
                    win.ShowDialog();
                    _result = win.DialogResult;
                }
            }
            catch { _result = default(Nullable<bool>); }
            return _result;
        }

        /// <summary>
        /// 显示一个新窗体的错误消息(确认按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> ShowError(string message, string title, Window owner = null)
        {
            try
            {
                // Same one-button layout as ShowMessage without twoButton, but with the error icon
                // and MessageType Error.
                WpfMessageBox win = new WpfMessageBox(title);
                UpdateOwner(owner, win);
                messageBoxContrl = new WpfMessageBoxControl(message, title);
                messageBoxContrl.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.error);
                win.ControlPanel.Children.Add(messageBoxContrl);
                win.btnFirst.Visibility = Visibility.Collapsed;
                win.btnThird.Content = OKContent;
                win.btnThird.Focus();
                win.btnSecond.Visibility = Visibility.Collapsed;
                // ButtonThirdClick maps Error to true, so a box that is closed with its OK button
                // returns true.
                win.MessageType = MessageBoxType.Error;
                win.ShowDialog();

                _result = win.DialogResult;
            }
            catch { }
            return _result;
        }

        /// <summary>
        /// 显示一个新窗体的警告消息(确认按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> ShowWarning(string message, string title, Window owner = null)
        {
            try
            {
                WpfMessageBox win = new WpfMessageBox(title);
                UpdateOwner(owner, win);
                messageBoxContrl = new WpfMessageBoxControl(message, title);
                // Warning icon. Warn maps the lone OK button to true, the same as Error.
                messageBoxContrl.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.warning);
                win.ControlPanel.Children.Add(messageBoxContrl);
                win.btnFirst.Visibility = Visibility.Collapsed;
                win.btnThird.Content = OKContent;
                win.btnThird.Focus();
                win.btnSecond.Visibility = Visibility.Collapsed;
                win.MessageType = MessageBoxType.Warn;
                win.ShowDialog();
                _result = win.DialogResult;
            }
            catch { }
            return _result;
        }

        /// <summary>
        /// 显示一个异常的新窗体消息(确认按钮)
        /// </summary>
        /// <param name="ex">异常消息</param>
        /// <param name="title">消息标题</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> ShowException(Exception ex, string title, Window owner = null)
        {
            try
            {
                WpfMessageBox win = new WpfMessageBox(title);
                UpdateOwner(owner, win);                
                // Only ex.Message is shown, not the stack trace or any inner exception.
                messageBoxContrl = new WpfMessageBoxControl(ex.Message, title);
                messageBoxContrl.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.error);
                win.ControlPanel.Children.Add(messageBoxContrl);
                win.btnFirst.Visibility = Visibility.Collapsed;
                win.btnThird.Content = OKContent;
                win.btnThird.Focus();
                win.btnSecond.Visibility = Visibility.Collapsed;
                // Uses MessageType Warn, which ButtonThirdClick maps to true in the same way as
                // Error.
                win.MessageType = MessageBoxType.Warn;
                win.ShowDialog();
                _result = win.DialogResult;
            }
            catch { }
            return _result;
        }

        /// <summary>
        /// 显示一个新窗体的问题消息(Yes/No按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示二个按钮(默认)，否则只显示三个按钮</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> ShowQuestion(string message, string title, bool twoButton = true, Window owner = null)
        {
            try
            {                
                WpfMessageBox win = new WpfMessageBox(title);
                UpdateOwner(owner, win);
                messageBoxContrl = new WpfMessageBoxControl(message, title);
                messageBoxContrl.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.question);
                win.ControlPanel.Children.Add(messageBoxContrl);
                // With two buttons, Yes on btnSecond gives true and No on btnThird gives false.
                // With three buttons, Yes on btnFirst gives true, No on btnSecond gives false, and
                // Cancel on btnThird sets the cancel flag without any DialogResult.
                if (twoButton)
                {
                    win.btnFirst.Visibility = Visibility.Collapsed;
                    win.btnSecond.Content = YesContent;
                    win.btnThird.Content = NoContent;
                    win.MessageType = MessageBoxType.QuestionYesNo;
                }
                else
                {
                    win.btnFirst.Content = YesContent;
                    win.btnSecond.Content = NoContent;
                    win.btnThird.Content = CancelContent;
                    
                    win.MessageType = MessageBoxType.QuestionYesNoCancel;
                }
                win.btnThird.Focus();
                win.ShowDialog();
                // The cancel flag turns the three-button Cancel into null, distinct from No's
                // false. The flag is reset on the finished window before the method returns.
                if (win.isQuestionYesNoCancel_Cancel_Clcked)
                {
                    win.isQuestionYesNoCancel_Cancel_Clcked = false;
                    _result = default(Nullable<bool>);
                    return _result;
                }
                _result = win.DialogResult;
            }
            catch { _result = default(Nullable<bool>); }
            return _result;
        }

        /// <summary>
        /// 显示一个新窗体的输入消息
        /// </summary>
        /// <param name="input">输入的内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="message">消息内容</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> ShowInput(out string input, string title, string message, string button1Content = "", string button2Content = "", Window owner = null)
        {
            // input is assigned up front because an out parameter must be set on every path,
            // including the catch.
            input = "";

            try
            {
                // Input boxes host a WpfInputBoxControl, so the shared message control is cleared
                // rather than left pointing at an earlier box.
                messageBoxContrl = null;
                WpfMessageBox win = new WpfMessageBox(title);
                UpdateOwner(owner, win);
                WpfInputBoxControl wpfInputBox = new WpfInputBoxControl();
                wpfInputBox.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.input);
                wpfInputBox.Title = title;
                wpfInputBox.Message = message;
                win.ControlPanel.Children.Add(wpfInputBox);
                win.btnFirst.Visibility = Visibility.Collapsed;
                
                // OK and Cancel are only defaults. A non-empty button1Content or button2Content
                // replaces them, while null and empty both keep the default.
                win.btnSecond.Content = OKContent;
                if (!string.IsNullOrEmpty(button1Content))
                    win.btnSecond.Content = button1Content;
                win.btnSecond.Focus();
                win.btnThird.Content = CancelContent;
                if (!string.IsNullOrEmpty(button2Content))
                    win.btnThird.Content = button2Content;
                // Input maps btnSecond to true and btnThird to false, so the result tells which
                // button closed the box.
                win.MessageType = MessageBoxType.Input;
                win.ShowDialog();
                // The text is read after ShowDialog no matter which button was used, so a box
                // closed with the second button still hands back what was typed.
                input = wpfInputBox.Input;
                _result = win.DialogResult;
            }
            catch { _result = default(Nullable<bool>); }
            return _result;
        }
        /// <summary>
        /// 显示一个新窗体的输入消息(三个按键)
        /// </summary>
        /// <param name="input">输入的内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="message">消息内容</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> ShowInput(string title, string message, out string input, string button1Content = "", string button2Content = "", string button3Content = "", Window owner = null)
        {
            // This overload differs from the two-button ShowInput only in parameter order: title
            // and message come first and input is third.
            input = "";
            try
            {
                messageBoxContrl = null;
                WpfMessageBox win = new WpfMessageBox(title);
                UpdateOwner(owner, win);
                WpfInputBoxControl wpfInputBox = new WpfInputBoxControl();
                wpfInputBox.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.input);
                wpfInputBox.Title = title;
                wpfInputBox.Message = message;
                win.ControlPanel.Children.Add(wpfInputBox);
                // Captions default to Yes, No and Cancel, and each is replaced by a non-empty
                // override. Under InputYesNoCancel, btnFirst gives true, btnSecond gives false and
                // btnThird gives null through the cancel flag.
                win.btnFirst.Content = YesContent;
                if (!string.IsNullOrEmpty(button1Content))
                    win.btnFirst.Content = button1Content;
                win.btnSecond.Content = NoContent;
                if (!string.IsNullOrEmpty(button2Content))
                    win.btnSecond.Content = button2Content;
                win.btnThird.Content = CancelContent;
                if (!string.IsNullOrEmpty(button3Content))
                    win.btnThird.Content = button3Content;
                win.MessageType = MessageBoxType.InputYesNoCancel;
                win.ShowDialog();

                // The text is read before the cancel check, so input is filled even when the
                // result is null.
                input = wpfInputBox.Input;

                if (win.isInputYesNoCancel_Cancel_Clcked)
                {
                    win.isInputYesNoCancel_Cancel_Clcked = false;
                    _result = default(Nullable<bool>);
                    return _result;
                }
                _result = win.DialogResult;
            }
            catch { _result = default(Nullable<bool>); }
            return _result;
        }

        /// <summary>
        /// 显示一个新窗体消息(OK/Cancel按钮，用于程序运行中信息弹出框)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示两个按钮(默认)，否则只显示一个按钮</param>
        /// <param name="owner">L新窗体的父窗体</param>
        public static Nullable<bool> ShowMessageEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            try
            {

                // A message already in _historyMessages is not shown again: this block is skipped
                // and the stored answer is returned by the lookup below. For example, if the user
                // ticks the box and clicks OK on a message, every later call with that text
                // returns true at once, whatever title or twoButton say.
                if (!_historyMessages.Keys.Contains(message))
                {
                    messageBoxContrl = new WpfMessageBoxControl(message, title);
                    messageBoxContrl.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.message);
                    WpfMessageBox win = new WpfMessageBox(title);
                    // Only the Ex methods reveal the check box and set its caption.
                    win.chbIsNotShowNextTimeContentTxb.Text = chbIsNotShowNextTimeContent;
                    win.chbIsNotShowNextTime.Visibility = Visibility.Visible;

                    UpdateOwner(owner, win);
                    win.ControlPanel.Children.Add(messageBoxContrl);
                    if (twoButton)
                    {
                        win.btnFirst.Visibility = Visibility.Collapsed;
                        win.btnSecond.Content = OKContent;
                        win.btnThird.Content = CancelContent;
                        win.btnThird.Focus();
                        win.MessageType = MessageBoxType.MessageOkCancel;
                    }
                    else
                    {
                        win.btnFirst.Visibility = Visibility.Collapsed;
                        win.btnThird.Content = OKContent;
                        win.btnThird.Focus();
                        win.btnSecond.Visibility = Visibility.Collapsed;
                        win.MessageType = MessageBoxType.Default;
                    }

                    win.ShowDialog();
                    _result = win.DialogResult;
                    // The check box is two-state and the code never sets it to null, so .Value
                    // does not throw. Dictionary.Add throws on a duplicate key, and the catch
                    // would then return null.
                    if (win.chbIsNotShowNextTime.IsChecked.Value)
                        _historyMessages.Add(message, _result);
                }
                // Reached both on a repeat call and right after a new answer is recorded. If the
                // box was not ticked, the key is absent and the method falls through to return
                // this dialog's _result.
                if (_historyMessages.Keys.Contains(message))
                    return _historyMessages[message];
            }
            catch { _result = default(Nullable<bool>); }
            return _result;
        }

        /// <summary>
        /// 显示一个新窗体的问题消息(Yes/No按钮,用于程序运行中信息弹出框)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示二个按钮(默认)，否则只显示三个按钮</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> ShowQuestionEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            try
            {
                // Same history rule as ShowMessageEx, using the same shared dictionary.
                if (!_historyMessages.Keys.Contains(message))
                {
                    WpfMessageBox win = new WpfMessageBox(title);
                    win.chbIsNotShowNextTimeContentTxb.Text = chbIsNotShowNextTimeContent;
                    win.chbIsNotShowNextTime.Visibility = Visibility.Visible;

                    UpdateOwner(owner, win);
                    messageBoxContrl = new WpfMessageBoxControl(message, title);
                    messageBoxContrl.MessageIcon = ResourceServiceImage.ChangeBitmapToImageSource(EngineBase.Properties.Resources.question);
                    win.ControlPanel.Children.Add(messageBoxContrl);
                    if (twoButton)
                    {
                        win.btnFirst.Visibility = Visibility.Collapsed;
                        win.btnSecond.Content = YesContent;
                        win.btnThird.Content = NoContent;
                        win.MessageType = MessageBoxType.QuestionYesNo;
                    }
                    else
                    {
                        win.btnFirst.Content = YesContent;
                        win.btnSecond.Content = NoContent;
                        win.btnThird.Content = CancelContent;
                        win.MessageType = MessageBoxType.QuestionYesNoCancel;
                    }
                    win.btnThird.Focus();
                    win.ShowDialog();
                    // When the box is ticked, a three-button Cancel is remembered as null. Later
                    // calls with the same message then return null without showing anything.
                    if (win.isQuestionYesNoCancel_Cancel_Clcked)
                    {
                        win.isQuestionYesNoCancel_Cancel_Clcked = false;
                        _result = default(Nullable<bool>);
                        if (win.chbIsNotShowNextTime.IsChecked.Value)
                            _historyMessages.Add(message, _result);
                        return _result;
                    }
                    _result = win.DialogResult;
                    // A Yes or No answer is remembered only when the box was ticked. Otherwise the
                    // next call with this message shows the box again.
                    if (win.chbIsNotShowNextTime.IsChecked.Value)
                        _historyMessages.Add(message, _result);
                }
                if (_historyMessages.Keys.Contains(message))
                    return _historyMessages[message];
            }
            catch { _result = default(Nullable<bool>); }
            return _result;
        }

        /// <summary>
        /// Thread that the SafeThread methods record just before CheckAccess compares against it.
        /// It is static and shared by all of them.
        /// </summary>
        private static Thread mainThread;
        /// <summary>
        /// 显示一个新窗体消息(OK/Cancel按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示两个按钮(默认)，否则只显示一个按钮</param>
        /// <param name="owner">L新窗体的父窗体</param>
        public static Nullable<bool> SafeThreadShowMessage(string message, string title, bool twoButton = true, Window owner = null, bool show = true)
        {
            try
            {
                // The workbench dispatcher is tried first, and any exception while reading it is
                // swallowed, leaving dispatcherDefault as it was. An owner's dispatcher then takes
                // precedence.
                try { dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject; } catch { }
                if (owner != null)
                    dispatcherDefault = owner.Dispatcher;
                // Wrapping ShowMessage in a Func lets the same call run either directly or through
                // Dispatcher.Invoke, which takes a delegate plus its arguments.
                Func<string, string, bool, Window, bool, Nullable<bool>> showBox = new Func<string, string, bool, Window, bool, Nullable<bool>>(ShowMessage);
                // With no dispatcher, the box is shown on the calling thread.
                if (dispatcherDefault == null)
                    return showBox(message, title, twoButton, owner, show);
                mainThread = Thread.CurrentThread;

                // Dispatcher.Invoke runs showBox synchronously on the dispatcher's thread and
                // returns its result as object, hence the cast.
                if (CheckAccess())
                    return (Nullable<bool>)dispatcherDefault.Invoke(showBox, message, title, twoButton, owner, show);
                return showBox(message, title, twoButton, owner, show);
            }
            catch
            {
                // Any failure on this path, including one that Invoke passes back, is reported as
                // null rather than thrown.
                return default(Nullable<bool>);
            }
        }

        /// <summary>
        /// 显示一个新窗体的错误消息(确认按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> SafeThreadShowError(string message, string title, Window owner = null)
        {
            try
            {
                // Same dispatcher choice and Invoke path as SafeThreadShowMessage, routed to
                // ShowError.
                try { dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject; } catch { }
                if (owner != null)
                    dispatcherDefault = owner.Dispatcher;
                mainThread = Thread.CurrentThread;
                Func<string, string, Window, Nullable<bool>> showBox = new Func<string, string, Window, Nullable<bool>>(ShowError);
                if (dispatcherDefault == null)
                    return showBox(message, title, owner);

                if (CheckAccess())
                    return (Nullable<bool>)dispatcherDefault.Invoke(showBox, message, title, owner);
                return showBox(message, title, owner);
            }
            catch
            {
                return default(Nullable<bool>);
            }
        }

        /// <summary>
        /// 显示一个新窗体的警告消息(确认按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> SafeThreadShowWarning(string message, string title, Window owner = null)
        {
            try
            {
                // Same dispatcher choice and Invoke path as SafeThreadShowMessage, routed to
                // ShowWarning.
                try { dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject; } catch { }
                if (owner != null)
                    dispatcherDefault = owner.Dispatcher;
                mainThread = Thread.CurrentThread;
                Func<string, string, Window, Nullable<bool>> showBox = new Func<string, string, Window, Nullable<bool>>(ShowWarning);
                if (dispatcherDefault == null)
                    return showBox(message, title, owner);
                if (CheckAccess())
                    return (Nullable<bool>)dispatcherDefault.Invoke(showBox, message, title, owner);
                return showBox(message, title, owner);
            }
            catch
            {
                return default(Nullable<bool>);
            }
        }

        /// <summary>
        /// 显示一个异常的新窗体消息(确认按钮)
        /// </summary>
        /// <param name="ex">异常消息</param>
        /// <param name="title">消息标题</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> SafeThreadShowException(Exception ex, string title, Window owner = null)
        {
            try
            {
                // Same dispatcher choice and Invoke path, routed to ShowException with the
                // exception passed through unchanged.
                try { dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject; } catch { }
                if (owner != null)
                    dispatcherDefault = owner.Dispatcher;
                mainThread = Thread.CurrentThread;
                Func<Exception, string, Window, Nullable<bool>> showBox = new Func<Exception, string, Window, Nullable<bool>>(ShowException);
                if (dispatcherDefault == null)
                    return showBox(ex, title, owner);
                if (CheckAccess())
                    return (Nullable<bool>)dispatcherDefault.Invoke(showBox,ex, title, owner);
                return showBox(ex, title, owner);
            }
            catch
            {
                return default(Nullable<bool>);
            }
        }

        /// <summary>
        /// 显示一个新窗体的问题消息(Yes/No按钮)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示二个按钮(默认)，否则只显示三个按钮</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> SafeThreadShowQuestion(string message, string title, bool twoButton = true, Window owner = null)
        {
            try
            {
                // Same dispatcher choice and Invoke path, routed to ShowQuestion. Its null for a
                // three-button Cancel passes through the cast unchanged.
                try { dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject; } catch { }
                if (owner != null)
                    dispatcherDefault = owner.Dispatcher;
                mainThread = Thread.CurrentThread;
                Func<string, string, bool, Window, Nullable<bool>> showBox = new Func<string, string, bool, Window, Nullable<bool>>(ShowQuestion);
                if (dispatcherDefault == null)
                    return showBox(message, title, twoButton, owner);
                if (CheckAccess())
                    return (Nullable<bool>)dispatcherDefault.Invoke(showBox, message, title, twoButton, owner);
                return showBox(message, title, twoButton, owner);
            }
            catch
            {
                return default(Nullable<bool>);
            }
        }
        /// <summary>
        /// True only when the current thread is the one last stored in mainThread. It is false
        /// while mainThread is still null, because Thread.CurrentThread is never null.
        /// </summary>
        private static bool CheckAccess()
        {
            return mainThread == Thread.CurrentThread;
        }
        /// <summary>
        /// Throws InvalidOperationException on any thread other than the one recorded in
        /// mainThread.
        /// </summary>
        private static void VerifyAccess()
        {
            if (!CheckAccess())
                throw new InvalidOperationException("调用线程无法访问此对象， 因为另一个线程拥有此对象");
        }
        /// <summary>
        /// 显示一个新窗体消息(OK/Cancel按钮，用于程序运行中信息弹出框)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示两个按钮(默认)，否则只显示一个按钮</param>
        /// <param name="owner">L新窗体的父窗体</param>
        public static Nullable<bool> SafeThreadShowMessageEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            try
            {
                // Same dispatcher choice and Invoke path, routed to ShowMessageEx. When Invoke is
                // used, the history dictionary is read and written on the dispatcher's thread.
                try { dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject; } catch { }
                if (owner != null)
                    dispatcherDefault = owner.Dispatcher;
                Func<string, string, bool, Window, Nullable<bool>> showBox = new Func<string, string, bool, Window, Nullable<bool>>(ShowMessageEx);
                if (dispatcherDefault == null)
                    return showBox(message, title, twoButton, owner);

                mainThread = Thread.CurrentThread;

                if (CheckAccess())
                    return (Nullable<bool>)dispatcherDefault.Invoke(showBox, message, title, twoButton, owner);
                return showBox(message, title, twoButton, owner);
            }
            catch
            {
                return default(Nullable<bool>);
            }
        }
        /// <summary>
        /// 显示一个新窗体的问题消息(Yes/No按钮,用于程序运行中信息弹出框)
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="title">消息标题</param>
        /// <param name="twoButton">是否显示二个按钮(默认)，否则只显示三个按钮</param>
        /// <param name="owner">新窗体的父窗体</param>
        public static Nullable<bool> SafeThreadShowQuestionEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            try
            {
                // Same dispatcher choice and Invoke path, routed to ShowQuestionEx and its shared
                // history.
                try { dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject; } catch { }
                if (owner != null)
                    dispatcherDefault = owner.Dispatcher;
                mainThread = Thread.CurrentThread;
                Func<string, string, bool, Window, Nullable<bool>> showBox = new Func<string, string, bool, Window, Nullable<bool>>(ShowQuestionEx);
                if (dispatcherDefault == null)
                    return showBox(message, title, twoButton, owner);
                if (CheckAccess())
                    return (Nullable<bool>)dispatcherDefault.Invoke(showBox, message, title, twoButton, owner);
                return showBox(message, title, twoButton, owner);
            }
            catch
            {
                return default(Nullable<bool>);
            }
        }

        public WpfMessageBox(string title)
        {
            // InitializeComponent runs outside the try, so a failure here reaches the calling Show
            // method, whose own catch handles it.
            InitializeComponent();
            try
            {
                // The handler is hooked before the window has a handle.
                // LogonWindow_SourceInitialized needs that handle, and it exists only once
                // SourceInitialized fires.
                SourceInitialized += LogonWindow_SourceInitialized;
                // Topmost keeps the box above other windows even when it has no owner, and
                // ShowInTaskbar false keeps it off the taskbar.
                Topmost = true;
                ShowInTaskbar = false;
                ShowActivated = true;
                _isOwnerNull = Owner == null;
                // If this line throws because the workbench is unavailable, the catch swallows it,
                // and the ControlPanel clear and the title below are skipped.
                dispatcherDefault = GUI.WorkbenchSingleton.Workbench.SynchronizingObject;
                // Because ControlPanel is cleared here, every Show method adds its content only
                // after construction.
                ControlPanel.Children.Clear();
                this.Title = title;
            }
            catch { }                       
        }

        void WindowEx_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Grows the window when the first hosted control is wider or taller than ControlPanel.
            // For example, a control 200 wide in a narrower panel sets Width to 230 and right
            // margins of 390, 270 and 150 on the three buttons, plus a left margin of 150 on the
            // check box. A control 100 high in a shorter panel sets Height to 230.
            if (ControlPanel != null && ControlPanel.Children.Count > 0)
            {
                FrameworkElement frw = ControlPanel.Children[0] as FrameworkElement;
                if (frw == null)
                    return;
                double width = frw.ActualWidth;
                double height = frw.ActualHeight;

                if (width > 0 && ControlPanel.ActualWidth < width)
                {
                    this.Width = width + 30;
                    btnFirst.Margin = new Thickness(0, 5, width / 2 + 290, 5);
                    btnSecond.Margin = new Thickness(0, 5, width / 2 + 170,5);
                    btnThird.Margin = new Thickness(0, 5, width / 2 + 50,5);
                    chbIsNotShowNextTime.Margin = new Thickness(width / 2 + 50,5,0, 5);
                }

                if (height > 0 && ControlPanel.ActualHeight < height)
                {
                    this.Height = height + 130;
                }

            }
        }

        private void WindowEx_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Escape are handled the same way: either key runs the handler of the
            // focused button, so focus, not the key pressed, chooses the answer. When no button
            // has focus, nothing happens.
            if (e.Key == Key.Return || e.Key== Key.Escape)
            {
                if (btnFirst.IsFocused)
                {
                    ButtonFirstClick(btnFirst);
                }
                else if (btnSecond.IsFocused)
                {
                    ButtonSecondClick(btnSecond);
                }
                else if (btnThird.IsFocused)
                {
                    ButtonThirdClick(btnThird);
                }
            }
        }

        private void WindowEx_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                BlurEffect blurEffect = new BlurEffect();
                blurEffect.Radius = 8; //调整半径进入模糊 高斯 
                blurEffect.KernelType = KernelType.Gaussian; //调整高斯模式 
                // The blur goes on the owner, or else on the first other open window, and
                // OnClosed clears it.
                _blurredWindow = Owner;
                if (_blurredWindow == null && Application.Current != null)
                    _blurredWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w != this);
                if (_blurredWindow != null)
                    _blurredWindow.Effect = blurEffect;
                // Height is fixed at 255 on load, and WindowEx_SizeChanged can then raise it when
                // the content is taller.
                this.Height = 255;

                this.Focus();
            }
        }

        /// <summary>
        /// 置父窗体
        /// </summary>
        /// <param name="owner"></param>
        private static void UpdateOwner(Window owner,WpfMessageBox box)
        {
            // A null owner leaves Owner unset, and WindowEx_Loaded then blurs the first other open
            // window instead.
            if (owner != null)
                box.Owner = owner;
        }

        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            ButtonFirstClick(sender);
        }
        private void ButtonFirstClick(object sender)
        {
            try
            {    
                // A collapsed btnFirst, reached through Enter or Escape, sets no DialogResult but
                // still closes the box. A visible btnFirst is Yes in the two three-button types,
                // which gives true. Any other type gets false.
                if ((sender as System.Windows.Controls.Button).Visibility == Visibility.Visible)
                {
                    switch (MessageType)
                    {
                        case MessageBoxType.QuestionYesNoCancel:
                        case MessageBoxType.InputYesNoCancel:
                            this.DialogResult = true;
                            break;
                        default:
                            this.DialogResult = false;
                            break;
                    }
                }
            }
            catch { }
            // Close runs even when setting DialogResult threw, and it also covers paths that set
            // no result at all.
            this.Close();
        }

        private void btnSecond_Click(object sender, RoutedEventArgs e)
        {
            ButtonSecondClick(sender);
        }
        private void ButtonSecondClick(object sender)
        {
            try
            {
                // btnSecond is OK, Yes or the input confirm button in the two-button types, giving
                // true. It is No in the three-button types, giving false. The one-button types
                // hide btnSecond, so their false entries apply only if that button is reached
                // anyway.
                switch (MessageType)
                {
                    case MessageBoxType.QuestionYesNo:
                    case MessageBoxType.MessageOkCancel:
                    case MessageBoxType.Input:
                        this.DialogResult = true;
                        break;
                    case MessageBoxType.Default:
                    case MessageBoxType.Warn:
                    case MessageBoxType.Exception:
                    case MessageBoxType.QuestionYesNoCancel:
                    case MessageBoxType.Error:
                    case MessageBoxType.InputYesNoCancel:
                        this.DialogResult = false;
                        break;
                    default:
                        break;
                }
            }
            catch { }
            this.Close();
        }

        private void btnThird_Click(object sender, RoutedEventArgs e)
        {
            ButtonThirdClick(sender);
        }

        private void ButtonThirdClick(object sender)
        {
            try
            {
                // btnThird is Cancel or No in the two-button layouts, giving false, and the only
                // OK button in one-button layouts, giving true. In the three-button layouts it is
                // Cancel and only sets the flag that the Show method turns into null.
                switch (MessageType)
                {
                    case MessageBoxType.QuestionYesNo:
                    case MessageBoxType.MessageOkCancel:
                    case MessageBoxType.Input:
                        this.DialogResult = false;
                        break;
                    case MessageBoxType.Default:
                    case MessageBoxType.Warn:
                    case MessageBoxType.Exception:
                    case MessageBoxType.Error:
                        this.DialogResult = true;
                        break;
                    case MessageBoxType.QuestionYesNoCancel:
                        isQuestionYesNoCancel_Cancel_Clcked = true;
                        break;
                    case MessageBoxType.InputYesNoCancel:
                        isInputYesNoCancel_Cancel_Clcked = true;
                        break;
                    default:
                        break;
                }
            }
            catch { }
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // A box that closes clears the blur it applied, even while another box is still open.
            if (_blurredWindow != null)
                _blurredWindow.Effect = null;
        }
    }
    
}
