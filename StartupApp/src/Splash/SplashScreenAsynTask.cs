/*
 * Passes the command-line arguments to the WPF splash screen and shows a starting message; the
 * second stage, unless the task is cancelled, sets status CancelUpdate and shows a completion
 * message.
 */
using EngineBase.GUI;
using EngineBase.Services;

namespace StartupApp.Splash
{
    /// <summary>
    ///     WPF 启动界面的异步任务：读取命令行参数并显示启动信息，完成后关闭启动界面
    /// </summary>
    public class SplashScreenAsynTask : AsynUITaskClass
    {
        private readonly string[] _args;

        public SplashScreenAsynTask(string[] args)
        {
            // Null arguments become an empty array.
            _args = args ?? new string[0];
        }

        protected override void StartThread()
        {
            SplashScreenWpf.SetCommandLineArgs(_args);
            UIInfo = "正在启动...";
        }

        protected override void SecondThread()
        {
            if (IsCancelTask)
                return;
            UIStatus = AsynUIStatus.CancelUpdate;
            UIInfo = "启动完成";
        }
    }
}
