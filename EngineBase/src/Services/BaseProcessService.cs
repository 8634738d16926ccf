/*
 * Runs background tasks with a limit on how many run at once, and sends their progress to the
 * workbench status bar or to AsynProgressUIDisplay. AddTask runs main-thread tasks directly and
 * attaches StepChanged2 to them. Other tasks join the shared static _taskList and start at once
 * only if they fall within the first MaxThreadNum entries. Each queued task reports through
 * StepChanged, which updates the status bar for steps 0 to 99. For any other step, StepChanged
 * moves the task to _finishedTaskQueue and starts waiting tasks that now fit within the limit.
 * AddTaskEventHandler and FinishTaskEventHandler let other code follow additions and completions.
 */
using System;
using System.Collections;
using System.Windows.Controls;

using EngineBase.GUI;//引擎公共服务

using System.Threading.Tasks;
using System.Windows;

namespace EngineBase.Services
{
    /// <summary>
    /// Description:公共后台执行服务
    /// </summary>
    public class BaseProcessService
    {
        /// <summary>
        /// 相当于任务+到消息队列任务执行
        /// </summary>
        public static EventHandler AddTaskEventHandler = null;
        /// <summary>
        /// 任务完成
        /// </summary>
        public static EventHandler FinishTaskEventHandler = null;
        /// <summary>
        ///     最大运行线程数
        /// </summary>
        static int _maxThreadNum = 2;
        /// <summary>
        /// Values outside 2 to 1024 are dropped without error, so setting 1 or 0 keeps the previous
        /// limit, which is 2 by default. Lowering the limit does not stop tasks that are already
        /// running.
        /// </summary>
        public static int MaxThreadNum
        {
            set
            {
                if ( value > 1 && value < 1025 )
                    _maxThreadNum = value;
            }
            get
            {
                return _maxThreadNum;
            }
        }
        /// <summary>
        ///     公共任务执行队列
        /// </summary>
        public static readonly ArrayList _taskList = new ArrayList();
        /// <summary>
        ///     公共任务 完成队列
        /// </summary>
        public static readonly ArrayList _finishedTaskQueue = new ArrayList();
        /// <summary>
        ///     添加任务
        /// </summary>
        /// <param name="engineBaseTask">后台任务信息</param>
        public static void AddTask( IEngineBaseTask engineBaseTask )
        {
            //MainWindow   左侧显示进度条
            if ( WorkbenchSingleton.Workbench != null &&
                engineBaseTask.TaskRunType != TaskItemRunTypeEnum.MainThread )
            {
                // The progress list view is created on the first background task and shown in the
                // anchor dock. Main-thread tasks skip this and report through
                // AsynProgressUIDisplay in StepChanged2.
                if ( ProgressBarListAnchorView.Instance == null )
                    ProgressBarListAnchorView.CreateInstance();
                WorkbenchSingleton.Workbench.AnchorDockWidth = 280;
                WorkbenchSingleton.Workbench.ShowView( ProgressBarListAnchorView.Instance, Orientation.Vertical, false, false);
            }

            // A task whose FinishSetting is false is neither run nor queued, although the progress
            // view above may already be shown.
            if ( engineBaseTask.FinishSetting )
            {
                //主线程任务执行
                if ( engineBaseTask.TaskRunType == TaskItemRunTypeEnum.MainThread )
                {
                    // The handler is attached before Run so that step events raised during Run are
                    // caught. Main-thread tasks never enter _taskList and do not count against
                    // MaxThreadNum.
                    engineBaseTask.ProcessStepChanged += StepChanged2;
                    engineBaseTask.Run();
                }
                else
                {
                    // _taskList holds running and waiting background tasks in arrival order, and
                    // only its first MaxThreadNum entries may run. Every access in this class goes
                    // through its SyncRoot.
                    lock ( _taskList.SyncRoot )
                    {
                        //引起进度条左侧列表：添加新任务
                        _taskList.Add( engineBaseTask );

                        #region 一次性针对大量数据初始化速度太慢的问题
                        // The event is raised inside the lock with the task as sender, so
                        // subscribers already find it in the list.
                        if ( AddTaskEventHandler != null )
                            AddTaskEventHandler( engineBaseTask, EventArgs.Empty );
                        #endregion

                        engineBaseTask.ProcessStepChanged += StepChanged;
                        // Example with the default limit of 2: the first and second tasks start at
                        // once. A third task waits in the list until StepChanged finds it among
                        // the first two entries.
                        if ( _taskList.Count <= _maxThreadNum )
                        {
                            engineBaseTask.Run();
                            // IsLastStart marks the most recently started task. StepChanged clears
                            // it on a task that ends and sets it again on the last entry within
                            // the limit.
                            engineBaseTask.IsLastStart = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 获取当前线程执行队列信息
        /// </summary>
        /// <returns></returns>
        public static object[] GetCurrentTaskQueue()
        {
            // Returns a copied array, so callers can go through it while other threads add or
            // remove tasks.
            lock ( _taskList.SyncRoot )
            {
                return _taskList.ToArray();
            }
        }
        /// <summary>
        /// 获取已完成任务队列信息
        /// </summary>
        /// <returns></returns>
        public static object[] GetFinishedTaskQueue()
        {
            lock ( _finishedTaskQueue.SyncRoot )
            {
                return _finishedTaskQueue.ToArray();
            }
        }
        /// <summary>
        ///     步骤发生变化调整
        /// </summary>
        /// <param name="sender">IEngineBaseTask任务信息</param>
        /// <param name="e">ProcessStepChangedEvenArgs步骤参数</param>
        static void StepChanged( object sender, ProcessStepChangedEvenArgs e )
        {
            IEngineBaseTask funcRoot = ( IEngineBaseTask ) sender;//_taskList[位置];
            bool startble = false;
            lock ( _taskList.SyncRoot )
            {
                if ( _taskList.Count > 0 )
                {
                    int index = _taskList.IndexOf( funcRoot );
                    startble = index == ( _maxThreadNum - 1 ) || index == _taskList.Count - 1;
                }
            }

            OperationStatus operationStatus = OperationStatus.Normal;

            // Steps 0 to 99 count as progress. Any other value, such as 100 or a negative code,
            // counts as the task ending and removes it from the queue.
            if ( e.ProcessStep < 100 && e.ProcessStep > -1 )
            {
                #region 显示进度条
                if (e.IsStatusBarVisiable)
                {
                    // The ending branch below takes this status bar lock while already holding the
                    // _taskList lock. Code that holds the status bar lock must therefore not wait
                    // for _taskList.
                    lock (WorkbenchSingleton.StatusBar.LockObject)
                    {
                        WorkbenchSingleton.SafeThreadCall<string, int, OperationStatus>(WorkbenchSingleton.StatusBar.DisplayPro, e.ProcessName, e.ProcessStep, operationStatus);
                    }
                } 
                #endregion
            }
            else
            {
                #region 进程完成或者异常终止
                funcRoot.IsLastStart = false;
                lock ( _taskList.SyncRoot )
                {
                    if ( _taskList.Count > 0 )
                    {

                        // HidePro gets null for a cancelled task, true for a finished one and
                        // false for any other status, such as ErroStop.
                        if ( funcRoot.TaskStatus == TaskItemStatusEnum.Canceled )//任务取消
                        { lock ( WorkbenchSingleton.StatusBar.LockObject ) { WorkbenchSingleton.SafeThreadCall<bool?>( WorkbenchSingleton.StatusBar.HidePro, null ); } }
                        else//任务成功结束或者异常终止
                        { lock ( WorkbenchSingleton.StatusBar.LockObject ) { WorkbenchSingleton.SafeThreadCall<bool?>( WorkbenchSingleton.StatusBar.HidePro, funcRoot.TaskStatus == TaskItemStatusEnum.Finished ); } }

                        // Only successfully finished tasks are detached here. The rescan further
                        // down detaches any Finished tasks still left in the list.
                        if ( funcRoot.TaskStatus == TaskItemStatusEnum.Finished )
                            funcRoot.ProcessStepChanged -= StepChanged;

                        //当任务完成时
                        int index = _taskList.IndexOf( funcRoot );
                        // Removing the task frees a slot before the refill loop below looks at the
                        // first MaxThreadNum entries.
                        _taskList.RemoveAt( index );     //移除任务
                        lock ( _finishedTaskQueue.SyncRoot )
                        {
                            // FinishTaskEventHandler gets the task just added as sender, while
                            // both the list lock and the finished-queue lock are held.
                            _finishedTaskQueue.Add( funcRoot );
                            if ( FinishTaskEventHandler != null )
                                FinishTaskEventHandler( _finishedTaskQueue[ _finishedTaskQueue.Count - 1 ], EventArgs.Empty );
                        }
                        IEngineBaseTask baseTask = null;
                        if ( _taskList.Count > 0 )
                        {
                            // Walks the first MaxThreadNum entries, starts any still in Created
                            // state and flags the last one within the limit. Example with a limit
                            // of 2 and the list [A running, B running, C created]: when A ends,
                            // the list becomes [B, C]. B is left alone, and C is started and, at i
                            // == 1, marked IsLastStart.
                            for ( int i = 0; i < _maxThreadNum; i++ )
                            {
                                //i= 剩余线程数执行，当只剩一条线程会继续执行，并且当未启动的线程没有了时，退出循环
                                if ( i < _taskList.Count )
                                {
                                    baseTask = ( IEngineBaseTask ) _taskList[ i ];
                                    lock ( baseTask )
                                    {
                                        if ( baseTask.TaskStatus == TaskItemStatusEnum.Created )
                                            baseTask.Run();
                                        if ( i == ( _maxThreadNum - 1 ) || i == _taskList.Count - 1 )
                                            baseTask.IsLastStart = true;
                                    }
                                }
                            }
                        }
                    }
                }

                #region 显示方式调节
                // After an ending event that has the status bar flag, the remaining queue is
                // scanned again. Errored tasks hide the progress with false, cancelled ones with
                // null, and Finished ones still attached are detached.
                if ( e.IsStatusBarVisiable )
                {
                    lock ( _taskList.SyncRoot )
                    {
                        if ( _taskList.Count == 0 )
                        {
                        }
                        else
                        {
                            for ( int i = 0; i < _taskList.Count; i++ )
                            {
                                IEngineBaseTask baseTask = null;
                                baseTask = ( IEngineBaseTask ) _taskList[ i ];
                                if ( baseTask.TaskStatus == TaskItemStatusEnum.ErroStop )//任务出错
                                { lock ( WorkbenchSingleton.StatusBar.LockObject ) { WorkbenchSingleton.SafeThreadCall<bool?>( WorkbenchSingleton.StatusBar.HidePro, false ); } }
                                else if ( baseTask.TaskStatus == TaskItemStatusEnum.Canceled )//任务取消
                                { lock ( WorkbenchSingleton.StatusBar.LockObject ) { WorkbenchSingleton.SafeThreadCall<bool?>( WorkbenchSingleton.StatusBar.HidePro, null ); } }
                                else if ( baseTask.TaskStatus == TaskItemStatusEnum.Finished )//任务成功结束
                                { baseTask.ProcessStepChanged -= StepChanged; }
                            }
                        }
                    }
                }
                #endregion
                #endregion 进程完成或者异常终止
            }
        }

        /// <summary>
        /// Handles step events of main-thread tasks through AsynProgressUIDisplay instead of the
        /// queue. Here -1 means error, -2 cancellation and 100 completion, and each of these
        /// detaches the handler so later events from that task are ignored.
        /// </summary>
        static void StepChanged2( object sender, ProcessStepChangedEvenArgs e )
        {
            IEngineBaseTask funcRoot = ( IEngineBaseTask ) sender;//_taskList[位置];

            if ( e.ProcessStep == -1 )//出错啦
            {
                AsynProgressUIDisplay.DisplayProgress( "当前任务：" + funcRoot.TaskName,
                "当前" + funcRoot.TaskName + "任务出错了！", e.ProcessStep, DisplayProgressType.Update );
                funcRoot.ProcessStepChanged -= StepChanged2;
            }
            else if ( e.ProcessStep == -2 )//任务取消
            {
                AsynProgressUIDisplay.DisplayProgress( "当前任务：" + funcRoot.TaskName,
                "当前" + funcRoot.TaskName + "任务已取消！", e.ProcessStep, DisplayProgressType.Update );
                funcRoot.ProcessStepChanged -= StepChanged2;
            }
            else if ( e.ProcessStep < 1 )
            {
                // Reached for 0 and for negative values other than -1 and -2, because those two
                // are caught above. These open the display in Start mode. Steps above 100 match no
                // branch and change nothing.
                AsynProgressUIDisplay.DisplayProgress( "当前任务：" + funcRoot.TaskName,
                "当前" + funcRoot.TaskName + "任务进度：" + e.ProcessStep + "/100", e.ProcessStep, DisplayProgressType.Start );
            }
            else if ( e.ProcessStep < 100 && e.ProcessStep > 0 )//常规进度条值更新显示
            {
                AsynProgressUIDisplay.DisplayProgress( "当前任务：" + funcRoot.TaskName,
                "当前" + funcRoot.TaskName + "任务进度：" + e.ProcessStep + "/100", e.ProcessStep, DisplayProgressType.Update );
            }
            else if ( e.ProcessStep == 100 )    //当进度等于100时
            {
                // Close mode is used only for a step of exactly 100.
                AsynProgressUIDisplay.DisplayProgress( "当前任务：" + funcRoot.TaskName,
              "当前" + funcRoot.TaskName + "任务已完成！", e.ProcessStep, DisplayProgressType.Close );

                funcRoot.ProcessStepChanged -= StepChanged2;
            }


        }
    }
}
