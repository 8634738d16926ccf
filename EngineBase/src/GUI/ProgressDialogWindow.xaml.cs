/*
 * Modal "please wait" window that runs a callback on its own dispatcher from a background thread,
 * then restores the parent window's opacity and closes itself. The caller must set
 * CallbackDoSomething before the window loads, and the parent window comes from the second
 * constructor. CaptionInformation writes straight into the message text block and raises
 * PropertyChanged for bindings.
 */
using System;
using System.Threading;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EngineBase.GUI
{
    /// <summary>
    /// 加载对话框界面
    /// </summary>
    public partial class ProgressDialogWindow : Window, INotifyPropertyChanged
    {
        #region 构造
        public event PropertyChangedEventHandler PropertyChanged;
        public LoadingCallback CallbackDoSomething;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public ProgressDialogWindow()
        {
            InitializeComponent();
        }
        public ProgressDialogWindow(Window window)
        {
            InitializeComponent();
            // Only this constructor sets parent, and load later changes the parent's Opacity.
            parent = window;
        }

        public void CloseWindow()
        {
            this.Close();
        }

        /// <summary>
        /// 要提示的信息
        /// </summary>
        public string CaptionInformation
        {
            set
            {
                messageBody.Text = value;
                RaisePropertyChanged("CaptionInformation");
            }
            get
            {
                return messageBody.Text;
            }
        }
        #endregion

        #region 字段
        /// <summary>
        /// 子线程
        /// </summary>
        private Thread loadingThread;
        /// <summary>
        /// 父窗体
        /// </summary>
        private Window parent;
        #endregion

        /// <summary>
        /// Starts the work on a separate thread, so the window can finish showing before the
        /// callback is marshalled back to the UI thread.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //创建子线程对象  
            loadingThread = new Thread(load);
            //设置优先级  
            loadingThread.Priority = ThreadPriority.Normal;
            //启动线程 
            loadingThread.Start();
        }

        /// <summary>
        /// Steps run in a fixed order, each with a 200 ms pause: the callback, then restoring the
        /// parent's opacity, then closing. Dispatcher.Invoke blocks this thread until each step
        /// finishes, so the window never closes before the callback returns, and at least 600 ms
        /// pass in total.
        /// </summary>
        private void load()
        {
            Thread.Sleep(200);
            this.Dispatcher.Invoke(DispatcherPriority.Normal, CallbackDoSomething);
            //休息下  
            Thread.Sleep(200);

            // 恢复窗口底层透明度
            this.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
            {
                parent.Opacity = 1;
            }));
            Thread.Sleep(200);
            this.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
            {
                this.Close();
            }));

        }
    }
}
