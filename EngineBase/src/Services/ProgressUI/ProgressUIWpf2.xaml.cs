/*
 * Shows a progress window driven by messages from another process and keeps the current instance
 * in the static ProgressUI property. WndProc turns a WM_COPYDATA message into a PropertyChanged
 * event whose name is the bracketed dwData followed by the payload. ProgressUIWpf2_PropertyChanged
 * splits that name on brackets, passes code 6 fields to Update and closes on code 3. Update fills
 * the texts and bar and makes the window visible, since Window_Loaded collapses it at first. A
 * DispatcherTimer closes the window once the percentage text stops changing, and every close path
 * sets ProgressUI to null.
 */
namespace EngineBase.Services.ProgressUI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Windows.Shell;
    using System.Windows.Interop;
    using System.Runtime.InteropServices;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Media;
    using EngineBase.GUI;
    using SystemCommands = Microsoft.Windows.Shell.SystemCommands;

    /// <summary>
    /// 进度条窗口封装类
    /// </summary>
    public partial class ProgressUIWpf2 : Window, INotifyPropertyChanged
    {
        #region Property

        /// <summary>
        /// 启动器类型
        /// </summary>
        private static IConfigService _configService;

        /// <summary>
        /// 进度条窗口
        /// </summary>
        private static ProgressUIWpf2 progressUI;
        #endregion
        #region Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProgressUIWpf2()
        {
            InitializeComponent();
            // The title-bar close and minimize commands go to the handlers below; minimize is
            // offered only when ResizeMode is not NoResize.
            this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
            this.PropertyChanged += new PropertyChangedEventHandler(ProgressUIWpf2_PropertyChanged);

            // The config service is static and replaced on each construction; AppStartType starts
            // as Normal here.
            _configService = new ConfigServiceWrapper();
            _configService.AppStartType = SystemStartType.Normal;
        }
        #endregion
        #region Method

        /// <summary>
        /// 最小化窗口
        /// </summary>
        /// <param name="target">对象</param>
        /// <param name="e">事件</param>
        private void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        /// <param name="target">对象</param>
        /// <param name="e">事件</param>
        private void OnCloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            // Only this user close records CancelStart; AutoClose, DisposeProcessUI and code 3
            // close without touching AppStartType.
            _configService.AppStartType = SystemStartType.CancelStart;
            SystemCommands.CloseWindow(this);
            ProgressUI = null;
        }             
        #endregion

        private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.ResizeMode != System.Windows.ResizeMode.NoResize;
        }



        /// <summary>
        /// 获取或设置进度条窗口
        /// </summary>
        public static ProgressUIWpf2 ProgressUI
        {
            get { return progressUI; }
            set { progressUI = value; }
        }



        #region 事件

        /// <summary>
        /// 窗口加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                DispatcherTimer timer = new DispatcherTimer();
                // 0.15 minutes is 9 s. A tick closes the window when the percentage text equals
                // the value seen on the previous tick, so it closes about 9 to 18 s after the last
                // change.
                timer.Interval = TimeSpan.FromMinutes(0.15);//2*9=18秒
                timer.Tick += new EventHandler((s, ee) =>
                {
                    if (_lastDescription == this.txbProgress.Text)//原步长
                    {
                        // AutoClose is queued at ApplicationIdle priority rather than run inside
                        // the tick.
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new System.Threading.ThreadStart(AutoClose));
                    }
                    // _lastDescription is static, so this comparison is shared by every instance
                    // of the window.
                    _lastDescription = this.txbProgress.Text;
                });
                timer.Start();
                // Stopping on Closed keeps the timer from ticking against a closed window.
                this.Closed += (cs, ce) => timer.Stop();

                // The window stays collapsed until the first Update makes it visible.
                if (this.Visibility == System.Windows.Visibility.Visible)
                    this.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 窗口过程函数,用于处理下位程序发过来的消息.
        /// </summary>
        /// <param name="hwnd">窗口句柄</param>
        /// <param name="msg">信息</param>
        /// <param name="wParam">第一个消息参数</param>
        /// <param name="lParam">第二个消息参数</param>
        /// <param name="handled">操作标识</param>
        /// <returns>若为零，句柄不处理消息并执行默认操作；若为非零，句柄处理任何传递的信息，值将返回给系统</returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // For WM_COPYDATA, dwData becomes the bracketed code and lpData the rest: dwData 6
                // with "[Load][Reading][40]" raises "[6][Load][Reading][40]". IntPtr.Zero is
                // returned in every case.
                case Win32API.WM_Copydata:
                    COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                    this.OnPropertyChanged(new PropertyChangedEventArgs("[" + cds.dwData.ToString() + "]" + cds.lpData));
                    handled = true;
                    break;

                case (int)WM.CLOSE:
                    break;
                default:
                    break;
            }

            return IntPtr.Zero;
        }
        #endregion

        #region INotifyPropertyChanged 成员

        /// <summary>
        /// 针对UI更新非模式对话框
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)                PropertyChanged(this, e);
        }
        private void ProgressUIWpf2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Splitting "[6][Load][Reading][40]" on both brackets gives nine parts: index 1 is the
            // code and 3, 5 and 7 are task name, description and step. Code 6 needs more than
            // seven parts; other codes are ignored.
            string[] temp = e.PropertyName.Split('[', ']');
            if (temp.Length > 1)
            {
                switch (temp[1])
                {
                    case "6":
                        if (temp.Length > 7)
                        {
                            string strTaskName = temp[3];
                            string strTaskDes = temp[5];
                            string strStep = temp[7];
                            Update(strTaskName, strTaskDes, strStep);
                        }
                        break;
                    case "3":
                        this.Close();
                        ProgressUI = null;
                        break;
                }
            }
        }

        #endregion
        #region 公共方法

        /// <summary>
        /// 修改进度
        /// </summary>
        /// <param name="taskName">任务名</param>
        /// <param name="taskDes">任务描述</param>
        /// <param name="stepStr">步长</param>
        public void Update(string taskName, string taskDes, string stepStr)
        {
            int step = 0;
            // An empty name gets a default title; an empty description hides its text block.
            if (string.IsNullOrEmpty(taskName)) taskName = "当前任务进度展示...";
            if (string.IsNullOrEmpty(taskDes))
                this.txbProgressDesciption.Visibility = Visibility.Hidden;
            else
                this.txbProgressDesciption.Visibility = Visibility.Visible;
            // A step that fails to parse or is below 1 hides the percentage, and one above 100 is
            // clamped to 100. The text is still set below, so "abc" gives a hidden "0%".
            if (!int.TryParse(stepStr, out step))
                this.txbProgress.Visibility = Visibility.Hidden;
            else
            {
                if (step < 1)
                {
                    this.txbProgress.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.txbProgress.Visibility = Visibility.Visible;
                    if (step > 100) { this.txbProgress.Text = "100%"; step = 100; }
                }
            }
            if (this.Visibility != System.Windows.Visibility.Visible)
                this.Visibility = Visibility.Visible;
            this.Title = taskName;
            this.txbProgressName.Text = taskName;
            this.txbProgressDesciption.Text = taskDes;
            this.txbProgress.Text = step.ToString() + "%";
            try
            {
                // The bar width is the step's share of the window width: step 25 on a 400-wide
                // window gives 100. Exceptions from these two writes are swallowed.
                this.bdProgress.Width = step * this.Width / 100;
                this.pbProgress.Value = step;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 销毁进度对象
        /// </summary>
        public void DisposeProcessUI()
        {
            this.Close();
            // Clearing the static reference keeps callers from reaching this closed instance
            // through ProgressUI.
            ProgressUI = null;
        }

        private void AutoClose()
        {
            this.Close();
            ProgressUI = null;
        }
        #endregion
        // < summary >
        // 存储最后查询的描述，用作判断是否启动服务
        // </ summary >
        private static string _lastDescription = "";
    }
}
