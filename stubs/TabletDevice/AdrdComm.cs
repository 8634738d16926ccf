// Stand-in for the tablet's USB link library (the device side of AndroidAssistant.PcAdrdCommHelper):
// a local folder, named by the environment variable TABLET_DEVICE_STORAGE, plays the tablet's
// storage. The tablet shows it under the device root "/sdcard"; its model is the folder's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace TabletDevice
{
    /// <summary>
    /// One entry of a folder listing as <see cref="AdrdComm.ScanAdrdData"/> hands it back: records
    /// in unmanaged memory chained through pNext. The text fields are UTF-16, padded with '\0'
    /// (Mono's marshaller keeps one byte per char, writing and reading alike, so there only ASCII
    /// names come through unchanged).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FileRecord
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
    /// The device calls. Return codes: IsConnecting 1 connected / 0 not; IsExistAdrdFile 1 / 0;
    /// the others 0 for success and -1 for failure. Paths on the tablet use '/' ('\' is taken too)
    /// and start with <see cref="RootPath"/>. Memory handed out (strings, listings, filters) stays
    /// valid until <see cref="DisconnAdrd"/>.
    /// </summary>
    public static class AdrdComm
    {
        public const int NameLength = 260;
        public const int PathLength = 520;
        public const int TypeLength = 16;
        public const int TimeLength = 32;

        /// <summary>The setting (environment variable) that names the folder playing the tablet.</summary>
        public const string StorageSetting = "TABLET_DEVICE_STORAGE";

        /// <summary>The tablet's storage root as the device names it.</summary>
        public const string RootPath = "/sdcard";

        static readonly object _sync = new object();
        static readonly List<IntPtr> _allocated = new List<IntPtr>();
        static string _storage = null;

        /// <summary>1 while connected and the storage folder is still there (unplugging ends it).</summary>
        public static int IsConnecting()
        {
            lock (_sync)
            {
                if (_storage != null && !Directory.Exists(_storage))
                    _storage = null;
                return _storage != null ? 1 : 0;
            }
        }

        /// <summary>Connects to the folder the setting names; -1 when it is unset or missing.</summary>
        public static int ConnAdrd()
        {
            string folder = Environment.GetEnvironmentVariable(StorageSetting);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return -1;
            lock (_sync)
                _storage = Path.GetFullPath(folder);
            return 0;
        }

        /// <summary>Ends the link and frees every block handed out.</summary>
        public static int DisconnAdrd()
        {
            lock (_sync)
            {
                _storage = null;
                foreach (IntPtr p in _allocated)
                    Marshal.FreeHGlobal(p);
                _allocated.Clear();
            }
            return 0;
        }

        /// <summary>The root path as an ANSI string; IntPtr.Zero when not connected.</summary>
        public static IntPtr GetAdrdRootPath()
        {
            return IsConnecting() == 1 ? Keep(Marshal.StringToHGlobalAnsi(RootPath)) : IntPtr.Zero;
        }

        /// <summary>The model (the storage folder's name) as an ANSI string; IntPtr.Zero when not connected.</summary>
        public static IntPtr GetAdrdModel()
        {
            string storage = Storage;
            return storage != null ? Keep(Marshal.StringToHGlobalAnsi(Path.GetFileName(storage))) : IntPtr.Zero;
        }

        /// <summary>
        /// Lists a folder (sub-folders first, then files) into a chain of <see cref="FileRecord"/>s;
        /// head is IntPtr.Zero for an empty or unknown folder. Returns the number of entries, -1
        /// when the folder is not on the tablet.
        /// </summary>
        public static int ScanAdrdData(string path, ref IntPtr head)
        {
            head = IntPtr.Zero;
            string local = ToLocal(path);
            if (local == null || !Directory.Exists(local))
                return -1;
            DirectoryInfo dir = new DirectoryInfo(local);
            List<FileSystemInfo> entries = new List<FileSystemInfo>(dir.GetDirectories());
            entries.AddRange(dir.GetFiles());
            string devicePath = ToDevice(local);
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                FileSystemInfo entry = entries[i];
                FileInfo file = entry as FileInfo;
                FileRecord record = new FileRecord
                {
                    szFileName = Padded(entry.Name, NameLength),
                    szFilePath = Padded(devicePath + "/" + entry.Name, PathLength),
                    szFileType = Padded(file == null ? "dir" : "file", TypeLength),
                    szLastTime = Padded(entry.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"), TimeLength),
                    nFileSize = file == null ? 0 : file.Length,
                    pNext = head
                };
                IntPtr p = Keep(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(FileRecord))));
                Marshal.StructureToPtr(record, p, false);
                head = p;
            }
            return entries.Count;
        }

        /// <summary>1 when the file or folder is on the tablet, else 0.</summary>
        public static int IsExistAdrdFile(string path)
        {
            string local = ToLocal(path);
            return local != null && (File.Exists(local) || Directory.Exists(local)) ? 1 : 0;
        }

        /// <summary>Creates a folder (with its parents) on the tablet.</summary>
        public static int CreateAdrdFile(string path)
        {
            string local = ToLocal(path);
            if (local == null)
                return -1;
            Directory.CreateDirectory(local);
            return 0;
        }

        /// <summary>Deletes a file, or a folder with everything in it; the root cannot be deleted.</summary>
        public static int DelAdrdData(string path)
        {
            string local = ToLocal(path);
            if (local == null || local == Storage)
                return -1;
            if (Directory.Exists(local))
                Directory.Delete(local, true);
            else if (File.Exists(local))
                File.Delete(local);
            else
                return -1;
            return 0;
        }

        /// <summary>
        /// A filter for the copy calls: the names joined by ';' as a UTF-16 string. Folder entries
        /// skip sub-folders whose name starts with them; extension entries (".zip") skip files.
        /// </summary>
        public static IntPtr CreateFilter(IEnumerable<string> names)
        {
            return Keep(Marshal.StringToHGlobalUni(string.Join(";", names)));
        }

        /// <summary>
        /// Copies a computer file or folder onto the tablet. A folder's content goes into the
        /// target folder; a file goes into the target when that is a folder (or ends with a
        /// separator), else it becomes the target file. Existing files are replaced only with
        /// overwrite.
        /// </summary>
        public static int CopyPcToAdrd(string pcPath, string adrdPath, IntPtr filterDirs, IntPtr filterExts, bool overwrite)
        {
            string local = ToLocal(adrdPath);
            if (local == null)
                return -1;
            return Copy(pcPath, local, EndsWithSeparator(adrdPath), filterDirs, filterExts, overwrite);
        }

        /// <summary>Copies a tablet file or folder to the computer, by the rules of <see cref="CopyPcToAdrd"/>.</summary>
        public static int CopyAdrdToPc(string adrdPath, string pcPath, IntPtr filterDirs, IntPtr filterExts, bool overwrite)
        {
            string local = ToLocal(adrdPath);
            if (local == null)
                return -1;
            return Copy(local, pcPath, EndsWithSeparator(pcPath), filterDirs, filterExts, overwrite);
        }

        static string Storage
        {
            get { return IsConnecting() == 1 ? _storage : null; }
        }

        static IntPtr Keep(IntPtr p)
        {
            lock (_sync)
                _allocated.Add(p);
            return p;
        }

        static char[] Padded(string text, int length)
        {
            char[] chars = new char[length];
            text.CopyTo(0, chars, 0, Math.Min(text.Length, length - 1));
            return chars;
        }

        static bool EndsWithSeparator(string path)
        {
            return path.EndsWith("/") || path.EndsWith("\\");
        }

        /// <summary>The local path of a tablet path; null when not connected or not under the root.</summary>
        static string ToLocal(string devicePath)
        {
            string storage = Storage;
            if (storage == null || string.IsNullOrEmpty(devicePath))
                return null;
            string root = RootPath.Trim('/');
            string[] parts = devicePath.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0] != root)
                return null;
            string local = storage;
            for (int i = 1; i < parts.Length; i++)
                local = Path.Combine(local, parts[i]);
            return local;
        }

        static string ToDevice(string local)
        {
            string relative = local.Substring(_storage.Length).Replace('\\', '/').Trim('/');
            return relative.Length == 0 ? RootPath : RootPath + "/" + relative;
        }

        static List<string> ReadFilter(IntPtr filter)
        {
            if (filter == IntPtr.Zero)
                return new List<string>();
            return new List<string>(Marshal.PtrToStringUni(filter).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        }

        static int Copy(string source, string target, bool targetIsFolder, IntPtr filterDirs, IntPtr filterExts, bool overwrite)
        {
            try
            {
                if (Directory.Exists(source))
                {
                    CopyFolder(source, target, ReadFilter(filterDirs), ReadFilter(filterExts), overwrite);
                    return 0;
                }
                if (!File.Exists(source))
                    return -1;
                if (targetIsFolder || Directory.Exists(target))
                {
                    Directory.CreateDirectory(target);
                    target = Path.Combine(target, Path.GetFileName(source));
                }
                if (overwrite || !File.Exists(target))
                    File.Copy(source, target, true);
                return 0;
            }
            catch (IOException)
            {
                return -1;
            }
            catch (UnauthorizedAccessException)
            {
                return -1;
            }
        }

        static void CopyFolder(string source, string target, List<string> filterDirs, List<string> filterExts, bool overwrite)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                string ext = Path.GetExtension(file);
                if (filterExts.Exists(e => string.Equals(e, ext, StringComparison.OrdinalIgnoreCase)))
                    continue;
                string to = Path.Combine(target, Path.GetFileName(file));
                if (overwrite || !File.Exists(to))
                    File.Copy(file, to, true);
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                string name = Path.GetFileName(dir);
                if (filterDirs.Exists(d => name.StartsWith(d)))
                    continue;
                CopyFolder(dir, Path.Combine(target, name), filterDirs, filterExts, overwrite);
            }
        }
    }
}
