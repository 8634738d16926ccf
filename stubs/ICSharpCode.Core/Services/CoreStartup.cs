// Stand-in for ICSharpCode.Core.CoreStartup: starts the core services and loads the add-in tree
// from the .addin files of the folders and configuration files it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Starts the add-in core:
    /// <see cref="StartCoreServices"/>, then the add-in sources (<see cref="AddAddInsFromDirectory"/>,
    /// <see cref="ConfigureExternalAddIns"/>, <see cref="ConfigureUserAddIns"/>), then
    /// <see cref="RunInitialization"/>, which loads the tree, registers the services of
    /// <see cref="ServicesPath"/> and runs the commands of <see cref="AutostartPath"/>.
    /// </summary>
    public sealed class CoreStartup
    {
        /// <summary>Path of the &lt;Service id="interface" class="implementation"/&gt; codons.</summary>
        public const string ServicesPath = "/Workspace/Services";

        /// <summary>Path of the &lt;Class id="..." class="command"/&gt; codons run at start.</summary>
        public const string AutostartPath = "/Workspace/Autostart";

        readonly List<string> addInFiles = new List<string>();
        readonly List<string> disabledAddIns = new List<string>();

        public CoreStartup(string applicationName)
        {
            if (applicationName == null)
                throw new ArgumentNullException("applicationName");
            MessageService.ProductName = applicationName;
        }

        /// <summary>
        /// Registers the property service (with the language event) in the service container.
        /// </summary>
        public void StartCoreServices(IPropertyService propertyService)
        {
            if (propertyService == null)
                throw new ArgumentNullException("propertyService");
            ServiceSingleton.AddOrReplaceService(typeof(IPropertyService), propertyService);
        }

        /// <summary>
        /// Adds every .addin file in the folder and its sub-folders.
        /// </summary>
        public void AddAddInsFromDirectory(string addInDir)
        {
            if (addInDir == null)
                throw new ArgumentNullException("addInDir");
            if (!Directory.Exists(addInDir))
                return;
            string[] files = Directory.GetFiles(addInDir, "*.addin", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            addInFiles.AddRange(files);
        }

        /// <summary>
        /// Reads the add-in configuration file (if it exists):
        /// &lt;AddInConfiguration&gt;&lt;AddIn file="..."/&gt;&lt;Disable addin="name"/&gt;&lt;/AddInConfiguration&gt;.
        /// Relative files are taken from the configuration file's folder.
        /// </summary>
        public void ConfigureExternalAddIns(string addInConfigurationFile)
        {
            if (!File.Exists(addInConfigurationFile))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(addInConfigurationFile);
            string baseDirectory = Path.GetDirectoryName(Path.GetFullPath(addInConfigurationFile));
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                if (element.Name == "AddIn" && element.HasAttribute("file"))
                    addInFiles.Add(Path.Combine(baseDirectory, element.GetAttribute("file")));
                else if (element.Name == "Disable" && element.HasAttribute("addin"))
                    disabledAddIns.Add(element.GetAttribute("addin"));
            }
        }

        /// <summary>
        /// Installs the add-ins waiting in <paramref name="addInInstallTemp"/> (each sub-folder is
        /// moved into <paramref name="userAddInPath"/>, replacing an older one), then adds the user's
        /// add-ins.
        /// </summary>
        public void ConfigureUserAddIns(string addInInstallTemp, string userAddInPath)
        {
            if (Directory.Exists(addInInstallTemp))
            {
                Directory.CreateDirectory(userAddInPath);
                foreach (string source in Directory.GetDirectories(addInInstallTemp))
                {
                    string target = Path.Combine(userAddInPath, Path.GetFileName(source));
                    if (Directory.Exists(target))
                        Directory.Delete(target, true);
                    Directory.Move(source, target);
                }
                Directory.Delete(addInInstallTemp, true);
            }
            AddAddInsFromDirectory(userAddInPath);
        }

        /// <summary>
        /// Loads the add-in tree, registers its services and runs its autostart commands.
        /// </summary>
        public void RunInitialization()
        {
            AddInTree.Load(addInFiles, disabledAddIns);
            foreach (ServiceDescriptor descriptor in AddInTree.BuildItems<ServiceDescriptor>(ServicesPath, null, false))
            {
                Type serviceType = descriptor.FindServiceType();
                if (serviceType == null)
                {
                    LoggingService.Info("Service type " + descriptor.ServiceTypeName + " not found");
                    continue;
                }
                ServiceDescriptor current = descriptor;
                ServiceSingleton.AddOrReplaceService(serviceType, new System.ComponentModel.Design.ServiceCreatorCallback((container, type) => current.CreateInstance()));
            }
            foreach (AbstractCommand command in AddInTree.BuildItems<AbstractCommand>(AutostartPath, null, false))
                command.Run();
        }
    }
}
