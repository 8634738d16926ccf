/*
 * Loads FileMenuAddin.addin from beside the add-in's assembly and runs each command under
 * /Workspace/Autostart. It then collects every ${res:key} in any codon's label, tooltip or text.
 * Each key must have a non-empty string in the English resources, StringResources_En, and the
 * autostart must have registered the image Icon_Separator.
 */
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
        // (that every class the .addin names is in FileMenuAddin.dll, and that its ${res:} keys resolve once
        // its autostart has run, is checked on the program folder, StartupApp tests)
        [Fact]
        public void AutostartRegistersItsImagesAndItsEnglishStringsHoldEveryKey()
        {
            string dir = Path.GetDirectoryName(typeof(LoadThisAssembly).Assembly.Location);
            AddIn addIn = AddIn.Load(Path.Combine(dir, "FileMenuAddin.addin"));
            foreach (Codon codon in addIn.Paths["/Workspace/Autostart"].Codons)
                ((AbstractCommand)addIn.CreateObject(codon["class"])).Run();

            Assembly assembly = typeof(LoadThisAssembly).Assembly;
            ResourceManager english = new ResourceManager("FileMenuAddin.StringResources_En", assembly);
            // Example: a label "${res:A.B}" yields key A.B. A missing attribute reads as null,
            // becomes an empty string and matches nothing.
            string[] keys = addIn.Paths.Values.SelectMany(p => p.Codons)
                .SelectMany(c => new[] { c["label"], c["tooltip"], c["text"] })
                .SelectMany(v => Regex.Matches(v ?? "", @"\$\{res:([^}]+)\}").Cast<Match>().Select(m => m.Groups[1].Value)).ToArray();
            // Guards the loop below: with no keys found it would pass without checking anything.
            Assert.NotEmpty(keys);
            foreach (string key in keys)
                Assert.False(string.IsNullOrEmpty(english.GetString(key)), key);
            Assert.NotNull(ResourceService.GetImageResource("Icon_Separator"));
        }
    }
}
