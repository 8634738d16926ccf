/*
 * Shows a progress window whose text is driven by messages from outside the process, and keeps one
 * shared instance in ProgressUI. WndProc turns a WM_COPYDATA payload into a string of bracketed
 * fields and raises it through PropertyChanged. The window's own handler splits that string and
 * either updates the name, description and percentage or closes the window. After loading, a timer
 * checks every nine seconds whether the percentage text has changed and closes the window once it
 * has not. Closing through the title-bar command records CancelStart as the start type in the
 * config service.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Windows.Shell;
using SystemCommands = Microsoft.Windows.Shell.SystemCommands;


namespace EngineBase.Services.ProgressUI
{
    /// <summary>
    /// ProgressUIWpf.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressUIWpf : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so each new window replaces the config wrapper that OnCloseWindow writes to.
        /// </summary>
        private static IConfigService _configService;
        private static ProgressUIWpf progressUI;
        /// <summary>
        /// Static: the last percentage text seen by the timer is shared by every instance and
        /// outlives a closed window.
        /// </summary>
        static string _lastDescription = "";
        public ProgressUIWpf()
        {
            InitializeComponent();
            //关闭
            this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            //最小化 
            this.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
            //绑定属性修改处理
            this.PropertyChanged += new PropertyChangedEventHandler(ProgressUIWpf_PropertyChanged);
            // A new window marks the start type Normal; only the close command changes it to
            // CancelStart.
            _configService = new ConfigServiceWrapper();
            _configService.AppStartType = SystemStartType.Normal;
        }

        #region ProgressUIWpf 响应方法绑定处理


        /// <summary>  
        /// 响应窗口的最小化命令  
        /// </summary>  
        /// <param   name="target">指示最小化命令的目标元素,这里就是ProgressUIWpf</param>  
        /// <param   name="e">可路由事件参数</param>  
        private void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        /// <summary>  
        /// 响应窗口的关闭命令  
        /// </summary>  
        /// <param   name="target">指示关闭命令的目标元素,这里就是ProgressUIWpf</param>  
        /// <param   name="e">可路由事件参数</param>  
        private void OnCloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            _configService.AppStartType = SystemStartType.CancelStart;
            SystemCommands.CloseWindow(this);
            // The shared instance is cleared after closing so callers can tell the window is gone.
            ProgressUI = null;
        }

        /// <summary>  
        /// 判断最小化命令执行的条件  
        /// </summary>  
        /// <param   name="   sender "></param>  
        /// <param   name="   e "></param>  
        private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Minimize is offered only when ResizeMode allows some resizing; with NoResize the
            // command is disabled.
            e.CanExecute = (ResizeMode != ResizeMode.NoResize);
        }
        #endregion


        /// <summary>
        /// 进度窗口实例
        /// </summary>
        public static ProgressUIWpf ProgressUI
        {
            get { return progressUI; }
            set { progressUI = value; }
        }

        /// <summary>
        /// 界面打开后启动计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded) return;
            // 0.15 minutes gives nine seconds between checks.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMinutes(0.15) };
            timer.Tick += (s, ee) =>
            {
                // If txbProgress.Text equals the value seen at the previous tick, no new
                // percentage was shown during the last interval, so AutoClose is queued at
                // ApplicationIdle priority to run after pending work. The first tick compares
                // against whatever the static field already holds, initially an empty string.
                if (_lastDescription == txbProgress.Text)
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new ThreadStart(AutoClose));
                }
                _lastDescription = txbProgress.Text;
            };
            timer.Start();
            // Stopping on Closed keeps the timer from ticking against a closed window.
            Closed += (s, ee) => timer.Stop();
            //避免切换窗口时，被遮挡
            if (Visibility == Visibility.Visible)
            {
                // The window is collapsed once loaded; the next Update makes it visible again.
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 实时消息
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case Win32API.WM_Copydata:
                    // The payload is read from lParam as COPYDATASTRUCT; dwData becomes the
                    // bracketed command code and lpData follows unchanged, so dwData 6 with lpData
                    // '[Build][Compiling][40]' gives '[6][Build][Compiling][40]'.
                    COPYDATASTRUCT mystr = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                    OnPropertyChanged(new PropertyChangedEventArgs("[" + mystr.dwData.ToString() + "]" + mystr.lpData));
                    handled = true;
                    break;
                // This message code is passed through: handled stays false and nothing is done.
                case 0x0010:
                    break;
            }
            return IntPtr.Zero;
        }

        #region PropertyChanged Events 定义

        public event PropertyChangedEventHandler PropertyChanged;//事件声明,注意是event

        /// <summary>
        /// 引发事件
        /// </summary>
        /// <param name="e"></param>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        //属性值改变时
        private void ProgressUIWpf_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //解析相关命令和参数
            string[] LstPara = e.PropertyName.Split('[', ']');
            // Splitting on both brackets leaves empty strings between fields:
            // '[6][Build][Compiling][40]' gives '', '6', '', 'Build', '', 'Compiling', '', '40',
            // '', so the command code is element 1 and the task fields sit at indices 3, 5 and 7.
            if (LstPara.Length > 1)
            {
                switch (LstPara[1])
                {
                    case "6"://指令
                        string taskName = string.Empty;
                        string taskDes = string.Empty;
                        string stepStr = string.Empty;
                        // Fewer than eight elements means the three task fields are not all
                        // present, and the update is skipped.
                        if (LstPara.Length > 7)
                        {
                            taskName = LstPara[3];
                            taskDes = LstPara[5];
                            stepStr = LstPara[7];
                            Update( taskName,  taskDes,  stepStr);
                        }
                        break;

                    // Command code 3 closes the window and clears the shared instance.
                    case "3":
                        Close();
                        ProgressUI = null;
                        break;
                }

            }
        }
        #endregion

       

        /// <summary>
        /// 进度条更新方法
        /// </summary>
        /// <param name="taskName">任务名称</param>
        /// <param name="taskDes">任务描述</param>
        /// <param name="stepStr">任务进度</param>
        public void Update(string taskName, string taskDes, string stepStr)
        {

            // step stays 0 when stepStr is not an integer; for example 'abc' hides the percentage
            // and still sets its text to '0%'.
            int step = 0;
            if (string.IsNullOrEmpty(taskName))//默认展示内容
                taskName = "当前任务进度展示...";
            // An empty description hides its text block instead of showing a blank line.
            if (string.IsNullOrEmpty(taskDes))
                txbProgressDesciption.Visibility = Visibility.Hidden;
            else
                txbProgressDesciption.Visibility = Visibility.Visible;
            if (!int.TryParse(stepStr, out step))
                txbProgress.Visibility = Visibility.Hidden;
            else
            {
                if (step < 1)
                {
                    txbProgress.Visibility = Visibility.Hidden;
                }
                else
                {
                    txbProgress.Visibility = Visibility.Visible;
                    if (step > 100)
                        txbProgress.Text = "100%";
                }
            }

            // Every update makes the window visible, undoing the collapse done on load.
            if (Visibility != Visibility.Visible)
                Visibility = Visibility.Visible;
            this.Title = taskName;
            this.txbProgressName.Text = taskName;
            this.txbProgressDesciption.Text = taskDes;
            this.txbProgress.Text = step.ToString() + "%";

        }

        public void DisposeProcessUI()
        {
            this.Close();
            ProgressUI = null;
        }

        /// <summary>
        /// 自动关闭
        /// </summary>
        private void AutoClose()
        {
            Close();
            ProgressUI = null;
        }
    }
}
