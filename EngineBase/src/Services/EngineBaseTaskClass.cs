/*
 * Runs one unit of work, which a subclass supplies by overriding StartThread, and then a follow-up
 * step from SecondThread, either on the caller's thread or as Tasks. Run passes _taskInfo to
 * StartThread, and the work reports progress through ProcessStep. That setter turns each value
 * into a TaskStatus, raises PropertyChanged and ProcessStepChanged, and, depending on TaskRunType,
 * schedules or calls SecondThread with _secondInfo. _taskInfo must be set before Run does
 * anything, and Cancel reaches only the token source made by the latest background Run.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using System.Windows;


namespace EngineBase.Services
{
    /// <summary>
    /// Description:公共后台执行服务:定义任务信息
    /// </summary>
    public class EngineBaseTaskClass : IEngineBaseTask, INotifyPropertyChanged
    {
        #region 任务信息

        #region 任务名称
        private string _taskName;
        /// <summary>
        /// Reads the token source made by the latest Run. The task only honours the token before it
        /// starts, so StartThread overrides must poll this to stop early.
        /// </summary>
        public bool IsCancelTask
        {
            get { return _cancelTokenSource.IsCancellationRequested; }
        }
        public string TaskName
        {
            get { return _taskName; }
            set
            {
                _taskName = value;
                // Raised on every set, even when the name is unchanged.
                OnPropertyChanged( new PropertyChangedEventArgs( "TaskName" ) );
            }
        }
        #endregion

        #region 参数信息
        /// <summary>
        /// Holds the last stored progress; starting at 0 is what lets the first positive value mark
        /// the task Running.
        /// </summary>
        protected int _processStep = 0;
        /// <summary>
        /// Passed as state to StartThread and used as Run's lock object; _secondInfo is likewise
        /// the state handed to SecondThread.
        /// </summary>
        protected object _taskInfo = null;
        protected object _secondInfo = null;
        /// <summary>
        /// Run and AddTask do nothing until _taskInfo is set; Run also locks on it.
        /// </summary>
        public bool FinishSetting { get { return _taskInfo != null; } }
        #endregion

        #region 线程信息
        /// <summary>
        /// Stays null after a MainThread run, since only the background branch of Run assigns it;
        /// _secondTask is replaced each time a follow-up is scheduled.
        /// </summary>
        protected Task _startTask = null;
        protected Task _secondTask = null;
        protected bool _isLast = false;
        /// <summary>
        /// Copied into each ProcessStepChanged event as IsStatusBarVisiable; the queue moves it
        /// between tasks.
        /// </summary>
        public bool IsLastStart
        {
            get { return _isLast; }
            set { _isLast = value; }
        }

        /// <summary>
        /// Chooses where the follow-up runs: AnotherThrend chains it in Run after StartThread,
        /// AnotherProcess chains it when progress hits an end value, and MainThread calls it inline
        /// from the ProcessStep setter.
        /// </summary>
        protected TaskItemRunTypeEnum _taskRunType = TaskItemRunTypeEnum.AnotherThrend;
        public TaskItemRunTypeEnum TaskRunType
        {
            get { return _taskRunType; }
            set { _taskRunType = value; }
        }
        #endregion

        #region 线程当前状态
        protected TaskItemStatusEnum _taskStatus;
        public TaskItemStatusEnum TaskStatus
        {
            get
            {
                return _taskStatus;
            }
        }
        private string _taskStatusStr;
        /// <summary>
        /// 任务工作状态：运行中，已取消，有错误，已完成。
        /// </summary>
        public string TaskStatusStr
        {
            get
            {
                // Created and Running both fall to the default text.
                switch ( TaskStatus )
                {
                    case TaskItemStatusEnum.Finished:
                        _taskStatusStr = "完成";
                        break;
                    case TaskItemStatusEnum.Canceled:
                        _taskStatusStr = "取消";
                        break;
                    case TaskItemStatusEnum.ErroStop:
                        _taskStatusStr = "出错了...";
                        break;
                    default:
                        _taskStatusStr = "运行...";
                        break;
                }
                return _taskStatusStr;
            }
        }
        #endregion
        #endregion

        #region 进度条操作
        /// <summary>
        /// Report progress here: 0 start, 1 to 99 progress, 100 or more finish, -1 error, -2
        /// cancel. After a cancel or error the stored value stays -2 or -1; setting 50 after a
        /// cancel stores and reports -2.
        /// </summary>
        public int ProcessStep
        {
            get
            {
                return _processStep;
            }
            set
            {
                //处理任务状态变化
                if ( value < 0 )
                {
                    // Only -1 and -2 are handled; any other negative, such as -3, changes no
                    // status and is stored as given unless the task is already Canceled or
                    // ErroStop.
                    if ( value == -1 )//出错啦
                    {
                        _taskStatus = TaskItemStatusEnum.ErroStop;
                        OnPropertyChanged( new PropertyChangedEventArgs( "TaskStatus" ) );
                        // The follow-up is chained after _startTask, so it runs only after
                        // StartThread ends; with no _startTask nothing is scheduled, and
                        // exceptions from creating the task are swallowed.
                        if ( this.TaskRunType == TaskItemRunTypeEnum.AnotherProcess )
                        {
                            try
                            {
                                //完成其他辅助信息操作
                                _secondTask = new Task( SecondThread, _secondInfo );
                                if ( _startTask != null )
                                    _startTask.ContinueWith( t => { _secondTask.Start(); } );
                            }
                            catch { }
                        }
                        else if ( this.TaskRunType == TaskItemRunTypeEnum.MainThread )
                        {
                            // Runs SecondThread synchronously on whatever thread set ProcessStep,
                            // and discards any exception it throws.
                            try
                            {
                                //完成其他辅助信息操作
                                SecondThread( _secondInfo );
                            }
                            catch { }
                        }
                    }
                    else if ( value == -2 )//任务取消
                    {
                        _taskStatus = TaskItemStatusEnum.Canceled;
                        OnPropertyChanged( new PropertyChangedEventArgs( "TaskStatus" ) );

                        // Unlike the error branch, this has no try block, so an exception while
                        // creating the follow-up task reaches the code that set ProcessStep.
                        if ( this.TaskRunType == TaskItemRunTypeEnum.AnotherProcess )//辅助进程
                        {
                            //完成其他辅助信息操作
                            _secondTask = new Task( SecondThread, _secondInfo );
                            if ( _startTask != null )
                                _startTask.ContinueWith( t => { _secondTask.Start(); } );
                        }
                        else if ( this.TaskRunType == TaskItemRunTypeEnum.MainThread )
                        {
                            try
                            {
                                //完成其他辅助信息操作

                                SecondThread( _secondInfo );
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    //任务开始状态
                    if ( _processStep == 0 && value == 0 )
                    {
                        // Example: after a cancel the stored value is -2, so setting 0 matches
                        // neither start branch and the status stays Canceled.
                        _taskStatus = TaskItemStatusEnum.Created;
                        OnPropertyChanged( new PropertyChangedEventArgs( "TaskStatus" ) );
                    }
                    else if ( _processStep == 0 && value > 0 )
                    {
                        // Because this test comes first, jumping straight from 0 to 100 only marks
                        // Running; the next value of 100 or more finds the stored 100 not below
                        // 100, so Finished is never set and no follow-up is scheduled.
                        _taskStatus = TaskItemStatusEnum.Running;
                        OnPropertyChanged( new PropertyChangedEventArgs( "TaskStatus" ) );

                    }

                    //当进度等于100时：（任务进度终点）
                    else if ( _processStep < 100 && value >= 100 )
                    {
                        //获取线程是否结束信息，然后重新调整任务信息
                        if ( _taskStatus != TaskItemStatusEnum.Canceled && _taskStatus != TaskItemStatusEnum.ErroStop )
                        {
                            // The end branch fires only when crossing 100, e.g. 50 to 100 fires
                            // but 100 to 120 does not; after a cancel it keeps Canceled yet still
                            // schedules the follow-up.
                            _taskStatus = TaskItemStatusEnum.Finished;
                            OnPropertyChanged( new PropertyChangedEventArgs( "TaskStatus" ) );
                        }

                        // For AnotherThrend this setter schedules nothing, because Run has already
                        // chained SecondThread.
                        if ( this.TaskRunType == TaskItemRunTypeEnum.AnotherProcess )//调入辅助线程处理跨界面事件
                        {
                            try
                            {
                                //完成其他辅助信息操作
                                _secondTask = new Task( SecondThread, _secondInfo );
                                if ( _startTask != null )
                                    _startTask.ContinueWith( t => { _secondTask.Start(); } );
                            }
                            catch { }
                        }
                        else if ( this.TaskRunType == TaskItemRunTypeEnum.MainThread )
                        {
                            try
                            {
                                //完成其他辅助信息操作
                                SecondThread( _secondInfo );
                            }
                            catch { }
                        }
                    }
                }

                // Canceled or ErroStop is left only by Run, which sets Running directly, or by a
                // later -1 or -2.
                if ( _taskStatus == TaskItemStatusEnum.Canceled )
                    _processStep = -2;
                else if ( _taskStatus == TaskItemStatusEnum.ErroStop )
                    _processStep = -1;
                else
                    _processStep = value;
                // Raised on every set, and ProcessStepChanged then receives the stored value, not
                // necessarily the one requested.
                OnPropertyChanged( new PropertyChangedEventArgs( "ProcessStep" ) );

                //自定义进度条显示进度
                if ( this.ProcessStepChanged != null )
                    this.ProcessStepChanged( this, new ProcessStepChangedEvenArgs( this.TaskName, this.ProcessStep, this.IsLastStart ) );
            }
        }
        #endregion

        #region 方法处理
        /// <summary>
        /// 任务开始执行
        /// </summary>
        public void Run()
        {
            if ( _taskInfo != null )
            {
                // This branch leaves _startTask and the token source as they were, so IsCancelTask
                // and Cancel act on the previous or initial source.
                if ( this.TaskRunType == TaskItemRunTypeEnum.MainThread )
                {
                    // A main-thread task runs StartThread synchronously on the caller's thread.
                    this.StartThread( _taskInfo );
                }
                else
                {
                    // A fresh source per run means an earlier Cancel does not stop the next run.
                    _cancelTokenSource = new CancellationTokenSource();
                    // Reset to true on every background run; the queue may change it afterwards.
                    this.IsLastStart = true;//初始默认为最后一个任务
                    _startTask = new Task( StartThread, _taskInfo, _cancelTokenSource.Token );
                    // Marked Running before Start, so the queue's restart loop, which starts only
                    // Created tasks, will not start it twice.
                    lock ( _taskInfo )
                    {
                        _taskStatus = TaskItemStatusEnum.Running;
                        // The lock is held only while starting and chaining, not while StartThread
                        // works.
                        _startTask.Start();
                        // This continuation runs however StartThread ends: completed, faulted or
                        // canceled.
                        if ( this.TaskRunType == TaskItemRunTypeEnum.AnotherThrend )
                        {
                            // AnotherProcess runs get their follow-up from ProcessStep instead,
                            // when progress reaches 100, -1 or -2.
                            try
                            {
                                //完成其他辅助信息操作
                                _secondTask = new Task( SecondThread, _secondInfo );
                                if ( _startTask != null )
                                    _startTask.ContinueWith( t => { _secondTask.Start(); } );
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 任务取消
        /// </summary>
        public void Cancel()
        {
            // Signals the token, then reports -2, which marks the task Canceled and notifies
            // handlers; a main-thread task also runs SecondThread here.
            _cancelTokenSource.Cancel();
            // Raised even when no run has started, in which case the initial source is canceled
            // and the next Run replaces it.
            OnPropertyChanged( new PropertyChangedEventArgs( "IsCancelTask" ) );
            this.ProcessStep = -2;
        }
        /// <summary>
        /// Initialised here so Cancel and IsCancelTask never meet a null source before the first
        /// background Run.
        /// </summary>
        CancellationTokenSource _cancelTokenSource = new CancellationTokenSource();
        #endregion

        #region 异步线程代码实现
        /// <summary>
        /// 线程执行主要功能
        /// </summary>
        /// <param name="taskInfoObj"></param>
        protected virtual void StartThread( object taskInfoObj )
        {
        } 
        #endregion

        #region 数据绑定
        #region 进度事件
        /// <summary>
        /// 进度显示
        /// </summary>
        public ProcessStepChangedEventHandler ProcessStepChanged
        { get; set; }
        #endregion

        #region 属性通知
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so other code can raise notifications; handlers run on the thread that changed
        /// the property, which is a worker thread when StartThread reports progress in the
        /// background.
        /// </summary>
        public void OnPropertyChanged( PropertyChangedEventArgs e )
        {
            if ( PropertyChanged != null )
                PropertyChanged( this, e );
        }
        #endregion
        #endregion

        /// <summary>
        /// 完成之后其他辅助信息操作
        /// </summary>
        /// <param name="secondInfoObj"></param>
        protected virtual void SecondThread( object secondInfoObj )
        {
            // The default follow-up shows a tip only after a background run has completed with
            // status Finished.
            if ( this._startTask.IsCompleted && this._taskStatus == TaskItemStatusEnum.Finished )
                NotifyMessageTipService.Tip( "操作成功", "测试操作已完成", "显示", () => { EngineBase.GUI.WorkbenchSingleton.SafeThreadCall( () => WpfMessageService.SafeThreadShowMessage( "测试点击", "测试", false, null, true ) ); } );

        }
    }
}
