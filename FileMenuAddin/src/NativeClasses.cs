/*
 * Declares the shell link COM class and the IShellLinkW and IPersistFile interfaces it is used
 * through, with the structure and flag values their calls take. CreateShellLink creates the COM
 * object and casts it to IShellLinkW; that cast, and any later cast of the same object to
 * IPersistFile, is answered by a QueryInterface on the one object. Every method keeps PreserveSig,
 * so callers get the HRESULT back as an int and must check it themselves rather than catch
 * exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FileMenuAddin
{
    /// <summary>
    /// Shell link COM declarations used by <see cref="Shortcut"/>
    /// </summary>
    static class NativeClasses
    {
        /// <summary>
        /// Creates a new shell link object (CLSID_ShellLink)
        /// </summary>
        public static IShellLinkW CreateShellLink()
        {
            // Constructing the ComImport class creates the COM object of its Guid; the cast throws
            // InvalidCastException if that object does not expose IShellLinkW.
            return (IShellLinkW)new CShellLink();
        }

        /// <summary>
        /// The Guid is the class id used to create the object when CShellLink is constructed; the
        /// body stays empty because every call goes through the interfaces.
        /// </summary>
        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        class CShellLink
        {
        }

        /// <summary>
        /// Flags for IShellLinkW.Resolve, passed cast to uint; NoUI keeps resolution from showing
        /// any dialog.
        /// </summary>
        [Flags]
        public enum ShellResolveFlags : uint
        {
            NoUI = 0x1
        }

        /// <summary>
        /// STGM access modes passed to IPersistFile.Load
        /// </summary>
        public enum FileAccess : uint
        {
            /// <summary>
            /// Zero is STGM_READ, so Load opens the link file for reading only.
            /// </summary>
            Read = 0x0
        }

        /// <summary>
        /// Mirrors WIN32_FIND_DATAW, so the field order and the fixed 260 and 14 character buffers
        /// must match the native layout that GetPath fills by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct Win32FindDataw
        {
            public uint dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public uint dwReserved0;
            public uint dwReserved1;
            /// <summary>
            /// 260 is MAX_PATH; the marshaler copies at most that many characters, terminator
            /// included.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternateFileName;
        }

        /// <summary>
        /// IShellLinkW, methods in vtable order
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
        public interface IShellLinkW
        {
            /// <summary>
            /// Each StringBuilder needs a capacity of at least cch, since the native side writes up
            /// to cch characters into it.
            /// </summary>
            [PreserveSig]
            int GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, ref Win32FindDataw pfd, uint fFlags);
            [PreserveSig]
            int GetIDList(out IntPtr ppidl);
            [PreserveSig]
            int SetIDList(IntPtr pidl);
            [PreserveSig]
            int GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);
            [PreserveSig]
            int SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            [PreserveSig]
            int GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);
            [PreserveSig]
            int SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            [PreserveSig]
            int GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);
            [PreserveSig]
            int SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            [PreserveSig]
            int GetHotkey(out ushort pwHotkey);
            [PreserveSig]
            int SetHotkey(ushort wHotkey);
            [PreserveSig]
            int GetShowCmd(out int piShowCmd);
            [PreserveSig]
            int SetShowCmd(int iShowCmd);
            [PreserveSig]
            int GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);
            [PreserveSig]
            int SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            [PreserveSig]
            int SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
            [PreserveSig]
            int Resolve(IntPtr hwnd, uint fFlags);
            [PreserveSig]
            int SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }

        /// <summary>
        /// IPersistFile, with IPersist.GetClassID first
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010b-0000-0000-C000-000000000046")]
        public interface IPersistFile
        {
            /// <summary>
            /// GetClassID comes first because IPersistFile derives from IPersist and the vtable is
            /// laid out from declaration order alone; dropping it would shift every later call onto
            /// the wrong slot.
            /// </summary>
            [PreserveSig]
            int GetClassID(out Guid pClassID);
            [PreserveSig]
            int IsDirty();
            /// <summary>
            /// dwMode takes FileAccess values; a zero or positive result means success.
            /// </summary>
            [PreserveSig]
            int Load([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, uint dwMode);
            [PreserveSig]
            int Save([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [MarshalAs(UnmanagedType.Bool)] bool fRemember);
            [PreserveSig]
            int SaveCompleted([MarshalAs(UnmanagedType.LPWStr)] string pszFileName);
            /// <summary>
            /// The marshaler copies the returned string and frees the native buffer with
            /// CoTaskMemFree.
            /// </summary>
            [PreserveSig]
            int GetCurFile([MarshalAs(UnmanagedType.LPWStr)] out string ppszFileName);
        }
    }
}
