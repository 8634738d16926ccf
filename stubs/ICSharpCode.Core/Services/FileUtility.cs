// Stand-in for ICSharpCode.Core's FileUtility, FileName and DirectoryName.
using System;
using System.IO;

namespace ICSharpCode.Core
{
    /// <summary>
    /// File helpers of the add-in core.
    /// </summary>
    public static class FileUtility
    {
        static string applicationRootPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The folder the application runs from (relative add-in and data paths start here).
        /// </summary>
        public static string ApplicationRootPath
        {
            get { return applicationRootPath; }
            set { applicationRootPath = value; }
        }
    }

    /// <summary>
    /// A file name; converts to its string.
    /// </summary>
    public sealed class FileName
    {
        readonly string path;

        public FileName(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            this.path = path;
        }

        public static implicit operator string(FileName fileName)
        {
            return fileName == null ? null : fileName.path;
        }

        public override string ToString()
        {
            return path;
        }
    }

    /// <summary>
    /// A directory name; converts to its string.
    /// </summary>
    public sealed class DirectoryName
    {
        readonly string path;

        DirectoryName(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Makes a directory name from a path; null and empty give null.
        /// </summary>
        public static DirectoryName Create(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            return new DirectoryName(Path.GetFullPath(path));
        }

        public static implicit operator string(DirectoryName directoryName)
        {
            return directoryName == null ? null : directoryName.path;
        }

        public override string ToString()
        {
            return path;
        }
    }
}
