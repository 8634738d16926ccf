/*
 * Shows a topmost popup notice that animates into place, stays for a set time, then animates out
 * and closes itself. Show turns a loose positional argument list into typed values and hands them
 * to Show2. Show2 fills the texts, runs the entry animation on the calling thread and starts a
 * one-shot System.Threading.Timer. When the timer fires, Timer_Tick runs the exit animation and
 * closes the window. Mouse enter pauses that countdown and mouse leave restarts it. The _start
 * flag, the mode, position and duration fields and IsDisposed are shared by the entry code, the
 * timer callback and the close paths.
 */
namespace EngineBase.Services
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Controls;
    using EngineBase.Controls;
    using Microsoft.Windows.Shell;
    using System.Threading;
    using EngineBase.GUI;
    using EngineBase.Controls.PopWindow;

    /// <summary>
    /// 弹出信息窗口
    /// </summary>
    public partial class NotifyMessageWpfWindow : FloatWindow
    {
        #region 变量

        /// <summary>
        /// 显示方式
        /// </summary>
        private ShowWay _showWay = ShowWay.UpDown;
        /// <summary>
        /// 滑动状态
        /// </summary>
        private bool _start = true;
        /// <summary>
        /// 纵坐标
        /// </summary>
        private double _showYPoint = 0;
        /// <summary>
        /// 横坐标
        /// </summary>
        private double _showXPoint = 0;
        /// <summary>
        /// 显示时长
        /// </summary>
        private int _showTime = 5000;
        /// <summary>
        /// 进入显示时长
        /// </summary>
        private int _showInTime = 200;
        /// <summary>
        /// 关闭消失时长
        /// </summary>
        private int _showOutTime = 500;
        /// <summary>
        /// 处理修改资源对象
        /// </summary>
        private object _lockObj = new object();
        /// <summary>
        /// 计时器对象
        /// </summary>
        protected System.Threading.Timer _timer = null;
        /// <summary>
        /// 点击链接文字
        /// </summary>
        private string _clickTipStr = "";
        /// <summary>
        /// 窗口宽度
        /// </summary>
        private double _thisWidth = 0;
        /// <summary>
        /// 窗口高度
        /// </summary>
        private double _thisHeight = 0;
        #endregion
        /// <summary>
        /// Callback for the link; it must be assigned whenever ClickTipStr is given non-empty text,
        /// because hyperlinkClick_Click invokes it directly.
        /// </summary>
        public ClickOnTip ClickTip;
        /// <summary>
        /// Invoked from OnClosed on every close, so it must be assigned before the window can
        /// close.
        /// </summary>
        public EngineBase.Services.CloseSetModeEmptyHandle _SetModelEmpty;
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public NotifyMessageWpfWindow()
        {
            InitializeComponent();
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(NotifyMessageWpfWindow_MouseEnter);
            this.MouseLeave += new System.Windows.Input.MouseEventHandler(NotifyMessageWpfWindow_MouseLeave);
            // The timer starts disabled (due time -1); Show2 arms it only after the entry
            // animation has finished.
            _timer = new System.Threading.Timer(new System.Threading.TimerCallback(Timer_Tick));
            _timer.Change(-1, -1);
            IsDisposed = false;
            this.Topmost = true;
        }
        #endregion

        #region 属性

        /// <summary>
        /// 点击链接文字
        /// </summary>
        public string ClickTipStr
        {
            // Write-only; Show2 reads it, so it must be set before Show to take effect, and an
            // empty value hides the link.
            set { _clickTipStr = value; }
        }
        /// <summary>
        /// 标识是否销毁
        /// </summary>
        bool _isDisposed = false;
        /// <summary>
        /// Set by the close button before Close and by OnClosed; the timer callback and mouse
        /// handlers check it so they stop touching the window once it is closing.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }

        /// <summary>
        /// 信息图标
        /// </summary>
        public ImageSource InfoImage
        {
            set { this.imgInfo.Source = value; }
        }
        #endregion

        /// <summary>
        /// 点击链接按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hyperlinkClick_Click(object sender, RoutedEventArgs e)
        {
            // Runs the callback, then detaches this handler and disables the link, so one wiring
            // in Show2 yields at most one callback.
            this.ClickTip();
            this.hyperlinkClick.Click -= new RoutedEventHandler(this.hyperlinkClick_Click);
            this.hyperlinkClick.IsEnabled = false;
        }

        #region 方法

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Marking disposed before Close makes a pending Timer_Tick return early, or skip its
            // Dispatcher calls and its own Close.
            IsDisposed = true;
            this.Close();
        }

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="paramsList"></param>
        public void Show(params object[] paramsList)
        {
            // Positional arguments: 0 content, 1 title, 2 ShowWay, 3 width, 4 height, 5 entry ms,
            // 6 display ms, 7 exit ms; a null or empty list shows nothing.
            if (paramsList == null || paramsList.Length==0)
                return;
            // A title of 20 or more characters keeps its first 20 plus "...", so 25 characters
            // become 23.
            string content = paramsList[0] != null ? paramsList[0].ToString() : ""; string title = paramsList.Length > 1 && paramsList[1] != null ? (paramsList[1].ToString().Length < 20 ? paramsList[1].ToString() : paramsList[1].ToString().Substring(0, 20) + "...") : "";
            // Anything not boxed as a ShowWay falls back to UpDown; Show2 replaces the mode in any
            // case.
            ShowWay showWay = paramsList.Length > 2 && paramsList[2] != null && paramsList[2] is ShowWay ? (ShowWay)paramsList[2] : ShowWay.UpDown;
            double width = 0; double height = 0; int showInTime = 200; int showTime = 3000; int showOutTime = 500;
            // A missing or null slot takes the current size or stored duration; a value that fails
            // to parse leaves 0, which the clamping lines below replace.
            if (paramsList.Length > 3 && paramsList[3] != null)
                double.TryParse(paramsList[3].ToString(), out width);
            else
                width = this.Width;
            if (paramsList.Length > 4 && paramsList[4] != null)
                double.TryParse(paramsList[4].ToString(), out height);
            else
                height = this.Height;
            if (paramsList.Length > 5 && paramsList[5] != null)
                int.TryParse(paramsList[5].ToString(), out showInTime);
            else
                showInTime = _showInTime;
            if (paramsList.Length > 6 && paramsList[6] != null)
                int.TryParse(paramsList[6].ToString(), out showTime);
            else
                showTime = _showTime;
            if (paramsList.Length > 7 && paramsList[7] != null)
                int.TryParse(paramsList[7].ToString(), out showOutTime);
            else
                showOutTime = _showOutTime;
            // Non-positive values fall back: width "abc" parses to 0 and becomes this.Width, and
            // showTime -5 becomes _showTime, so durations stored through Show stay positive.
            width = width > 0 ? width : this.Width; height = height > 0 ? height : this.Height;
            showInTime = showInTime > 0 ? showInTime : _showInTime; showTime = showTime > 0 ? showTime : _showTime; showOutTime = showOutTime > 0 ? showOutTime : _showOutTime;
            Show2(content, title, showWay, width, height, showInTime, showTime, showOutTime);
        }

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="paramsList"></param>
        protected void Show2(string content, string title, ShowWay showWay, double width, double height, int showInTime, int showTime, int showOutTime)
        {
            // The passed mode is replaced, so the TwoWay branch runs and _showWay, which picks the
            // exit animation, is always TwoWay.
            showWay = ShowWay.TwoWay;//暂时先写定是两个

            // Without link text the link row is collapsed; otherwise the link shows the text and
            // gets a click handler that removes itself after one click.
            if (this._clickTipStr == "")
            {
                this.lblLink.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.linkRun.Text = this._clickTipStr;
                this.hyperlinkClick.Click += new RoutedEventHandler(this.hyperlinkClick_Click);
            }

            ShowInTaskbar = false;

            // Manual start location keeps WPF from placing the window, so the Top and Left the
            // caller set before showing become the resting position.
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            if (content != null) this.txbInfo.Text = content.ToString();
            // Truncated as in Show; an empty result collapses the title label instead of showing
            // it.
            string tempTitle = title.Length < 20 ? title : title.Substring(0, 20) + "...";
            if (tempTitle == null || tempTitle=="")
            {
                this.lblTitle.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.lblTitle.Visibility = System.Windows.Visibility.Visible; 
                this.lblTitle.Text = tempTitle;
                this.Title = tempTitle;
            }

            // Size is applied before positions are read, because the slide distance is derived
            // from this.Height.
            this.Width = width; this.Height = height; this._thisWidth = width; this._thisHeight = height;
            this._showInTime = showInTime; this._showTime = showTime; this._showOutTime = showOutTime;
            _showWay = showWay; _showYPoint = this.Top; _showXPoint = this.Left;
            // t starts one window height below the resting Top (Top 600, Height 100 gives 700).
            // Each step sleeps a tenth of the entry time, so about ten steps fill it: 200 ms gives
            // 20 ms steps.
            double t = _showYPoint + this.Height; int time = this._showInTime / 10;
            switch (showWay)
            {
                //渐变显示
                case ShowWay.Fade:
                    this.Top = _showYPoint; this.Left = _showXPoint; this.Opacity = 0;
                    base.Show();
                    double o = 0;
                    // These loops block the calling thread with Thread.Sleep, so Show2 returns
                    // only after the entry animation; UpdateLayout applies layout for each step
                    // before the sleep.
                    while (_start)
                    {
                        o = o + 0.1;
                        if (o >= 1)
                        {
                            o = 1;
                            _start = false;
                        }
                        this.Opacity = o;
                        this.UpdateLayout();
                        System.Threading.Thread.Sleep(time);
                    }
                    break;
                //自上向下
                case ShowWay.UpDown:
                    this.Top = _showYPoint; this.Left = _showXPoint;
                    base.Show();
                    // Slides up a tenth of the height per step: with Height 100 from 700 it goes
                    // 690, 680 and so on, and is clamped at 600, which ends the loop.
                    double uddif = this.Height / 10;//减常量
                    while (_start)
                    {
                        t = t - uddif;//t是漂移的高度
                        if (t <= _showYPoint)
                        {
                            t = _showYPoint;
                            _start = false;
                        }
                        this.Top = t; this.Left = _showXPoint;
                        this.UpdateLayout();
                        System.Threading.Thread.Sleep(time);
                    }
                    break;
                //两种方式
                case ShowWay.TwoWay:
                    // Opacity rises 0.1 and t falls a tenth of the height per step; whichever
                    // reaches its end first clears _start and stops the loop.
                    this.Opacity = 0;
                    double o2 = 0;
                    base.Show();
                    double r = this.Height / 10;
                    while (_start)
                    {
                        o2 = o2 + 0.1;
                        if (o2 >= 1)
                        {
                            o2 = 1;
                            _start = false;
                        }
                        this.Opacity = o2;

                        t = t - r;//t是漂移的高度
                        if (t <= _showYPoint)
                        {
                            t = _showYPoint;
                            _start = false;
                        }
                        this.Top = t; this.Left = _showXPoint;
                        this.UpdateLayout();

                        System.Threading.Thread.Sleep(time);
                    }
                    break;
            }
            if (content != null) this.txbInfo.Text = content.ToString();
            if (title != null)
            {
                string temptitle = title.Length < 20 ? title : title.Substring(0, 20) + "...";
                this.Title = temptitle;
            }
            // Arms the countdown once (period -1, no repeat); Timer_Tick fires on a pool thread
            // after _showTime ms unless mouse enter pauses it.
            _timer.Change(_showTime, -1);
        }

        /// <summary>
        /// 计时器触发事件
        /// </summary>
        /// <param name="obj">物件</param>
        private void Timer_Tick(object obj = null)
        {
            // The exit work is wrapped in an action for WorkbenchSingleton.SafeThreadCall;
            // property writes inside go through Dispatcher.Invoke.
            System.Action dele = () =>
            {
                if (this.IsDisposed)
                    return;
                // Disposing and nulling the timer means it fires only once, and the mouse handlers
                // return early from then on.
                _timer.Dispose();
                _timer = null;

                // Exit target is one height below the current Top, at the right edge of the work
                // area: Top 600 and Height 100 target 700.
                _showYPoint = this.Top + this.Height;
                _showXPoint = SystemParameters.WorkArea.Width - this.Width;
                double t = Top;
                // The exit delay per step is a tenth of the exit time, so 500 ms gives 50 ms
                // steps.
                int time = this._showOutTime / 10;
                // Re-arms the flag the entry loop cleared; without it the exit loops would not
                // run.
                this._start = true;
                Action<double> invokeCodeO = o =>
                {
                    this.Opacity = o;
                };
                Action<double> invokeCodeUpDown = top =>
                {
                    this.Top = top;
                    this.Left = _showXPoint;
                };
                // _lockObj keeps exit animations on this window from running at the same time.
                lock (this._lockObj)
                {
                    switch (this._showWay)
                    {
                        case ShowWay.Fade:
                            // Opacity falls 0.1 per step from 1 and is clamped at 0, which ends
                            // the loop.
                            double o = 1;
                            while (this._start)
                            {
                                o = o - 0.1;
                                if (o <= 0)
                                {
                                    o = 0;
                                    this._start = false;
                                }
                                // After a mid-animation close the UI call is skipped, but the loop
                                // keeps counting to its end.
                                if (!IsDisposed)
                                    this.Dispatcher.Invoke(invokeCodeO, o);//动画效果调整
                                System.Threading.Thread.Sleep(time);
                            }
                            break;
                        case ShowWay.UpDown:
                            // t grows a tenth of the height per step until it reaches the target
                            // below, moving the window down.
                            double upUpdif = this.Height / 10;
                            while (this._start)
                            {
                                t = t + upUpdif;
                                if (t >= this._showYPoint)
                                {
                                    t = this._showYPoint;
                                    this._start = false;
                                }
                                if (!IsDisposed)
                                    this.Dispatcher.Invoke(invokeCodeUpDown, t);
                                System.Threading.Thread.Sleep(time);
                            }
                            break;
                        // Fades and slides down together; whichever of opacity or position reaches
                        // its end first stops the loop.
                        case ShowWay.TwoWay:
                            double uudif = this.Height / 10;
                            double o2 = 1;
                            while (this._start)
                            {
                                o2 = o2 - 0.1;
                                if (o2 <= 0)
                                {
                                    o2 = 0;
                                    this._start = false;
                                }

                                t = t + uudif;
                                if (t >= this._showYPoint)
                                {
                                    t = this._showYPoint;
                                    this._start = false;
                                }
                                if (!IsDisposed)
                                {
                                    this.Dispatcher.Invoke(invokeCodeO, o2);
                                    this.Dispatcher.Invoke(invokeCodeUpDown, t);
                                }
                                System.Threading.Thread.Sleep(time);
                            }
                            break;
                    }
                    // Closes only if nothing else has; OnClosed then runs _SetModelEmpty and marks
                    // the window disposed.
                    if (!IsDisposed)
                        this.Close();
                }
            };
            // Exceptions from SafeThreadCall are swallowed so they do not escape the timer
            // callback.
            try
            {
                WorkbenchSingleton.SafeThreadCall(dele);
            }
            catch { }
        }

        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="sender">物件</param>
        /// <param name="e">事件</param>
        private void NotifyMessageWpfWindow_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving restarts the full display time, not the remainder: with _showTime 3000 the
            // window stays 3 s after the pointer leaves.
            if (this.IsDisposed == true || _timer == null)
                return;
            lock (_timer)
            {
                _timer.Change(_showTime, -1);
            }
        }

        /// <summary>
        /// 鼠标进入事件
        /// </summary>
        /// <param name="sender">物件</param>
        /// <param name="e">事件</param>
        private void NotifyMessageWpfWindow_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Entering pauses the countdown while the pointer is over the window; after the timer
            // has fired, _timer is null and this returns early.
            if (this.IsDisposed == true || _timer == null)
                return;
            lock (this._timer)
            {
                _timer.Change(-1, -1);
            }
        }
        #endregion

        #region 重写

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnClosed(EventArgs e)
        {
            // Runs before IsDisposed is set, so _SetModelEmpty must be assigned here.
            _SetModelEmpty();
            IsDisposed = true;
            base.OnClosed(e);
        }
        #endregion
    }
}
