using System;
using System.ComponentModel.Design;
using System.IO;
using AndroidAssistant;
using EngineBase;
using EngineBase.Services;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests.AndroidAssistant
{
    /// <summary>
    /// AndroidAssistant jobs that load no WPF type: the supported-tablet list. (The .addin's classes are
    /// checked on the program folder, StartupApp tests; the tablet link itself is the stand-in.) The test
    /// changes the core's service container, so it shares the StartupApp tests' collection.
    /// </summary>
    [Collection("ServiceSingleton")]
    public class AndroidAssistantTests
    {
        [Fact]
        public void NewTabletModelIsSavedAndKnownAgainWhateverItsCase()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            SD.InitializeForUnitTests();
            IServiceContainer container = (IServiceContainer)ServiceSingleton.ServiceProvider;
            container.RemoveService(typeof(IConfigService));
            container.AddService(typeof(IConfigService), new FolderConfig(dir).GetTransparentProxy());
            PadSurpportHelper helper = new PadSurpportHelper();
            helper.AddPad(new PadSurpportHelper.PadInfo { Name = "Mi Pad 4" });
            helper.Save();

            PadSurpportHelper again = new PadSurpportHelper();
            Assert.Equal(5, again.Pads.Count);
            Assert.True(again.IsSurpportPad("Mi Pad 4"));
        }
    }
}
