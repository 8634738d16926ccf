/*
 * This is the code-behind for the dialog that MessageBox fills in and shows. The caller sets plain
 * properties (text, title, image path, button visibilities, tooltips) and write-only style
 * properties, then calls ShowDialog. The window uses itself as DataContext, starts with every
 * answer button collapsed and Result at None, and each answer button's click stores its result and
 * closes the window. On Loaded it applies non-empty tooltips, grows until its scroll area no
 * longer overflows (capped near the work area), and blurs another window. On Closed it clears that
 * window's effect, and an optional text box serves input dialogs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Grid = System.Windows.Controls.Grid;
using TextBox = System.Windows.Controls.TextBox;

namespace EngineBase.Controls
{
    /// <summary>
    /// MessageBoxWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        #region 公有变量
        /// <summary>
        /// MessageBox reads this after ShowDialog returns; it stays None unless an answer button
        /// sets it.
        /// </summary>
        public TELSAVELMessageBoxResult Result;
        #endregion

        #region 私有变量

        /// <summary>
        /// These are the growth limits for Win_Loaded, taken once at construction: 10 below the
        /// work area in each direction. For example, a 1920 by 1040 work area gives 1910 by 1030.
        /// </summary>
        private double maxWidth = SystemParameters.WorkArea.Width - 10;
        private double maxHeight = SystemParameters.WorkArea.Height - 10;

        private string _messageBoxTitle;
        private string _messageBoxText;
        private string _imageSource;
        /// <summary>
        /// This is the window whose Effect was set to the blur in Win_Loaded, kept so Win_Closed
        /// can clear it. It is null when no such window was found.
        /// </summary>
        private Window _blurredWindow;

        private string _okBtnTTip;
        private string _yesBtnTTip;
        private string _noBtnTTip;
        private string _cancelBtnTTip;

        private Visibility _OKVisibility;
        private Visibility _CancelVisibility;
        private Visibility _YesVisibility;
        private Visibility _NoVisibility;
        private Style normalButtonStyle;
        private Style notNormalButtonStyle;
        private string input;
        #endregion

        #region 公有属性
        /// <summary>
        /// The title, text, image path, tooltip and visibility properties are plain fields that
        /// raise no change notification, so a change made after the window has read them is not
        /// announced.
        /// </summary>
        public string MessageBoxTitle
        {
            get { return _messageBoxTitle; }
            set { _messageBoxTitle = value; }
        }

        public string MessageBoxText
        {
            get { return _messageBoxText; }
            set { _messageBoxText = value; }
        }

        public string ImageSource
        {
            get { return _imageSource; }
            set { _imageSource = value; }
        }

        public string OKButtonTooltip
        {
            get { return _okBtnTTip; }
            set
            {
                _okBtnTTip = value;
            }
        }
        public string YesButtonTooltip
        {
            get { return _yesBtnTTip; }
            set
            {
                _yesBtnTTip = value;
            }
        }
        public string NoButtonTooltip
        {
            get { return _noBtnTTip; }
            set
            {
                _noBtnTTip = value;
            }
        }
        public string CancelButtonTooltip
        {
            get { return _cancelBtnTTip; }
            set
            {
                _cancelBtnTTip = value;
            }
        }

        public Visibility OKButtonVisibility
        {
            get { return _OKVisibility; }
            set
            {
                _OKVisibility = value;
            }
        }

        public Visibility CancelButtonVisibility
        {
            get { return _CancelVisibility; }
            set { _CancelVisibility = value; }
        }

        public Visibility YesButtonVisibility
        {
            get { return _YesVisibility; }
            set { _YesVisibility = value; }
        }

        public Visibility NoButtonVisibility
        {
            get { return _NoVisibility; }
            set { _NoVisibility = value; }
        }

        /// <summary>
        /// This property is write-only. NormalButtonStyle applies the resource loaded as
        /// NormalButtonStyle and focuses the button, NotNormalButtonStyle applies the other style,
        /// and any other value changes nothing. The three setters below work the same way for their
        /// own buttons.
        /// </summary>
        public ButtonStyle OKButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    this.OKButton.Style = this.normalButtonStyle;
                    this.OKButton.Focus();
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    this.OKButton.Style = this.notNormalButtonStyle;
                }
            }
        }
        public ButtonStyle CancelButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    this.CancelButton.Style = this.normalButtonStyle;
                    this.CancelButton.Focus();
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    this.CancelButton.Style = this.notNormalButtonStyle;
                }
            }
        }
        public ButtonStyle YesButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    this.YesButton.Style = this.normalButtonStyle;
                    this.YesButton.Focus();
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    this.YesButton.Style = this.notNormalButtonStyle;
                }
            }
        }
        public ButtonStyle NoButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    this.NoButton.Style = this.normalButtonStyle;
                    this.NoButton.Focus();
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    this.NoButton.Style = this.notNormalButtonStyle;
                }
            }
        }

        /// <summary>
        /// The text box's Visibility is the only state behind this property. The getter is true
        /// only for Visible, so Hidden reads as false.
        /// </summary>
        private bool IsInput
        {
            get
            {
                return txbInput.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    txbInput.Visibility = Visibility.Visible;
                }
                else
                {
                    txbInput.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// This holds the input text. The code-behind only writes the constructor's prompt into it,
        /// and MessageBox.ShowInput reads it after the dialog closes.
        /// </summary>
        public string Input
        {
            get
            {
                return this.input;
            }
            set
            {
                this.input = value;
            }
        }
        #endregion

        #region 构造函数
        public MessageBoxWindow(bool isInput=false)
        {
            // InitializeComponent must run first, because IsInput touches txbInput and
            // FindResource looks up resources, both of which it sets up.
            InitializeComponent();

            IsInput = isInput;
            // This is the prompt text; double-clicking the text box selects all of it, so typing
            // replaces it.
            Input = "双击开始输入";

            // The window is its own DataContext, so the public properties above are what it
            // exposes to its markup.
            this.DataContext = this;

            MessageBoxTitle = "消息提示";

            // All answer buttons start collapsed, so the caller must make at least one visible;
            // MessageBox always does.
            OKButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            YesButtonVisibility = Visibility.Collapsed;
            NoButtonVisibility = Visibility.Collapsed;

            // FindResource throws if a key is missing, and "as Style" gives null if the resource
            // is not a Style. The ButtonStyle setters apply whatever these fields hold.
            this.normalButtonStyle = this.FindResource("NormalButtonStyle") as Style;
            this.notNormalButtonStyle = this.FindResource("NotNormalButtonStyle") as Style;

            Result = TELSAVELMessageBoxResult.None;
        }
        #endregion

        #region 小控件方法
        /// <summary>
        /// 顶部标题鼠标拖拽事件
        /// </summary>
        private void OnMouseLeftButtonDownAtTitle(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which is the case inside this handler.
            this.DragMove();
        }

        /// <summary>
        /// OK按钮点击事件
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.OK;
            this.Close();
        }

        /// <summary>
        /// Yes按钮点击事件
        /// </summary>
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.Yes;
            this.Close();
        }

        /// <summary>
        /// No按钮点击事件
        /// </summary>
        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.No;
            this.Close();
        }

        /// <summary>
        /// Cancel按钮点击事件
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 单击关闭窗体按钮后，关闭窗体事件
        /// </summary>
        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            // The close button sets None explicitly, the same value the constructor starts with,
            // so closing means no answer.
            Result = TELSAVELMessageBoxResult.None;
            Close();
        }

        /// <summary>
        /// 点击最小化按钮后的事件
        /// </summary>
        private void MinWindowButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// 窗口加载成功后事件
        /// </summary>
        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                try
                {
                    // Tooltips are applied only when non-empty, so the empty defaults passed by
                    // MessageBox leave a button without one.
                    if (!string.IsNullOrEmpty(OKButtonTooltip))
                        OKButton.ToolTip = OKButtonTooltip;
                    if (!string.IsNullOrEmpty(YesButtonTooltip))
                        YesButton.ToolTip = YesButtonTooltip;
                    if (!string.IsNullOrEmpty(NoButtonTooltip))
                        NoButton.ToolTip = NoButtonTooltip;
                    if (!string.IsNullOrEmpty(CancelButtonTooltip))
                        CancelButton.ToolTip = CancelButtonTooltip;

                    // The window grows until the scroll viewer no longer overflows: each pass adds
                    // the current overflow and re-runs layout, because the new layout can leave a
                    // different overflow. Example: Width 400 with ScrollableWidth 120 becomes 520,
                    // and if 30 remains after layout, 550. Exceeding maxWidth clamps the width and
                    // stops the loop.
                    while (scrInfo.ScrollableWidth > 0)
                    {
                        this.Width += scrInfo.ScrollableWidth;
                        if (Width > maxWidth)
                        {
                            Width = maxWidth;
                            break;
                        }
                        this.UpdateLayout();
                    }
                    // Height is settled after width, so it is measured at the final width, with
                    // the same clamp against maxHeight.
                    while (scrInfo.ScrollableHeight > 0)
                    {
                        this.Height += scrInfo.ScrollableHeight;
                        if (Height > maxHeight)
                        {
                            Height = maxHeight;
                            break;
                        }
                        this.UpdateLayout();
                    }

                    // The owner, or else the first other open window, is blurred with radius 6
                    // while the dialog is open. Any exception in this handler is swallowed, so the
                    // dialog still opens at whatever size it had reached.
                    BlurEffect effect = new BlurEffect();
                    effect.Radius = 6;
                    effect.KernelType = KernelType.Gaussian;
                    _blurredWindow = Owner;
                    // Without an owner, the first other window in Application.Current.Windows is
                    // taken, which need not be the active one.
                    if (_blurredWindow == null && Application.Current != null)
                        _blurredWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w != this);
                    if (_blurredWindow != null)
                        _blurredWindow.Effect = effect;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// 窗口关闭后事件
        /// </summary>
        private void Win_Closed(object sender, EventArgs e)
        {
            // This clears any effect on the window blurred in Win_Loaded, not only that blur.
            // Failures are ignored.
            try
            {
                if (_blurredWindow != null)
                    _blurredWindow.Effect = null;
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// A double-click focuses the text box and selects all its text, so the first keystroke
        /// replaces the prompt set in the constructor.
        /// </summary>
        private void txbInput_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((TextBox)sender).Focus();
            ((TextBox)sender).SelectAll();
        }
    }
}
