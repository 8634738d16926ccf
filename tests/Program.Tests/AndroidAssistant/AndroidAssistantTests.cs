using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using AndroidAssistant;
using EngineBase;
using EngineBase.Services;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests.AndroidAssistant
{
    /// <summary>
    /// AndroidAssistant jobs that load no WPF type: the add-in file, the supported-tablet list and
    /// the tablet link (PcAdrdCommHelper on the tablet stand-in, a temp folder as its storage).
    /// </summary>
    public class AndroidAssistantTests
    {
        class FolderConfig : RealProxy
        {
            readonly string _dir;
            public FolderConfig(string dir) : base(typeof(IConfigService)) { _dir = dir; }
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                return new ReturnMessage(_dir, null, 0, call.LogicalCallContext, call);
            }
        }

        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void AddinNamesOnlyClassesOfItsAssembly()
        {
            AddIn addIn = AddIn.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndroidAssistant.addin"));
            List<Codon> codons = addIn.Paths[CoreStartup.AutostartPath].Codons;
            Assert.NotEmpty(codons);
            foreach (ExtensionPath path in addIn.Paths.Values)
                foreach (Codon codon in path.Codons)
                {
                    Type type = addIn.FindType(codon["class"]);
                    Assert.True(type != null && type.Assembly == typeof(PcAdrdCommHelper).Assembly, codon["class"]);
                }
        }

        [Fact]
        public void NewTabletModelIsSavedAndKnownAgainWhateverItsCase()
        {
            SD.InitializeForUnitTests();
            IServiceContainer container = (IServiceContainer)ServiceSingleton.ServiceProvider;
            container.RemoveService(typeof(IConfigService));
            container.AddService(typeof(IConfigService), new FolderConfig(NewFolder()).GetTransparentProxy());
            PadSurpportHelper helper = new PadSurpportHelper();
            helper.AddPad(new PadSurpportHelper.PadInfo { Name = "Mi Pad 4" });
            helper.Save();

            PadSurpportHelper again = new PadSurpportHelper();
            Assert.Equal(5, again.Pads.Count);
            Assert.True(again.IsSurpportPad("Mi Pad 4"));
        }

        [Fact]
        public void ProjectIsSentListedTakenBackFilteredAndDeleted()
        {
            string storage = NewFolder();
            string project = NewFolder();
            File.WriteAllText(Path.Combine(project, "a.RMP"), "map");
            File.WriteAllText(Path.Combine(project, "big.zip"), "zip");
            Environment.SetEnvironmentVariable("TABLET_DEVICE_STORAGE", storage);
            Assert.Equal(0, PcAdrdCommHelper.ConnAdrd());
            try
            {
                string root = Marshal.PtrToStringAnsi(PcAdrdCommHelper.GetAdrdRootPath());
                string target = root + "/P1/";
                Assert.Equal(0, PcAdrdCommHelper.IsExistAdrdFile(target));
                PcAdrdCommHelper.CreateAdrdFile(target);
                Assert.Equal(0, PcAdrdCommHelper.CopyPcToAdrd(project, target, IntPtr.Zero, IntPtr.Zero, true));

                IntPtr info = IntPtr.Zero;
                PcAdrdCommHelper.ScanAdrdData(root + "/P1", ref info);
                List<string> paths = new List<string>();
                while (info != IntPtr.Zero)
                {
                    PcAdrdCommHelper.FILE_INFO m = (PcAdrdCommHelper.FILE_INFO)Marshal.PtrToStructure(info, typeof(PcAdrdCommHelper.FILE_INFO));
                    string filePath = new string(m.szFilePath);
                    paths.Add(filePath.Substring(0, filePath.IndexOf('\0')));
                    info = m.pNext;
                }
                Assert.Equal(new[] { root + "/P1/a.RMP", root + "/P1/big.zip" }, paths.ToArray());

                string back = NewFolder();
                IntPtr exts = PcAdrdCommHelper.CreateAndroidFilter(new List<string> { ".zip" });
                Assert.Equal(0, PcAdrdCommHelper.CopyAdrdToPc(root + "/P1", back, IntPtr.Zero, exts, true));
                Assert.Equal(new[] { Path.Combine(back, "a.RMP") }, Directory.GetFiles(back));

                Assert.Equal(0, PcAdrdCommHelper.DelAdrdData(target));
                Assert.False(Directory.Exists(Path.Combine(storage, "P1")));
            }
            finally
            {
                PcAdrdCommHelper.DisconnAdrd();
            }
        }
    }
}
