/*
 * Shows a modal message dialog built on MessageBoxWindow and hands back which button closed it.
 * Every Show overload and ShowInput follow the same path. They create the window on the WPF
 * dispatcher thread when an Application exists, or else on the calling thread. They copy text,
 * caption, icon path, button visibility, tooltips and default-button styling onto the window, then
 * run ShowDialog the same way and return window.Result once it has closed. The overloads differ
 * only in how many of those settings they make, and the rest keep the window constructor's
 * defaults. GetBitmapSource turns the image enum into the pack URI string that the window receives
 * as ImageSource.
 */
using System.Windows;

namespace EngineBase.Controls
{
    /// <summary>
    /// 自定义MessageBox类
    /// </summary>
    public class MessageBox
    {
        #region 重载了五种Show方法

        /// <summary>
        /// 自定义MessageBox方法只显示一个信息
        /// </summary>
        /// <param name="cmessageBoxText">信息文本</param>
        /// <returns>返回单件的值的结果</returns>
        public static TELSAVELMessageBoxResult Show(string cmessageBoxText)
        {
            // The window is held in a typed null local so the lambdas below can assign and read
            // it. When Application.Current exists, the window is built through its Dispatcher,
            // which ties it to the UI thread. Without one it is built on the calling thread, and
            // WPF then requires that thread to be STA.
            var window = null as MessageBoxWindow;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window = new MessageBoxWindow());
            else
                window = new MessageBoxWindow();
            // These are plain setters with no change notification, so every value is assigned here
            // before the dialog is shown, not after.
            window.MessageBoxText = cmessageBoxText;
            // The constructor collapses all four answer buttons, so this one-argument form turns
            // on OK only. It leaves ImageSource null and keeps the constructor's default title.
            window.OKButtonVisibility = Visibility.Visible;

            // Dispatcher.Invoke runs synchronously and ShowDialog blocks until the window closes,
            // so the caller is held here until the user answers. Result is therefore final when it
            // is read below.
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window.ShowDialog());
            else
                window.ShowDialog();
            // Result is OK after the OK button. It is None if the window was closed by its close
            // button or any other route that sets no answer, because the constructor starts it at
            // None.
            return window.Result;
        }

        /// <summary>
        /// 自定义MessageBox方法显示一个信息和标题 
        /// </summary>
        /// <param name="cmessageBoxText">信息文本</param>
        /// <param name="caption">标题</param>
        /// <returns>返回单件的值的结果</returns>
        public static TELSAVELMessageBoxResult Show(string cmessageBoxText, string caption)
        {
            // The creation and showing path is identical to the one-argument overload; only the
            // caption is added.
            var window = null as MessageBoxWindow;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window = new MessageBoxWindow());
            else
                window = new MessageBoxWindow();
            window.MessageBoxText = cmessageBoxText;
            // A null caption replaces the constructor's default title with null rather than
            // keeping it.
            window.MessageBoxTitle = caption;
            window.OKButtonVisibility = Visibility.Visible;

            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window.ShowDialog());
            else
                window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// 自定义MessageBox方法显示一个信息和一个按钮
        /// </summary>
        /// <param name="cmessageBoxText">信息文本</param>
        /// <param name="CMessageBoxButton">多个枚举：OK，OKCancel,YesNO,YesNoCancel各自代表几个按钮</param>
        /// <returns>返回单件的值的结果</returns>
        public static TELSAVELMessageBoxResult Show(string cmessageBoxText, TELSAVELMessageBoxButton CMessageBoxButton)
        {
            // This overload picks the button set but keeps the default title and no image.
            var window = null as MessageBoxWindow;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window = new MessageBoxWindow());
            else
                window = new MessageBoxWindow();
            window.MessageBoxText = cmessageBoxText;

            // Each case only switches buttons on and never switches any off, because the
            // constructor has already collapsed all four. For example, YesNoCancel shows Yes, No
            // and Cancel, while OK stays collapsed.
            switch (CMessageBoxButton)
            {
                case TELSAVELMessageBoxButton.OK:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.OKCancel:
                    window.OKButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNO:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNoCancel:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                // This branch is reached for any value outside the four named members, such as an
                // integer cast to the enum. Falling back to OK keeps at least one answer button
                // visible, so the dialog can still be answered.
                default:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
            }
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window.ShowDialog());
            else
                window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// 自定义MessageBox方法显示一个信息，标题和按钮
        /// </summary>
        /// <param name="cmessageBoxText">信息文本</param>
        /// <param name="caption">标题</param>
        /// <param name="CMessageBoxButton">多个枚举：OK，OKCancel,YesNO,YesNoCancel各自代表几个按钮</param>
        /// <returns>返回单件的值的结果</returns>
        public static TELSAVELMessageBoxResult Show(string cmessageBoxText, string caption, TELSAVELMessageBoxButton CMessageBoxButton)
        {
            // This overload follows the same creation path and sets both the caption and the
            // button set, but no image, so ImageSource stays null.
            var window = null as MessageBoxWindow;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window = new MessageBoxWindow());
            else
                window = new MessageBoxWindow();
            window.MessageBoxText = cmessageBoxText;
            window.MessageBoxTitle = caption;

            switch (CMessageBoxButton)
            {
                case TELSAVELMessageBoxButton.OK:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.OKCancel:
                    window.OKButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNO:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNoCancel:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                default:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
            }

            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window.ShowDialog());
            else
                window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// 自定义MessageBox方法显示一个信息，标题，按钮，和图片
        /// </summary>
        /// <param name="cmessageBoxText">信息文本</param>
        /// <param name="caption">标题</param>
        /// <param name="CMessageBoxButton">多个枚举：OK，OKCancel,YesNO,YesNoCancel各自代表几个按钮</param>
        /// <param name="CMessageBoxImage">多个枚举：Error，None，Question，Warning，Message表示几种图片</param>
        /// <returns>返回单件的值的结果</returns>
        public static TELSAVELMessageBoxResult Show(string cmessageBoxText, string caption, TELSAVELMessageBoxButton CMessageBoxButton, TELSAVELMessageBoxImage CMessageBoxImage)
        {
            // This overload adds an icon to the caption and button settings; the button switch
            // below is the same as in the shorter overloads.
            var window = null as MessageBoxWindow;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window = new MessageBoxWindow());
            else
                window = new MessageBoxWindow();
            window.MessageBoxText = cmessageBoxText;
            window.MessageBoxTitle = caption;
            // GetBitmapSource yields a pack URI string, or null for None, in which case the window
            // gets no image path.
            window.ImageSource = GetBitmapSource(CMessageBoxImage);

            switch (CMessageBoxButton)
            {
                case TELSAVELMessageBoxButton.OK:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.OKCancel:
                    window.OKButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNO:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNoCancel:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                default:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
            }

            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window.ShowDialog());
            else
                window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// 自定义MessageBox方法显示一个信息，标题，按钮，图片，和默认的按钮
        /// </summary>
        /// <param name="cmessageBoxText">信息文本</param>
        /// <param name="caption">标题</param>
        /// <param name="CMessageBoxButton">多个枚举：OK，OKCancel,YesNO,YesNoCancel各自代表几个按钮</param>
        /// <param name="CMessageBoxImage">多个枚举：Error，None，Question，Warning，Message表示几种图片</param>
        /// <param name="CMessageBoxDefaultButton">指定对话框的默认按钮。</param>
        /// <returns>返回单件的值的结果</returns>
        public static TELSAVELMessageBoxResult Show(string cmessageBoxText, string caption, TELSAVELMessageBoxButton CMessageBoxButton,
            TELSAVELMessageBoxImage CMessageBoxImage, TELSAVELMessageBoxDefaultButton CMessageBoxDefaultButton, string info1 = "",
            string info2 = "", string info3 = "", string info4 = "")
        {
            // This is the fullest overload: it adds per-button tooltips and a default button on
            // top of the image and caption. The four optional strings feed the tooltips in the
            // order OK, Yes, No, Cancel, which is not the button-set order.
            var window = null as MessageBoxWindow;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window = new MessageBoxWindow());
            else
                window = new MessageBoxWindow();
            window.MessageBoxText = cmessageBoxText;
            window.MessageBoxTitle = caption;
            // The icon is resolved the same way as in the four-argument overload.
            window.ImageSource = GetBitmapSource(CMessageBoxImage);

            switch (CMessageBoxButton)
            {
                case TELSAVELMessageBoxButton.OK:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.OKCancel:
                    window.OKButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNO:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNoCancel:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                default:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
            }
            // Empty strings, which are the defaults, are skipped when the window loads, so only
            // non-empty info values become tooltips. Example: info1 "Save" and info4 "Discard"
            // give OK and Cancel tooltips, while Yes and No get none.
            window.OKButtonTooltip = info1;
            window.YesButtonTooltip = info2;
            window.NoButtonTooltip = info3;
            window.CancelButtonTooltip = info4;
            // Unlike the plain fields above, these setters write each button's Style directly and
            // call Focus. Each named case gives the chosen button the normal style and focus, and
            // gives the other three the other style.
            switch (CMessageBoxDefaultButton)
            {
                case TELSAVELMessageBoxDefaultButton.OK:
                    // With OK as the default, OK gets the normal style and keyboard focus, and
                    // Cancel, Yes and No get the other style.
                    window.OKButtonStyle = ButtonStyle.NormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    break;
                case TELSAVELMessageBoxDefaultButton.Cancel:
                    window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    break;
                case TELSAVELMessageBoxDefaultButton.Yes:
                    window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    break;
                case TELSAVELMessageBoxDefaultButton.No:
                    window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NormalButtonStyle;
                    break;
                // None, and any value not listed, leaves every button's Style untouched and moves
                // no focus.
                case TELSAVELMessageBoxDefaultButton.None:
                    break;
            }
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window.ShowDialog());
            else
                window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// This works like the fullest Show overload, with four differences. The window is
        /// constructed in input mode, the icon is always the input image, and the default button
        /// falls back to Cancel when not given. The text read from the window is also returned
        /// through input.
        /// </summary>
        public static TELSAVELMessageBoxResult ShowInput(string cmessageBoxText, string caption,
            TELSAVELMessageBoxButton CMessageBoxButton,
            out string input, TELSAVELMessageBoxDefaultButton CMessageBoxDefaultButton = TELSAVELMessageBoxDefaultButton.Cancel,
            string info1 = "", string info2 = "", string info3 = "", string info4 = "")
        {
            // Passing true to the constructor makes the window show its text box.
            var window = null as MessageBoxWindow;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window = new MessageBoxWindow(true));
            else
                window = new MessageBoxWindow(true);
            window.MessageBoxText = cmessageBoxText;
            window.MessageBoxTitle = caption;
            // The image is fixed to Input here, regardless of the button set.
            window.ImageSource = GetBitmapSource(TELSAVELMessageBoxImage.Input);

            switch (CMessageBoxButton)
            {
                case TELSAVELMessageBoxButton.OK:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.OKCancel:
                    window.OKButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNO:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    break;
                case TELSAVELMessageBoxButton.YesNoCancel:
                    window.YesButtonVisibility = Visibility.Visible;
                    window.NoButtonVisibility = Visibility.Visible;
                    window.CancelButtonVisibility = Visibility.Visible;
                    break;
                default:
                    window.OKButtonVisibility = Visibility.Visible;
                    break;
            }
            // Tooltips map to buttons in the same OK, Yes, No, Cancel order as in the fullest Show
            // overload.
            window.OKButtonTooltip = info1;
            window.YesButtonTooltip = info2;
            window.NoButtonTooltip = info3;
            window.CancelButtonTooltip = info4;
            switch (CMessageBoxDefaultButton)
            {
                case TELSAVELMessageBoxDefaultButton.OK:
                    window.OKButtonStyle = ButtonStyle.NormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    break;
                case TELSAVELMessageBoxDefaultButton.Cancel:
                    window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    break;
                case TELSAVELMessageBoxDefaultButton.Yes:
                    window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    break;
                case TELSAVELMessageBoxDefaultButton.No:
                    window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                    window.NoButtonStyle = ButtonStyle.NormalButtonStyle;
                    break;
                case TELSAVELMessageBoxDefaultButton.None:
                    break;
            }
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => window.ShowDialog());
            else
                window.ShowDialog();
            // input is read only after ShowDialog has returned, so it reflects the window's Input
            // at closing. If nothing changed it, it is still the prompt text the constructor put
            // there. It is assigned whichever button closed the dialog, including Cancel or None.
            input = window.Input;
            return window.Result;
        }
        #endregion

        #region 把CMessageBoxImage(枚举类型表示图片的种类) 转换成图片资源路径

        /// <summary>
        /// 把CMessageBoxImage(枚举类型表示图片的种类) 转换成图片资源路径
        /// </summary>
        /// <param name="CMessageBoxImage"></param>
        /// <returns>返回图片的资源路径</returns>
        private static string GetBitmapSource(TELSAVELMessageBoxImage CMessageBoxImage)
        {
            // bitmap starts as null, so None and any unlisted value return null and the window
            // gets no image path.
            string bitmap = null;
            switch (CMessageBoxImage)
            {
                case TELSAVELMessageBoxImage.Error:
                    // These are pack URIs naming image resources inside the EngineBase assembly;
                    // they are returned as strings and nothing is loaded here.
                    bitmap = "pack://application:,,,/EngineBase;Component/Images/error.png";
                    break;

                case TELSAVELMessageBoxImage.None:
                    break;

                case TELSAVELMessageBoxImage.Question:
                    bitmap = "pack://application:,,,/EngineBase;Component/Images/question.png";
                    break;

                case TELSAVELMessageBoxImage.Warning:
                    bitmap = "pack://application:,,,/EngineBase;Component/Images/warning.png";
                    break;

                case TELSAVELMessageBoxImage.Message:
                    bitmap = "pack://application:,,,/EngineBase;Component/Images/message.png";
                    break;

                case TELSAVELMessageBoxImage.Input:
                    bitmap = "pack://application:,,,/EngineBase;Component/Images/input.png";
                    break;
            }
            return bitmap;
        }

        #endregion

    }
}
