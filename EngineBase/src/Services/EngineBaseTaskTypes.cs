/*
 * Declares the types shared by the background task service and the start-up screen. These are the
 * run modes and states of a task, the task interface with its step-change callback, and the
 * asynchronous start-up task with its info event.
 */
namespace EngineBase.Services
{
    /// <summary>
    /// 后台任务进度变化事件
    /// </summary>
    public delegate void ProcessStepChangedEventHandler(object sender, ProcessStepChangedEvenArgs e);

    /// <summary>
    /// 任务运行方式
    /// </summary>
    public enum TaskItemRunTypeEnum
    {
        /// <summary>
        /// None is the zero value, so an unset TaskRunType reads as None rather than as one of the
        /// three run modes.
        /// </summary>
        None,
        MainThread,
        AnotherThrend,
        AnotherProcess
    }

    /// <summary>
    /// 任务状态
    /// </summary>
    public enum TaskItemStatusEnum
    {
        Created,
        Running,
        Finished,
        Canceled,
        ErroStop,
        Terminated
    }

    /// <summary>
    /// 任务可选运行方式的组合
    /// </summary>
    public enum EngineBaseTaskRunTypesCombination
    {
        /// <summary>
        /// All is the zero value and so the default of an unset field of this type.
        /// </summary>
        All,
        JustMainThread,
        JustAnotherThread,
        JustAnotherProcess,
        MainThreadAnotherThread,
        MainThreadAnotherProcess,
        AnotherThreadAnotherProcess
    }

    /// <summary>
    /// 进度显示操作
    /// </summary>
    public enum DisplayProgressType
    {
        Start,
        Update,
        Close,
        EndFail
    }

    /// <summary>
    /// 公共后台执行服务的任务
    /// </summary>
    public interface IEngineBaseTask
    {
        string TaskName { get; set; }
        TaskItemRunTypeEnum TaskRunType { get; set; }
        /// <summary>
        /// No setter here, so only the implementing task changes its status.
        /// </summary>
        TaskItemStatusEnum TaskStatus { get; }
        bool FinishSetting { get; }
        bool IsLastStart { get; set; }
        int ProcessStep { get; set; }
        /// <summary>
        /// A settable delegate property, not an event: assigning it replaces any earlier handler,
        /// and any holder of the task can invoke it.
        /// </summary>
        ProcessStepChangedEventHandler ProcessStepChanged { get; set; }
        void Run();
        void Cancel();
    }

    /// <summary>
    /// 启动界面异步任务的状态
    /// </summary>
    public enum AsynUIStatus
    {
        Update,
        CancelUpdate
    }

    /// <summary>
    /// 启动界面异步任务
    /// </summary>
    public interface IAsynUITask
    {
        /// <summary>
        /// Read-only, so code that holds the interface requests a stop through Cancel and then
        /// reads this flag.
        /// </summary>
        bool IsCancelTask { get; }
        string UIInfo { get; set; }
        AsynUIStatus UIStatus { get; set; }
        void Run();
        void Cancel();
        event AsynUIInfoChangedEventHandler AsynUIInfoChanged;
    }
}
