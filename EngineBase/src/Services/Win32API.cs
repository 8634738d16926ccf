/*
 * Declares the user32 calls and the data struct needed to start a helper program, find its
 * top-level window by title and hand it a string through WM_COPYDATA. A caller starts the process
 * with GetProcess and looks up the handle with GetSpecificOpenedWindowHandle, which gives 0 until
 * the window exists. It then fills a COPYDATASTRUCT and passes it to SendMessageToSpecificWindow,
 * which either waits for the receiver to handle it or posts it and returns at once.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace EngineBase.Services
{
    /// <summary>
    /// WM_COPYDATA 消息携带的数据
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        /// <summary>
        /// The byte count the receiver should read; nothing here derives it from lpData, so the
        /// caller must set it.
        /// </summary>
        public int cbData;
        /// <summary>
        /// Marshalled as an ANSI string, so the receiver gets null-terminated single-byte-code-page
        /// text.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }

    /// <summary>
    /// 进程与窗口消息：启动辅助程序、查找其主窗口、发送消息
    /// </summary>
    public class Win32API
    {
        public const int WM_Copydata = 0x004A;

        /// <summary>
        /// 窗口消息
        /// </summary>
        public enum WM
        {
            WM_CLOSE = 0x0010,
            WM_COPYDATA = 0x004A
        }

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// This overload takes the window as an int and passes the struct by reference, so the
        /// receiver finds a pointer to it in lParam.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        private static extern int PostMessage(int hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// 启动程序并返回其进程
        /// </summary>
        public static Process GetProcess(string path, string args = "")
        {
            ProcessStartInfo info = new ProcessStartInfo(path, args);
            return Process.Start(info);
        }

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 按窗口标题取已打开的顶层窗口句柄，无则为 0
        /// </summary>
        public static int GetSpecificOpenedWindowHandle(string windowName)
        {
            // ToInt32 turns the handle into the int the send methods take; when no window has that
            // title the handle is zero, giving 0.
            return FindWindow(null, windowName).ToInt32();
        }

        /// <summary>
        /// 向指定窗口发送（isPost 为 true 时投递）带数据的消息
        /// </summary>
        public static int SendMessageToSpecificWindow(int hWnd, ref COPYDATASTRUCT data, bool isPost, int msg, int wParam)
        {
            if (isPost)
                return PostMessage(hWnd, msg, wParam, ref data);
            return SendMessage(hWnd, msg, wParam, ref data);
        }
    }
}
