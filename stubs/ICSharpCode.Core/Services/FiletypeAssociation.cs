// Stand-in for the add-in core's file type registration: FiletypeAssociation,
// FiletypeAssociationDoozer and RegisterFiletypesCommand (the program's file types in the registry).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace ICSharpCode.Core
{
    /// <summary>
    /// A file type the program can open: &lt;FiletypeAssociation id=".ext" icon="file.ico" text="description"/&gt;.
    /// </summary>
    public class FiletypeAssociation
    {
        public FiletypeAssociation(string extension, string icon, string text)
        {
            Extension = extension;
            Icon = icon;
            Text = text;
        }

        /// <summary>The extension, with its dot.</summary>
        public string Extension { get; private set; }

        /// <summary>The icon file (relative to the application folder) or empty.</summary>
        public string Icon { get; private set; }

        public string Text { get; private set; }
    }

    /// <summary>
    /// Builds <see cref="FiletypeAssociation"/>s from the codons of <see cref="Path"/>.
    /// </summary>
    public class FiletypeAssociationDoozer : IDoozer
    {
        public const string Path = "/Workspace/FiletypeAssociations";

        public bool HandleConditions
        {
            get { return false; }
        }

        public object BuildItem(BuildItemArgs args)
        {
            string extension = args.Codon.Id;
            if (!extension.StartsWith(".", StringComparison.Ordinal))
                extension = "." + extension;
            return new FiletypeAssociation(extension, args.Codon["icon"], StringParser.Parse(args.Codon["text"]));
        }

        /// <summary>The file types the add-ins declare.</summary>
        public static List<FiletypeAssociation> GetList()
        {
            return AddInTree.BuildItems<FiletypeAssociation>(Path, null, false);
        }
    }

    /// <summary>
    /// Registers file types for the current user so that opening such a file starts the program.
    /// </summary>
    public static class RegisterFiletypesCommand
    {
        const string ClassesKey = @"Software\Classes\";

        static string ApplicationExe
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry != null ? entry.Location : Process.GetCurrentProcess().MainModule.FileName;
            }
        }

        static string ProgId(string extension)
        {
            return ProgIdPrefix + extension;
        }

        static string ProgIdPrefix
        {
            get { return System.IO.Path.GetFileNameWithoutExtension(ApplicationExe); }
        }

        /// <summary>
        /// Makes the program the opener of the file type: the extension points to the program's
        /// class, which names the description, the icon and the open command.
        /// </summary>
        public static void RegisterToSharpDevelop(FiletypeAssociation association)
        {
            if (association == null)
                throw new ArgumentNullException("association");
            string progId = ProgId(association.Extension);
            using (RegistryKey extensionKey = Registry.CurrentUser.CreateSubKey(ClassesKey + association.Extension))
            {
                extensionKey.SetValue("", progId);
            }
            using (RegistryKey classKey = Registry.CurrentUser.CreateSubKey(ClassesKey + progId))
            {
                classKey.SetValue("", association.Text ?? "");
                if (!string.IsNullOrEmpty(association.Icon))
                {
                    using (RegistryKey iconKey = classKey.CreateSubKey("DefaultIcon"))
                        iconKey.SetValue("", System.IO.Path.Combine(FileUtility.ApplicationRootPath, association.Icon));
                }
                using (RegistryKey commandKey = classKey.CreateSubKey(@"shell\open\command"))
                    commandKey.SetValue("", "\"" + ApplicationExe + "\" \"%1\"");
            }
        }

        /// <summary>
        /// Removes the program's registration of a file type; another program's is left alone.
        /// </summary>
        public static void UnRegisterFiletype(string extension)
        {
            if (extension == null)
                throw new ArgumentNullException("extension");
            string progId = ProgId(extension);
            using (RegistryKey extensionKey = Registry.CurrentUser.OpenSubKey(ClassesKey + extension, true))
            {
                if (extensionKey == null || !progId.Equals(extensionKey.GetValue("") as string, StringComparison.OrdinalIgnoreCase))
                    return;
            }
            Registry.CurrentUser.DeleteSubKeyTree(ClassesKey + extension, false);
            Registry.CurrentUser.DeleteSubKeyTree(ClassesKey + progId, false);
        }
    }
}
