/*
 * Provides a base for startup work that runs as two background tasks in sequence and reports
 * status text through an event. Run starts StartThread and chains SecondThread to start once the
 * first task ends; subclasses override both. Setting UIInfo raises the event with the current
 * status, and Cancel signals the token and reports a cancel status.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EngineBase.Services
{
    public delegate void AsynUIInfoChangedEventHandler(object sender, AsynUIInfoChangedEvenArgs e);

    /// <summary>
    /// 异步任务界面处理类
    /// </summary>
    public class AsynUITaskClass : IAsynUITask
    {
        public AsynUITaskClass()
        {
        }

        protected object _lockObject = new object();
        protected Task _startTask = null;
        protected Task _secondTask = null;
        /// <summary>
        /// These are the initial text and status. Set UIStatus before UIInfo, because the event
        /// reports whatever status is current when the text changes.
        /// </summary>
        protected string _uiInfo = "正在启动...";
        protected AsynUIStatus _status = AsynUIStatus.Update;


        private CancellationTokenSource _cancelTokenSource = new CancellationTokenSource();

        /// <summary>
        /// 是否已经取消
        /// </summary>
        public bool IsCancelTask { get { return _cancelTokenSource.IsCancellationRequested; } }

        /// <summary>
        /// 任务开始
        /// </summary>
        public void Run()
        {
            // Each Run gets a fresh token source, which resets IsCancelTask. StartThread does not
            // receive the token, so overrides poll IsCancelTask to stop early.
            _cancelTokenSource = new CancellationTokenSource();
            _startTask = new Task(StartThread, _cancelTokenSource.Token);

            lock (_lockObject)
            {
                _startTask.Start();
                try
                {
                    _secondTask = new Task(SecondThread);
                    if (_startTask != null)
                        _startTask.ContinueWith(t =>
                        {
                                _secondTask.Start();
                        });
                }
                catch
                {
                }
            }

        }

        public string UIInfo
        {
            get
            {
                return _uiInfo;
            }
            set
            {
                _uiInfo = value;
                if (AsynUIInfoChanged != null)
                    AsynUIInfoChanged(this, new AsynUIInfoChangedEvenArgs(value, UIStatus));
            }
        }

        public AsynUIStatus UIStatus
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public void Cancel()
        {
            _cancelTokenSource.Cancel();

            // AsynUIService treats CancelUpdate as a non-update status and closes the splash
            // screen.
            if (AsynUIInfoChanged != null)
                AsynUIInfoChanged(this, new AsynUIInfoChangedEvenArgs("取消启动程序...", AsynUIStatus.CancelUpdate));
        }

        protected virtual void StartThread()
        {
        }

        protected virtual void SecondThread()
        {
        }

        /// <summary>
        /// 界面显示变化委托事件
        /// </summary>
        public event AsynUIInfoChangedEventHandler AsynUIInfoChanged;
    }

    /// <summary>
    /// 异步界面显示变化参数
    /// </summary>
    public class AsynUIInfoChangedEvenArgs : System.EventArgs
    {
        public AsynUIInfoChangedEvenArgs(string info, AsynUIStatus status)
        {
            _info = info;
            _status = status;
        }

        private AsynUIStatus _status;

        private string _info = "正在启动...";

        /// <summary>
        /// 更新界面提示内容
        /// </summary>
        public string UIInfo
        {
            get
            {
                return _info;
            }
        }

        /// <summary>
        /// 更新的UI状态
        /// </summary>
        public AsynUIStatus UIStatus
        {
            get
            {
                return _status;
            }
        }
    }
}
