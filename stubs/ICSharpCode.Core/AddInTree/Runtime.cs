// Stand-in for ICSharpCode.Core.Runtime: an add-in's <Import assembly="..."> with the condition
// evaluators it defines; the assembly is loaded when first needed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// One assembly of an add-in. A path is taken relative to the .addin's folder; ":Name" loads
    /// the assembly by its name (e.g. one the application already references).
    /// </summary>
    public sealed class Runtime
    {
        readonly string assembly;
        readonly string hintPath;
        readonly Dictionary<string, string> definedConditionEvaluators = new Dictionary<string, string>();
        readonly object loadLock = new object();
        Assembly loadedAssembly;
        bool isAssemblyLoaded;

        public Runtime(string assembly, string hintPath)
        {
            if (string.IsNullOrEmpty(assembly))
                throw new ArgumentNullException("assembly");
            this.assembly = assembly;
            this.hintPath = hintPath;
        }

        /// <summary>The assembly as written in the .addin.</summary>
        public string Assembly
        {
            get { return assembly; }
        }

        /// <summary>Condition evaluator names and their classes.</summary>
        public IDictionary<string, string> DefinedConditionEvaluators
        {
            get { return definedConditionEvaluators; }
        }

        /// <summary>
        /// The loaded assembly (loaded on first use). An assembly of the same name that is already
        /// loaded in the application is used instead of a second copy.
        /// </summary>
        public Assembly LoadedAssembly
        {
            get
            {
                lock (loadLock)
                {
                    if (!isAssemblyLoaded)
                    {
                        isAssemblyLoaded = true;
                        loadedAssembly = LoadAssembly();
                    }
                    return loadedAssembly;
                }
            }
        }

        Assembly LoadAssembly()
        {
            if (assembly.StartsWith(":", StringComparison.Ordinal))
                return System.Reflection.Assembly.Load(assembly.Substring(1));
            string fullPath = Path.GetFullPath(Path.Combine(hintPath ?? FileUtility.ApplicationRootPath, assembly));
            AssemblyName name = AssemblyName.GetAssemblyName(fullPath);
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Equals(loaded.FullName, name.FullName, StringComparison.OrdinalIgnoreCase))
                    return loaded;
            }
            return System.Reflection.Assembly.LoadFrom(fullPath);
        }

        public Type FindType(string className)
        {
            Assembly asm = LoadedAssembly;
            return asm == null ? null : asm.GetType(className, false);
        }

        public object CreateInstance(string className)
        {
            Type type = FindType(className);
            return type == null ? null : Activator.CreateInstance(type);
        }

        internal static Runtime Read(XmlElement import, string hintPath)
        {
            Runtime runtime = new Runtime(import.GetAttribute("assembly"), hintPath);
            foreach (XmlNode node in import.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                string name = element.GetAttribute("name");
                string className = element.GetAttribute("class");
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(className))
                    throw new AddInLoadException("<" + element.Name + "> needs name and class");
                if (element.Name != "ConditionEvaluator")
                    throw new AddInLoadException("Unknown element <" + element.Name + "> in <Import>");
                runtime.definedConditionEvaluators[name] = className;
            }
            return runtime;
        }
    }
}
