using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using ICSharpCode.Core;
using Xunit;
using LoadThisAssembly = FileMenuAddin.LoadThisAssembly;

namespace Program.Tests.FileMenuAddin
{
    public class AddinTests
    {
        static AddIn LoadAddIn()
        {
            string dir = Path.GetDirectoryName(typeof(LoadThisAssembly).Assembly.Location);
            return AddIn.Load(Path.Combine(dir, "FileMenuAddin.addin"));
        }

        [Fact]
        public void EveryClassTheAddinNamesIsInTheAddinsAssembly()
        {
            AddIn addIn = LoadAddIn();
            Codon[] codons = addIn.Paths.Values.SelectMany(p => p.Codons).Where(c => c.Properties.Contains("class")).ToArray();
            Assert.NotEmpty(codons);
            foreach (Codon codon in codons)
            {
                Type type = addIn.FindType(codon["class"]);
                Assert.True(type != null, codon["class"]);
                Assert.Equal("FileMenuAddin", type.Assembly.GetName().Name);
            }
        }

        [Fact]
        public void AutostartRegistersTheStringsAndImagesTheAddinUses()
        {
            AddIn addIn = LoadAddIn();
            foreach (Codon codon in addIn.Paths["/Workspace/Autostart"].Codons)
                ((AbstractCommand)addIn.CreateObject(codon["class"])).Run();

            Assembly assembly = typeof(LoadThisAssembly).Assembly;
            ResourceManager english = new ResourceManager("FileMenuAddin.StringResources_En", assembly);
            string[] keys = addIn.Paths.Values.SelectMany(p => p.Codons)
                .SelectMany(c => new[] { c["label"], c["tooltip"], c["text"] })
                .SelectMany(v => Regex.Matches(v ?? "", @"\$\{res:([^}]+)\}").Cast<Match>().Select(m => m.Groups[1].Value)).ToArray();
            Assert.NotEmpty(keys);
            foreach (string key in keys)
            {
                Assert.False(string.IsNullOrEmpty(ResourceService.GetString(key)), key);
                Assert.False(string.IsNullOrEmpty(english.GetString(key)), key);
            }
            Assert.NotNull(ResourceService.GetImageResource("Icon_Separator"));
        }
    }
}
