/*
 * Checks parts of EngineBase and AndroidAssistant that load no WPF type. Each test works in its
 * own temporary folder from NewFolder. A test that needs a core service first calls Register,
 * which sets the core up for unit tests and swaps that service in the one shared service
 * container. Settings lookups go to FolderConfig, a remoting proxy that gives back the test's
 * folder for any call. Because the container is shared by the whole process, these tests form a
 * collection that never runs in parallel with others.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using AndroidAssistant;
using EngineBase;
using EngineBase.Encryption;
using EngineBase.Services;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The settings service (IConfigService) as a proxy that answers every (string) member with one
    /// folder: ConfigServiceWrapper holds a WPF value and cannot load under Mono.
    /// </summary>
    internal class FolderConfig : RealProxy
    {
        /// <summary>
        /// The folder handed back as the result of each intercepted call.
        /// </summary>
        readonly string _dir;
        /// <summary>
        /// Passing IConfigService to the base makes GetTransparentProxy return an object that can
        /// be cast to that interface and registered as the settings service.
        /// </summary>
        public FolderConfig(string dir) : base(typeof(IConfigService)) { _dir = dir; }
        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            // The return value is the folder, with no out arguments (null array, count 0). The
            // caller's logical call context goes back with it, so a folder getter on
            // IConfigService yields _dir.
            return new ReturnMessage(_dir, null, 0, call.LogicalCallContext, call);
        }
    }
}

namespace Program.Tests.EngineBase
{
    /// <summary>
    /// Register replaces services in the process-wide ServiceSingleton container, so this
    /// collection is kept from running alongside other test collections.
    /// </summary>
    [CollectionDefinition("EngineBase core services", DisableParallelization = true)]
    public class CoreServicesCollection
    {
    }

    /// <summary>
    /// EngineBase jobs that load no WPF type. ConfigServiceWrapper holds a WPF value and cannot load
    /// under Mono, so the settings service is a proxy that answers every (string) member with one
    /// folder. The tests change the core's service container, so they run apart from other tests.
    /// </summary>
    [Collection("EngineBase core services")]
    public class EngineBaseTests
    {
        /// <summary>
        /// A GUID name keeps tests from sharing a folder. The folder is not deleted afterwards.
        /// </summary>
        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The core is initialised before its container is touched. Removing the type first lets a
        /// test replace a service that the core or an earlier test already added.
        /// </summary>
        static void Register(Type type, object service)
        {
            SD.InitializeForUnitTests();
            IServiceContainer container = (IServiceContainer)ServiceSingleton.ServiceProvider;
            container.RemoveService(type);
            container.AddService(type, service);
        }

        [Fact]
        public void DatabaseServiceReusesAndRemovesAnOpenedDatabase()
        {
            string file = Path.Combine(NewFolder(), "a.db");
            SQLiteConnection.CreateFile(file);
            DatabasePetaPocoService service = new DatabasePetaPocoService();
            global::EngineEntity.Database db = service.Add(file);
            // A second Add of the same path must return the cached Database instance, not open a
            // new one.
            Assert.Same(db, service.Add(file));
            Assert.True(service.Remove(file));
            Assert.Empty(service.DbCollection);
        }

        [Fact]
        public void CopiedFoldersKeepTheDotInTheirNames()
        {
            // Config's folder defaults read the settings service.
            Register(typeof(IConfigService), new FolderConfig(NewFolder()).GetTransparentProxy());
            // The source folders hold a dot in their names. If the copy kept only the part before
            // the dot, both would land under the same target name and the per-file contents
            // checked below would not both hold.
            string source = NewFolder(), target = NewFolder();
            foreach (string name in new[] { "v1.0", "v1.1" })
            {
                Directory.CreateDirectory(Path.Combine(source, name));
                File.WriteAllText(Path.Combine(source, name, "a.txt"), name);
            }
            global::EngineBase.Services.DbPath.Config.CopyFolderWithChildFileOrFolder(source, target, new List<string>(), new List<string>());
            Assert.Equal("v1.0", File.ReadAllText(Path.Combine(target, "v1.0", "a.txt")));
            Assert.Equal("v1.1", File.ReadAllText(Path.Combine(target, "v1.1", "a.txt")));
        }

        [Fact]
        public void ADisposedProjectDatabaseIsOpenedAgainByTheNextLookup()
        {
            Register(typeof(IDatabaseServiceContainer), new DatabasePetaPocoService());
            // As for a new map-sheet project: the shipped template is copied, opened and disposed.
            string file = Path.Combine(NewFolder(), "BaseInfo.db");
            // The template comes from DBFile/Template in the test output folder, as for a real
            // project.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBFile", "Template", "BaseInfo.db"), file);
            SamplePlotsHandle.CreateDbIfGetNull(file).Dispose();
            // The first lookup opened a database and disposing it closed it. The second lookup
            // must give a connection in the Open state rather than the disposed one.
            Assert.Equal(ConnectionState.Open, SamplePlotsHandle.CreateDbIfGetNull(file).Connection.State);
        }

        [Fact]
        public void ADamagedTabletListGivesTheBuiltInTablets()
        {
            // UpdateLogHelper, the other reader of a damaged file, needs ConfigServiceWrapper (WPF).
            string dir = NewFolder();
            Register(typeof(IConfigService), new FolderConfig(dir).GetTransparentProxy());
            // A cut-off XML document: building the helper must not throw, and its answers must
            // still include the built-in tablet UG903.
            File.WriteAllText(Path.Combine(dir, "SupportDevicesInfo.xml"), "<?xml version=\"1.0\"?><ArrayOfPadInfo><PadInfo Na");
            Assert.True(new PadSurpportHelper().IsSurpportPad("UG903"));
        }

        [Fact]
        public void PlotsAreReadFromADatabaseFileWithIntegerPlotNumbers()
        {
            Register(typeof(IDatabaseServiceContainer), new DatabasePetaPocoService());
            string file = Path.Combine(NewFolder(), "plots.db");
            SQLiteConnection.CreateFile(file);
            using (SQLiteConnection cnn = new SQLiteConnection("data source=" + file))
            {
                cnn.Open();
                using (IDbCommand cmd = cnn.CreateCommand())
                {
                    // One plot is stored with an integer plot number of 12 and a county code. The
                    // reader must return it as the text "12", tagged with the file it came from.
                    cmd.CommandText = "CREATE TABLE 样地因子调查记录 (样地号 INT, 县代码 TEXT); INSERT INTO 样地因子调查记录 VALUES (12, '110101');";
                    cmd.ExecuteNonQuery();
                }
            }
            var plots = SamplePlotsHandle.FetchSampleCollectionFromDbFile(file, true);
            Assert.Equal("12", Assert.Single(plots).PlotNum);
            Assert.Equal(file, plots[0].DbFullPath);
        }

        class StepTask : EngineBaseTaskClass
        {
            public StepTask() { _taskInfo = new object(); }
        }

        [Fact]
        public void ACanceledTaskKeepsItsCanceledStep()
        {
            StepTask task = new StepTask();
            List<string> changed = new List<string>();
            task.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            task.ProcessStep = 10;
            Assert.Equal(TaskItemStatusEnum.Running, task.TaskStatus);
            // Only the events raised from Cancel onward are kept for the checks.
            changed.Clear();
            task.Cancel();
            // A step reported after Cancel must be ignored: the step stays at -2 and the status
            // stays Canceled.
            task.ProcessStep = 50;
            Assert.Equal(TaskItemStatusEnum.Canceled, task.TaskStatus);
            Assert.Equal(-2, task.ProcessStep);
            Assert.Contains("IsCancelTask", changed);
            Assert.Contains("TaskStatus", changed);
        }

        [Fact]
        public void StartupTaskIsAnnouncedByTheStartupService()
        {
            object announced = null;
            EventHandler handler = (s, e) => announced = s;
            // The handler is taken off the static event right after AddTask. The assertion runs
            // straight after, so it relies on AddTask raising the event at once, with the task as
            // sender.
            AsynUIService.AddTaskEventHandler += handler;
            AsynUITaskClass task = new AsynUITaskClass();
            AsynUIService.AddTask(task);
            AsynUIService.AddTaskEventHandler -= handler;
            Assert.Same(task, announced);
        }

        [Fact]
        public void GuestLicenceIsWrittenEncryptedAndLoadedBack()
        {
            string dir = NewFolder();
            Register(typeof(IConfigService), new FolderConfig(dir).GetTransparentProxy());
            // Making the guest user also writes TELSAVEL.lic into the configured folder. Because
            // the file's text lacks the plain user name, the test shows the licence is stored
            // encrypted.
            RegistryUser user = LoadRegistrayFile.GetGuestUser();
            Assert.Equal("Guest", user.UserName);
            Assert.True(user.IsTrial);
            Assert.False(user.IsActive);
            Assert.Equal(RegistryTrialType.ByDay, user.RegistrationTrialType);
            Assert.DoesNotContain("Guest", File.ReadAllText(Path.Combine(dir, "TELSAVEL.lic")));
        }
    }
}
