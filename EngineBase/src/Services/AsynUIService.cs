/*
 * Keeps a static list of asynchronous startup tasks and relays each task's status messages to the
 * splash screen. AddTask records the task, raises AddTaskEventHandler, subscribes to its info
 * changes and starts it, all under the list's lock. Update messages change the splash text, and
 * any other status closes the splash screen.
 */
using System;
using System.Linq;
using System.Collections;
using EngineBase.GUI;
using System.Threading;

namespace EngineBase.Services
{
    /// <summary>
    /// 异步任务显示服务,用于异步UI显示
    /// </summary>
    public class AsynUIService
    {
        public static readonly ArrayList _taskList = new ArrayList();
        public static System.EventHandler AddTaskEventHandler;
        public static System.EventHandler FinishTaskEventHandler;

        private delegate void DisposeSplashScreen();

        private delegate void SetSplashInfoDElegate(string info);

        private static System.Threading.Thread mainThread;

        /// <summary>
        /// 检查是否由该线程派生
        /// </summary>
        /// <returns></returns>
        private static bool CheckAccess()
        {
            return mainThread == System.Threading.Thread.CurrentThread;
        }

        public static bool InvokeRequired
        {
            get
            {
                // With a splash screen present, mainThread is first set to the calling thread and
                // then compared with it, so the result is true; without a splash screen it is
                // false.
                if (GUI.SplashScreenWpf.SplashScreen != null)
                {
                    mainThread = System.Threading.Thread.CurrentThread;
                    return CheckAccess();
                }
                return false;
            }
        }

        /// <summary>
        /// 添加异步任务
        /// </summary>
        /// <param name="uiTask"></param>
        public static void AddTask(IAsynUITask uiTask)
        {
            lock (_taskList.SyncRoot)
            {
                _taskList.Add(uiTask);

                if (AddTaskEventHandler != null)
                    AddTaskEventHandler(uiTask, EventArgs.Empty);

                uiTask.AsynUIInfoChanged += new AsynUIInfoChangedEventHandler(uiTask_AsynUIInfoChanged);

                // Run is called while the lock is held, so other AddTask and GetCurrentTaskQueue
                // callers wait until it returns.
                uiTask.Run();
            }

        }

        static void uiTask_AsynUIInfoChanged(object sender, AsynUIInfoChangedEvenArgs e)
        {
            // Messages are dropped once the splash screen is gone or its DialogResult has been
            // set.
            if (SplashScreenWpf.SplashScreen != null && !SplashScreenWpf.SplashScreen.DialogResult.HasValue)
            {
                if (e.UIStatus == AsynUIStatus.Update)
                {
                    // The splash screen's LockObject serializes text changes and disposal coming
                    // from different task threads.
                    Monitor.Enter(SplashScreenWpf.SplashScreen.LockObject);
                    if (InvokeRequired)
                    {
                        SplashScreenWpf.SplashScreen.Dispatcher.Invoke(new SetSplashInfoDElegate(SplashScreenWpf.SplashScreen.SetSplashInfo), e.UIInfo);
                    }
                    else
                        SplashScreenWpf.SplashScreen.SetSplashInfo(e.UIInfo);
                    Monitor.Exit(SplashScreenWpf.SplashScreen.LockObject);
                }
                else
                {
                    Monitor.Enter(SplashScreenWpf.SplashScreen.LockObject);
                    if (InvokeRequired)
                    {
                        SplashScreenWpf.SplashScreen.Dispatcher.Invoke(new DisposeSplashScreen(SplashScreenWpf.DisposeSplashScreen));
                    }
                    else
                        SplashScreenWpf.DisposeSplashScreen();
                    Monitor.Exit(SplashScreenWpf.SplashScreen.LockObject);
                }
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, which callers can enumerate while tasks are being
        /// added.
        /// </summary>
        public static object[] GetCurrentTaskQueue()
        {
            lock (_taskList.SyncRoot)
            {
                return _taskList.ToArray();
            }
        }
    }
}
