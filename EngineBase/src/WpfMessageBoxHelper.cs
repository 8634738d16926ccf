/*
 * Routes message boxes through a replaceable service. WpfMessageServiceXmpl implements
 * IWpfMessageService by forwarding every call unchanged to the static WpfMessageBox.
 * WpfMessageService is the static facade callers use: it supplies default titles and resolves
 * IWpfMessageService from ServiceSingleton on every call. If nothing is registered, it registers a
 * WpfMessageServiceXmpl first. An implementation registered earlier therefore takes over every
 * dialog without any caller changing. The SafeThread variants pass through the same way and add no
 * threading of their own here.
 */
using System;
using System.Windows;
using ICSharpCode.Core;
using System.Windows.Threading;
using EngineBase.Controls;
using EngineBase.Logging;
using System.Windows.Controls;

namespace EngineBase
{
    /// <summary>
    /// Default fallback implementation. Each member passes its arguments in the same order and
    /// returns WpfMessageBox's result as is, so true, false or null mean whatever WpfMessageBox
    /// returns for them.
    /// </summary>
    public class WpfMessageServiceXmpl : IWpfMessageService
    {
        public bool? ShowMessage(string message, string title, bool twoButton = true, Window owner = null, bool show = true)
        {
            return WpfMessageBox.ShowMessage(message, title, twoButton, owner, show);
        }

        public bool? ShowMessageEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            return WpfMessageBox.ShowMessageEx(message, title, twoButton, owner);
        }

        public bool? ShowError(string message, string title, Window owner = null)
        {
            return WpfMessageBox.ShowError(message, title, owner);
        }

        public bool? ShowWarning(string message, string title, Window owner = null)
        {
            return WpfMessageBox.ShowWarning(message, title, owner);
        }

        public bool? ShowException(Exception ex, string title, Window owner = null)
        {
            return WpfMessageBox.ShowException(ex,title,  owner);
        }

        public bool? ShowQuestion(string message, string title, bool twoButton = true, Window owner = null)
        {
            return WpfMessageBox.ShowQuestion(message, title, twoButton, owner);
        }
        
        public bool? ShowQuestionEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            return WpfMessageBox.ShowQuestionEx(message, title, twoButton, owner);
        }
        
        public bool? SafeThreadShowMessage(string message, string title, bool twoButton = true, Window owner = null, bool show = true)
        {
            return WpfMessageBox.SafeThreadShowMessage(message, title, twoButton, owner, show);
        }

        public bool? SafeThreadShowMessageEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            return WpfMessageBox.SafeThreadShowMessageEx(message, title, twoButton, owner);
        }

        public bool? SafeThreadShowError(string message, string title, Window owner = null)
        {
            return WpfMessageBox.SafeThreadShowError(message, title, owner);
        }

        public bool? SafeThreadShowWarning(string message, string title, Window owner = null)
        {
            return WpfMessageBox.SafeThreadShowWarning(message, title, owner);
        }

        public bool? SafeThreadShowException(Exception ex, string title, Window owner = null)
        {
            return WpfMessageBox.SafeThreadShowException(ex, title, owner);
        }

        public bool? SafeThreadShowQuestion(string message, string title, bool twoButton = true, Window owner = null)
        {
            return WpfMessageBox.SafeThreadShowQuestion(message, title, twoButton, owner);
        }
        
        public bool? SafeThreadShowQuestionEx(string message, string title, bool twoButton = true, Window owner = null)
        {
            return WpfMessageBox.SafeThreadShowQuestionEx(message, title, twoButton, owner);
        }

        /// <summary>
        /// The two ShowInput overloads differ in where the out parameter sits and in whether a
        /// third button caption is accepted. Empty captions are forwarded as they are.
        /// </summary>
        public bool? ShowInput(out string input, string title, string message, string button1Content = "", string button2Content = "", Window owner = null)
        {
            return WpfMessageBox.ShowInput(out input, title, message, button1Content, button2Content, owner);
        }

        public bool? ShowInput(string title, string message, out string input, string button1Content = "", string button2Content = "", string button3Content = "", Window owner = null)
        {
            return WpfMessageBox.ShowInput(title, message, out input, button1Content, button2Content, button3Content, owner);
        }
    }
    
    public class WpfMessageService
    {
        /// <summary>
        /// Holds the most recently resolved service. The Service getter overwrites it on each
        /// access rather than reusing it.
        /// </summary>
        private static IWpfMessageService _service;

        /// <summary>
        /// Flow on each access: try the container lookup and swallow any exception it throws. If
        /// that leaves _service null, add a new WpfMessageServiceXmpl to the container and look it
        /// up again. When a lookup throws after an earlier success, the previously cached instance
        /// is used. The second lookup is outside the try, so a failure there propagates to the
        /// caller.
        /// </summary>
        private static IWpfMessageService Service
        {
            get
            {
                try
                {
                    _service = ServiceSingleton.GetRequiredService<IWpfMessageService>(true);
                }
                catch
                {
                    
                }
                
                if (_service ==  null)
                {
                    ((System.ComponentModel.Design.IServiceContainer)ServiceSingleton.ServiceProvider.GetService(typeof(System.ComponentModel.Design.IServiceContainer))).AddService(typeof(IWpfMessageService), new WpfMessageServiceXmpl());
                    
                    // Re-resolving after AddService makes the returned instance the one the
                    // container now holds.
                    _service = ServiceSingleton.GetRequiredService<IWpfMessageService>(true);
                }
                
                return _service;
            }
        }
        
        /// <summary>
        /// Defaults here differ by kind: errors and exceptions default to an error title, messages
        /// to a message title, questions to a question title and warnings to a warning title. The
        /// SafeThread methods below reuse the same defaults.
        /// </summary>
        public static bool? ShowException(Exception ex, string title = "错误", Window owner = null)
        {
            return Service.ShowException(ex, title, owner);
        }
        public static bool? ShowInput(string title, string message, out string input, string button1Content = "", string button2Content = "", string button3Content = "", Window owner = null)
        {
            return Service.ShowInput(title, message, out input, button1Content, button2Content,button3Content, owner);
        }

        public static bool? ShowInput(out string input, string title, string message, string button1Content = "", string button2Content = "", Window owner = null)
        {
            return Service.ShowInput(out input, title, message, button1Content, button2Content, owner);
        }

        /// <summary>
        /// The caller's incoming value of input is not passed on. It is handed over as an out
        /// argument, so it is always replaced by the dialog's result. Button captions and owner are
        /// left to the interface's defaults.
        /// </summary>
        public static bool? ShowInput(ref string input, string title, string message = "")
        {
            return Service.ShowInput(out input, title, message);
        }

        public static bool? ShowError(string message, string title = "错误", Window owner = null)
        {
            return Service.ShowError(message, title, owner);
        }

        /// <summary>
        /// Only the two ShowMessage forms forward the show flag. The Ex, question, warning and
        /// error variants have no equivalent.
        /// </summary>
        public static bool? ShowMessage(string message, string title = "消息", bool twoButton = true, Window owner = null, bool show = true)
        {
            return Service.ShowMessage(message, title, twoButton, owner, show);
        }

        public static bool? ShowMessageEx(string message, string title = "消息", bool twoButton = true, Window owner = null)
        {
            return Service.ShowMessageEx(message, title, twoButton, owner);
        }

        public static bool? ShowQuestion(string message, string title = "询问", bool twoButton = true, Window owner = null)
        {
            return Service.ShowQuestion(message, title, twoButton, owner);
        }
        
        public static bool? ShowQuestionEx(string message, string title = "询问", bool twoButton = true, Window owner = null)
        {
            return Service.ShowQuestionEx(message, title, twoButton, owner);
        }
        
        public static bool? ShowWarning(string message, string title = "警告", Window owner = null)
        {
            return Service.ShowWarning(message, title, owner);
        }
        
        /// <summary>
        /// The SafeThread facades mirror the methods above one for one and differ only in the
        /// service member they call.
        /// </summary>
        public static bool? SafeThreadShowException(Exception ex, string title = "错误", Window owner = null)
        {
            return Service.SafeThreadShowException(ex, title, owner);
        }

        public static bool? SafeThreadShowError(string message, string title = "错误", Window owner = null)
        {
            return Service.SafeThreadShowError(message, title, owner);
        }

        public static bool? SafeThreadShowMessage(string message, string title = "消息", bool twoButton = true, Window owner = null, bool show = true)
        {
            return Service.SafeThreadShowMessage(message, title, twoButton, owner, show);
        }

        public static bool? SafeThreadShowMessageEx(string message, string title = "消息", bool twoButton = true, Window owner = null)
        {
            return Service.SafeThreadShowMessageEx(message, title, twoButton, owner);
        }

        public static bool? SafeThreadShowQuestion(string message, string title = "询问", bool twoButton = true, Window owner = null)
        {
            return Service.SafeThreadShowQuestion(message, title, twoButton, owner);
        }
        
        public static bool? SafeThreadShowQuestionEx(string message, string title = "询问", bool twoButton = true, Window owner = null)
        {
            return Service.SafeThreadShowQuestionEx(message, title, twoButton, owner);
        }
        
        public static bool? SafeThreadShowWarning(string message, string title = "警告", Window owner = null)
        {
            return Service.SafeThreadShowWarning(message, title, owner);
        }
        
    }
}
