using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests.StartupApp
{
    /// <summary>
    /// The program folder StartupApp's build lays out, started as Start.LoadResources starts the core
    /// (no WPF object is made: classes are only looked up by name). The core's service container is
    /// shared: the collection keeps other tests that register services from running meanwhile.
    /// </summary>
    [Collection("ServiceSingleton")]
    public class ProgramFolderTests
    {
        static readonly string[] WorkbenchPaths =
        {
            "/Workbench/TabTool", "/Workbench/MainMenu", "/Workbench/RibbonToolBars",
            "/Workbench/WpfMainMenu", "/Workbench/Toolbar", "/Workbench/TileModels", "/Workbench/TileMenuItems"
        };

        /// <summary>StartupApp/bin/&lt;configuration&gt; of the tree the tests were built in.</summary>
        internal static string ProgramFolder()
        {
            string testDir = Path.GetDirectoryName(new Uri(typeof(ProgramFolderTests).Assembly.CodeBase).LocalPath);
            string root = testDir;
            while (!File.Exists(Path.Combine(root, "Program.sln")))
                root = Path.GetDirectoryName(root);
            return Path.Combine(root, "StartupApp", "bin", Path.GetFileName(testDir));
        }

        [Fact]
        public void CoreStartedOnTheProgramFolderFindsEveryWorkbenchClassAndResourceKey()
        {
            string folder = ProgramFolder();
            string settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // StartupApp.exe's folder is its application base: the add-ins' libraries are found there.
            ResolveEventHandler resolve = (s, e) =>
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            IServiceProvider saved = ServiceSingleton.ServiceProvider;
            ServiceSingleton.ServiceProvider = new ServiceContainer(saved);
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            try
            {
                // Start.LoadResources, cut to what the checks need: it is private, and Start.Main opens WPF windows (not in Mono)
                Assembly exe = Assembly.LoadFrom(Path.Combine(folder, "StartupApp.exe"));
                CoreStartup startup = new CoreStartup("StartupApp");
                startup.StartCoreServices(new global::EngineBase.Services.PropertyService(DirectoryName.Create(settings),
                    DirectoryName.Create(Path.Combine(folder, "data")), "AppProperties"));
                ResourceService.RegisterNeutralStrings(new ResourceManager("StartupApp.StringResources", exe));
                ResourceService.RegisterStrings("StartupApp.StringResources_en", exe, LanguageType.English, true);
                ResourceService.RegisterNeutralImages(new ResourceManager("StartupApp.ImageResources", exe));
                startup.AddAddInsFromDirectory(Path.Combine(folder, "AddIns"));
                // the tablet monitor (autostart) holds a WPF window, which Mono can't make: switched off
                // in the user's add-in configuration, which Start reads too
                Directory.CreateDirectory(settings);
                File.WriteAllText(Path.Combine(settings, "AddIns.xml"), "<AddInConfiguration><Disable addin=\"AndroidAssistant\"/></AddInConfiguration>");
                startup.ConfigureExternalAddIns(Path.Combine(settings, "AddIns.xml"));
                startup.RunInitialization();

                foreach (string path in WorkbenchPaths)
                    Assert.True(AddInTree.GetTreeNode(path, false) != null && AddInTree.GetTreeNode(path).Codons.Count > 0, path);
                foreach (AddIn addIn in AddInTree.AddIns)
                {
                    foreach (Runtime runtime in addIn.Runtimes)
                        foreach (string name in runtime.DefinedConditionEvaluators.Values)
                            Assert.True(runtime.FindType(name) != null, name);
                    foreach (ExtensionPath path in addIn.Paths.Values)
                        foreach (Codon codon in path.Codons)
                        {
                            if (!codon.Properties.Contains("class"))
                            {
                                // a workbench item without a class: a separator, a link or a container
                                Assert.True(!path.Name.StartsWith("/Workbench/") || codon["type"] == "Separator" || codon.Properties.Contains("link")
                                    || addIn.Paths.ContainsKey(path.Name + "/" + codon.Id), path.Name + ": " + codon);
                                continue;
                            }
                            Type type = addIn.FindType(codon["class"]);
                            Assert.True(type != null, path.Name + ": " + codon);
                            // a service is registered under the interface its id names
                            Assert.True(path.Name != "/Workspace/Services" || addIn.FindType(codon.Id) != null, codon.Id);
                            Assert.Contains(type.Assembly, addIn.Runtimes.Select(r => r.LoadedAssembly));
                        }
                }

                ResourceManager english = new ResourceManager("StartupApp.StringResources_en", exe);
                ResourceManager chinese = new ResourceManager("StartupApp.StringResources", exe);
                foreach (AddIn addIn in AddInTree.AddIns)
                {
                    string text = File.ReadAllText(addIn.FileName);
                    foreach (Match m in Regex.Matches(text, @"\$\{res:([^}]+)\}"))
                    {
                        string key = m.Groups[1].Value;
                        Assert.False(string.IsNullOrEmpty(ResourceService.GetString(key)), addIn.Name + ": " + key);
                        if (chinese.GetString(key) != null)
                            Assert.True(english.GetString(key) != null, key);
                    }
                }
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
                ServiceSingleton.ServiceProvider = saved;
            }
        }
    }
}
