/*
 * Win32 declarations used by the UI code: the WM_COPYDATA message number, and a user32 call that
 * reads the mouse cursor's screen position into a POINT.
 */
using System.Runtime.InteropServices;

namespace EngineBase
{
    /// <summary>
    /// 界面代码用到的 Win32 声明
    /// </summary>
    public static class Win32
    {
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// Sequential layout matches the native POINT, two 32-bit ints X then Y, which GetCursorPos
        /// fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(ref POINT pt);
    }
}
