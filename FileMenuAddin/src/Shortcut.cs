/*
 * Wraps one shell link (.lnk) COM object so its fields can be read and written as plain .NET
 * properties. The constructor creates that object, and every member then acts on it, turning any
 * failure HRESULT into a .NET exception through Marshal.ThrowExceptionForHR. String getters hand
 * the native call a fixed-size StringBuilder to fill. Save and Load reach the same object through
 * its IPersistFile interface, so values set here are what Save writes, and Load replaces them with
 * a file's contents.
 */
using System;
using System.Text;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace FileMenuAddin
{
    /// <summary>
    /// Represents a Shell Link (.lnk file) in a more accessible representation
    /// </summary>
    public class Shortcut
    {
        const int MaxDescriptionLength = 512; // MSDN says 1024, but an actual test says 512. Safer to use the lower value.
        const int MaxPath = 512;         // https://msdn.microsoft.com/en-us/library/windows/desktop/dd378457.aspx says the maximum supported path length is 512.

        /// <summary>
        /// The single COM object behind this instance. It is created once in the constructor and
        /// never replaced, so all properties, Resolve, Save and Load share its state.
        /// </summary>
        NativeClasses.IShellLinkW link;

        public Shortcut()
        {
            link = NativeClasses.CreateShellLink();
        }

        public Shortcut(string path)
            : this()
        {
            // A failed SetPath throws from the constructor, so no Shortcut is returned with an
            // unset target.
            Marshal.ThrowExceptionForHR(link.SetPath(path));
        }
        public string Path
        {
            get
            {
                NativeClasses.Win32FindDataw data = new NativeClasses.Win32FindDataw();
                // Initial and maximum capacity are equal, so the buffer cannot grow. MaxCapacity
                // is passed as the number of characters the native call may write.
                StringBuilder sb = new StringBuilder(MaxDescriptionLength, MaxDescriptionLength);
                // The find-data structure is filled by the call but discarded; only the path
                // string is returned.
                Marshal.ThrowExceptionForHR(link.GetPath(sb, sb.MaxCapacity, ref data, 2u));
                return sb.ToString();
            }

            set
            {
                Marshal.ThrowExceptionForHR(link.SetPath(value));
            }
        }

        public string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder(MaxDescriptionLength, MaxDescriptionLength);
                Marshal.ThrowExceptionForHR(link.GetDescription(sb, sb.MaxCapacity));
                return sb.ToString();
            }

            set
            {
                Marshal.ThrowExceptionForHR(link.SetDescription(value));
            }
        }

        /// <summary>
        /// Write-only; the second argument is always passed as 0.
        /// </summary>
        public string RelativePath
        {
            set
            {
                Marshal.ThrowExceptionForHR(link.SetRelativePath(value, 0));
            }
        }

        public string WorkingDirectory
        {
            get
            {
                StringBuilder sb = new StringBuilder(MaxPath, MaxPath);
                Marshal.ThrowExceptionForHR(link.GetWorkingDirectory(sb, sb.MaxCapacity));
                return sb.ToString();
            }

            set
            {
                Marshal.ThrowExceptionForHR(link.SetWorkingDirectory(value));
            }
        }

        public string Arguments
        {
            get
            {
                StringBuilder sb = new StringBuilder(MaxPath, MaxPath);
                Marshal.ThrowExceptionForHR(link.GetArguments(sb, sb.MaxCapacity));
                return sb.ToString();
            }

            set
            {
                Marshal.ThrowExceptionForHR(link.SetArguments(value));
            }
        }

        /// <summary>
        /// The raw ushort from the native call is returned and stored unchanged; nothing here
        /// splits it into key and modifiers.
        /// </summary>
        public ushort HotKey
        {
            get
            {
                ushort hotkey = 0;
                Marshal.ThrowExceptionForHR(link.GetHotkey(out hotkey));
                return hotkey;
            }

            set
            {
                Marshal.ThrowExceptionForHR(link.SetHotkey(value));
            }
        }



        NativeClasses.IPersistFile AsPersist
        {
            // Casting the COM wrapper queries the same underlying object for IPersistFile, so no
            // second object is created.
            get { return (NativeClasses.IPersistFile)link; }
        }

        public void Resolve(IntPtr hwnd, uint flags)
        {
            Marshal.ThrowExceptionForHR(link.Resolve(hwnd, flags));
        }

        public void Resolve(IWin32Window window)
        {
            // Uses the window's handle as owner and passes zero flags, unlike the parameterless
            // overload, which requests NoUI.
            Resolve(window.Handle, 0);
        }

        public void Resolve()
        {
            // No owner window, and the NoUI flag is set.
            Resolve(IntPtr.Zero, (uint)NativeClasses.ShellResolveFlags.NoUI);
        }

        public void Save(string fileName)
        {
            // True asks the object to remember fileName as its current file after saving.
            int hr = AsPersist.Save(fileName, true);
            Marshal.ThrowExceptionForHR(hr);
        }

        public void Load(string fileName)
        {
            // Opens the file with only the read-access flag; the target file is not modified.
            int hr = AsPersist.Load(fileName, (uint)NativeClasses.FileAccess.Read);
            Marshal.ThrowExceptionForHR(hr);
        }
    }
}
