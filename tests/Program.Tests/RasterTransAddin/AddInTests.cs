using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests.RasterTransAddin
{
    public class AddInTests
    {
        /// <summary>
        /// Walks the base classes only: some commands hold WPF-typed fields, which Mono cannot lay
        /// out here, and IsAssignableFrom would need that.
        /// </summary>
        static bool DerivesFrom(Type type, Type baseType)
        {
            for (; type != null; type = type.BaseType)
                if (type == baseType)
                    return true;
            return false;
        }

        /// <summary>
        /// Every ribbon command and condition evaluator the .addin names is a class of the
        /// add-in's assembly of the kind the core creates from it.
        /// </summary>
        [Fact]
        public void AddinNamesCommandsAndEvaluatorsOfItsAssembly()
        {
            AddIn addIn = AddIn.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RasterTransAddin.addin"));

            List<Type> commands = addIn.Paths.Values.SelectMany(p => p.Codons).Select(c => c["class"])
                .Where(c => !string.IsNullOrEmpty(c)).Select(c => addIn.FindType(c)).ToList();
            List<Type> evaluators = addIn.Runtimes.SelectMany(r => r.DefinedConditionEvaluators.Values).Select(c => addIn.FindType(c)).ToList();

            Assert.Equal(18, commands.Count);
            Assert.All(commands, t => Assert.True(DerivesFrom(t, typeof(AbstractCommand))));
            Assert.Equal(2, evaluators.Count);
            Assert.All(evaluators, t => Assert.True(t != null && typeof(IConditionEvaluator).IsAssignableFrom(t)));
        }
    }
}
