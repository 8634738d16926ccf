using AndroidAssistant.View;
using EngineBase.GUI;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TabletDevice;

namespace AndroidAssistant
{
    /// <summary>
    /// The link between the computer and the tablet: the connection state shared by the commands,
    /// the browser window and other add-ins, and the device calls, which go to the tablet library.
    /// Return codes: IsConnecting 1 connected / 0 not; IsExistAdrdFile 1 / 0; the others 0 for
    /// success. Strings and listings handed back live in unmanaged memory owned by the library.
    /// </summary>
    public class PcAdrdCommHelper
    {
        /// <summary>
        /// One entry of a listing; ScanAdrdData gives the first, pNext the next (IntPtr.Zero ends
        /// the chain). The text fields are padded with '\0'.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct FILE_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = AdrdComm.NameLength)]
            public char[] szFileName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = AdrdComm.PathLength)]
            public char[] szFilePath;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = AdrdComm.TypeLength)]
            public char[] szFileType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = AdrdComm.TimeLength)]
            public char[] szLastTime;
            public long nFileSize;
            public IntPtr pNext;
        }

        /// <summary>
        /// 是否已连接平板
        /// </summary>
        public static bool IsConnectedAndroid { get; set; }

        /// <summary>
        /// Set by the user's disconnect; the automatic connect attempts stay away while it is set.
        /// </summary>
        public static bool IsForceDislinkAndroid { get; set; }

        /// <summary>
        /// 连接方式
        /// </summary>
        public static AndroidConnectedType ConnectedType { get; set; }

        /// <summary>
        /// The tablet's root path, or the removable roots each followed by ";". "" when not
        /// connected.
        /// </summary>
        public static string AndroidRootPath { get; set; } = "";

        /// <summary>
        /// 平板型号
        /// </summary>
        public static string AndroidNO { get; set; } = "";

        /// <summary>
        /// The roots held in AndroidRootPath; null when there are none.
        /// </summary>
        public static List<string> GetAndroidRootPaths()
        {
            if (string.IsNullOrEmpty(AndroidRootPath))
                return null;
            return new List<string>(AndroidRootPath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static int IsConnecting()
        {
            return AdrdComm.IsConnecting();
        }

        public static int ConnAdrd()
        {
            return AdrdComm.ConnAdrd();
        }

        public static int DisconnAdrd()
        {
            return AdrdComm.DisconnAdrd();
        }

        /// <summary>
        /// ANSI string; IntPtr.Zero when not connected.
        /// </summary>
        public static IntPtr GetAdrdRootPath()
        {
            return AdrdComm.GetAdrdRootPath();
        }

        /// <summary>
        /// ANSI string; IntPtr.Zero when not connected.
        /// </summary>
        public static IntPtr GetAdrdModel()
        {
            return AdrdComm.GetAdrdModel();
        }

        /// <summary>
        /// Lists a tablet folder: head gets the first FILE_INFO (IntPtr.Zero when there is none).
        /// </summary>
        public static int ScanAdrdData(string path, ref IntPtr head)
        {
            return AdrdComm.ScanAdrdData(path, ref head);
        }

        public static int IsExistAdrdFile(string path)
        {
            return AdrdComm.IsExistAdrdFile(path);
        }

        /// <summary>
        /// 在平板上创建文件夹
        /// </summary>
        public static int CreateAdrdFile(string path)
        {
            return AdrdComm.CreateAdrdFile(path);
        }

        public static int DelAdrdData(string path)
        {
            return AdrdComm.DelAdrdData(path);
        }

        /// <summary>
        /// Copies a file, or a folder's content, into the tablet folder, replacing existing files.
        /// </summary>
        public static int CopyPcToAdrd(string pcPath, string adrdPath)
        {
            return AdrdComm.CopyPcToAdrd(pcPath, adrdPath, IntPtr.Zero, IntPtr.Zero, true);
        }

        /// <summary>
        /// filterDirs/filterExts come from CreateAndroidFilter (IntPtr.Zero: no filter); overwrite
        /// replaces files already on the tablet.
        /// </summary>
        public static int CopyPcToAdrd(string pcPath, string adrdPath, IntPtr filterDirs, IntPtr filterExts, bool overwrite)
        {
            return AdrdComm.CopyPcToAdrd(pcPath, adrdPath, filterDirs, filterExts, overwrite);
        }

        /// <summary>
        /// Copies a tablet file, or a folder's content, to the computer, replacing existing files.
        /// </summary>
        public static int CopyAdrdToPc(string adrdPath, string pcPath)
        {
            return AdrdComm.CopyAdrdToPc(adrdPath, pcPath, IntPtr.Zero, IntPtr.Zero, true);
        }

        public static int CopyAdrdToPc(string adrdPath, string pcPath, IntPtr filterDirs, IntPtr filterExts, bool overwrite)
        {
            return AdrdComm.CopyAdrdToPc(adrdPath, pcPath, filterDirs, filterExts, overwrite);
        }

        /// <summary>
        /// A filter for the copy calls: folder names (a sub-folder starting with one is skipped)
        /// or extensions such as ".zip".
        /// </summary>
        public static IntPtr CreateAndroidFilter(List<string> names)
        {
            return AdrdComm.CreateFilter(names);
        }

        /// <summary>
        /// Reloads the browser window after other code has changed the tablet's files.
        /// </summary>
        public static void UpdateAndroidFilesBrowser()
        {
            if (!IsConnectedAndroid)
                return;
            WorkbenchSingleton.SafeThreadCall((Action)(() =>
                AndroidFilesBrowserWin.Instance.UpdateConnectedStatus(AndroidConnectedStatus.Connected, true)));
        }
    }
}
