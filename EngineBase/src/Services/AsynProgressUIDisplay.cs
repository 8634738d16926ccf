/*
 * Shows progress in two ways. DisplayProgress drives an external ProgressUI executable, launching
 * it when no such process is running and sending it bracketed text through WM_COPYDATA.
 * DisplayProgress2 marshals onto the main window's dispatcher to drive an in-process WPF progress
 * window. Both follow a Start, Update, Close sequence, and static fields carry the process and the
 * delegate between calls, so Update and Close rely on an earlier Start. ShowWaitCircle and
 * StopProgressUI launch and kill the external process outside that sequence.
 */
using System;
using System.Text;
using System.Diagnostics;
using ICSharpCode.Core;
using System.IO;

namespace EngineBase.Services
{
    public class AsynProgressUIDisplay
    {
        private delegate void updateProcessDelegate(string taskName, string progressDescription,
                int progress = 0,
                DisplayProgressType displayType = DisplayProgressType.Start);

        private static Process _progressUIProcess = null;
        /// <summary>
        /// Returns the launched process's main window handle as an int, or -1 when this class holds
        /// no process.
        /// </summary>
        private static int ProgressUIHandle()
        {
            if (_progressUIProcess != null)
                return (int)_progressUIProcess.MainWindowHandle.ToInt32();
            else
                return -1;
        }

        /// <summary>
        /// Set on Start and cleared on Close; while it is null, Update and Close calls to
        /// DisplayProgress2 are ignored.
        /// </summary>
        private static updateProcessDelegate updateDelegate = null;

        public static void DisplayProgress2(string taskName, string progressDescription,
                int progress = 0,
                DisplayProgressType displayType = DisplayProgressType.Start)
        {
            switch (displayType)
            {
                case DisplayProgressType.Start:
                    updateDelegate = new updateProcessDelegate(updateProcess);
                    // Dispatcher.Invoke runs updateProcess synchronously on the main window's UI
                    // thread, blocking the caller until it finishes.
                    EngineBase.GUI.WorkbenchSingleton.MainWindow.Dispatcher.Invoke(updateDelegate, taskName, progressDescription, progress, displayType);
                    break;
                case DisplayProgressType.Update:
                    if (updateDelegate != null)
                    {
                        EngineBase.GUI.WorkbenchSingleton.MainWindow.Dispatcher.Invoke(updateDelegate, taskName, progressDescription, progress, displayType);
                    }
                    break;
                case DisplayProgressType.Close:
                    if (updateDelegate != null)
                    {
                        EngineBase.GUI.WorkbenchSingleton.MainWindow.Dispatcher.Invoke(updateDelegate, taskName, progressDescription, progress, displayType);
                        updateDelegate = null;
                    }
                    break;
            }
    
        }

        public static void DisplayProgress(string taskName, string progressDescription,
            int progress = 0,
            DisplayProgressType displayType = DisplayProgressType.Start)
        {

            try
            {
                var arrProcessName = Process.GetProcessesByName("ProgressUI");

                // A launch happens only when no process named ProgressUI is running. If one was
                // started elsewhere, the field keeps its previous value and may be null, which
                // makes the handle -1.
                if (arrProcessName.Length < 1)
                {
                    var pPath = Path.Combine(ConfigService.AppBaseDirectory, @"Bin\ProgressUI.exe");
                    _progressUIProcess = Win32API.GetProcess(pPath, "");

                }

                string messageTosend;

                switch (displayType)
                {
                    case DisplayProgressType.Start:
                        // The text has the form [task][description][progress]; task Load,
                        // description Reading and progress 40 give [Load][Reading][40].
                        messageTosend = "[" + taskName + "][" + progressDescription + "][" + progress.ToString() + "]";
                        var arrarray = System.Text.Encoding.Default.GetBytes(messageTosend);
                        int length = arrarray.Length;
                        COPYDATASTRUCT cpdata;
                        cpdata.dwData = (IntPtr)6;
                        cpdata.lpData = messageTosend;
                        // cbData is the byte count in the system default encoding plus one,
                        // leaving room for a terminating zero; dwData tags the payload with 6.
                        cpdata.cbData = length + 1;

                        Win32API.SendMessageToSpecificWindow(ProgressUIHandle(), ref cpdata, false, Win32API.WM_Copydata, 0);

                        break;
                    case DisplayProgressType.Update:

                        messageTosend = "[" + taskName + "][" + progressDescription + "][" + progress.ToString() + "]";
                        arrarray = System.Text.Encoding.Default.GetBytes(messageTosend);
                        length = arrarray.Length;

                        cpdata.dwData = (IntPtr)6;
                        cpdata.lpData = messageTosend;
                        cpdata.cbData = length + 1;

                        Win32API.SendMessageToSpecificWindow(ProgressUIHandle(), ref cpdata, false, Win32API.WM_Copydata, 0);

                        break;
                    case DisplayProgressType.Close:

                        // Close kills only a process this class launched; one found already
                        // running is left alone.
                        if (_progressUIProcess != null)
                        {
                            _progressUIProcess.Kill();
                            _progressUIProcess = null;
                        }
                        break;

                }
            }
            catch { }
        }


        private static void updateProcess(string taskName, string progressDescription,
           int progress = 0,
           DisplayProgressType displayType = DisplayProgressType.Start)
        {
            switch (displayType)
            {
                case DisplayProgressType.Start:
                    // Each case creates the shared window on demand, so an Update or Close without
                    // a prior Start works against a fresh window.
                    if (Services.ProgressUI.ProgressUIWpf2.ProgressUI == null)
                        Services.ProgressUI.ProgressUIWpf2.ProgressUI = new ProgressUI.ProgressUIWpf2();
                    Services.ProgressUI.ProgressUIWpf2.ProgressUI.Show();
                    Services.ProgressUI.ProgressUIWpf2.ProgressUI.Update(taskName, progressDescription, progress.ToString());

                    break;
                case DisplayProgressType.Update:
                    if (Services.ProgressUI.ProgressUIWpf2.ProgressUI == null)
                        Services.ProgressUI.ProgressUIWpf2.ProgressUI = new ProgressUI.ProgressUIWpf2();
                    Services.ProgressUI.ProgressUIWpf2.ProgressUI.Show();
                    Services.ProgressUI.ProgressUIWpf2.ProgressUI.Update(taskName, progressDescription, progress.ToString());
                    break;
                case DisplayProgressType.Close:
                    if (Services.ProgressUI.ProgressUIWpf2.ProgressUI == null)
                        Services.ProgressUI.ProgressUIWpf2.ProgressUI = new ProgressUI.ProgressUIWpf2();
                    Services.ProgressUI.ProgressUIWpf2.ProgressUI.DisposeProcessUI();
                    break;
            }
        }

        public static void ShowWaitCircle()
        {
            try
            {
                var arrProcessName = Process.GetProcessesByName("ProgressUI");

                if (arrProcessName.Length < 1)
                {
                    var pPath = Path.Combine(ConfigService.AppBaseDirectory, @"Bin\ProgressUI.exe");
                    // This is the same launch as in DisplayProgress, but it passes Circle as the
                    // argument string.
                    _progressUIProcess = Win32API.GetProcess(pPath, "Circle");
                }
            }
            catch { }
        }

        public static void StopProgressUI()
        {
            // A process that has already exited is neither killed nor cleared from the field.
            if (_progressUIProcess != null && !_progressUIProcess.HasExited)
            {
                _progressUIProcess.Kill();
                _progressUIProcess = null;
            }
        }
    }
}
