// Stand-in for ICSharpCode.Core.AddIn, ExtensionPath and AddInLoadException: an .addin file read from XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// An add-in as its .addin file describes it:
    /// <code>
    /// &lt;AddIn name="..." author="..."&gt;
    ///   &lt;Runtime&gt;
    ///     &lt;Import assembly="X.dll"&gt;                 (relative to the .addin's folder; ":Name" loads by assembly name)
    ///       &lt;Doozer name="..." class="..."/&gt;
    ///       &lt;ConditionEvaluator name="..." class="..."/&gt;
    ///     &lt;/Import&gt;
    ///   &lt;/Runtime&gt;
    ///   &lt;Path name="/Some/Path"&gt;
    ///     &lt;Codon id="..." .../&gt;                      (children of a codon form the path "/Some/Path/id")
    ///     &lt;Condition name="..." action="Exclude|Disable"&gt; codons &lt;/Condition&gt;
    ///   &lt;/Path&gt;
    /// &lt;/AddIn&gt;
    /// </code>
    /// </summary>
    public sealed class AddIn
    {
        readonly Properties properties = new Properties();
        readonly List<Runtime> runtimes = new List<Runtime>();
        readonly Dictionary<string, ExtensionPath> paths = new Dictionary<string, ExtensionPath>();
        string fileName;

        AddIn()
        {
            Enabled = true;
        }

        public string Name
        {
            get { return properties["name"]; }
        }

        /// <summary>The full path of the .addin file (null when read from a reader without one).</summary>
        public string FileName
        {
            get { return fileName; }
        }

        public bool Enabled { get; set; }

        public IList<Runtime> Runtimes
        {
            get { return runtimes; }
        }

        public Dictionary<string, ExtensionPath> Paths
        {
            get { return paths; }
        }

        /// <summary>
        /// Finds a class in the add-in's own assemblies; then, for assembly-qualified names, anywhere.
        /// </summary>
        public Type FindType(string className)
        {
            if (string.IsNullOrEmpty(className))
                return null;
            foreach (Runtime runtime in runtimes)
            {
                Type type = runtime.FindType(className);
                if (type != null)
                    return type;
            }
            return Type.GetType(className, false);
        }

        /// <summary>
        /// Creates an instance of a class of the add-in's assemblies; null (logged) when it is not found.
        /// </summary>
        public object CreateObject(string className)
        {
            Type type = FindType(className);
            if (type == null)
            {
                LoggingService.Info("Cannot find class " + className + " in add-in " + (fileName ?? Name));
                return null;
            }
            return Activator.CreateInstance(type);
        }

        public override string ToString()
        {
            return "[AddIn: " + Name + "]";
        }

        /// <summary>
        /// Reads an .addin file (its XML declaration gives the encoding).
        /// </summary>
        public static AddIn Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(fileName);
            }
            catch (Exception ex)
            {
                throw new AddInLoadException("Can't load " + fileName, ex);
            }
            AddIn addIn = Read(doc, Path.GetDirectoryName(Path.GetFullPath(fileName)));
            addIn.fileName = Path.GetFullPath(fileName);
            return addIn;
        }

        static AddIn Read(XmlDocument doc, string hintPath)
        {
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "AddIn")
                throw new AddInLoadException("The root element must be <AddIn>");
            AddIn addIn = new AddIn();
            foreach (XmlAttribute attribute in root.Attributes)
                addIn.properties[attribute.Name] = attribute.Value;
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                switch (element.Name)
                {
                    case "Runtime":
                        foreach (XmlNode importNode in element.ChildNodes)
                        {
                            XmlElement import = importNode as XmlElement;
                            if (import == null)
                                continue;
                            if (import.Name != "Import")
                                throw new AddInLoadException("Unknown element <" + import.Name + "> in <Runtime>");
                            addIn.runtimes.Add(Runtime.Read(import, hintPath));
                        }
                        break;
                    case "Path":
                        string pathName = element.GetAttribute("name");
                        if (string.IsNullOrEmpty(pathName))
                            throw new AddInLoadException("<Path> without a name");
                        ExtensionPath.Read(addIn, addIn.GetOrCreatePath(pathName), element, new List<ICondition>());
                        break;
                    // This stub skips the <Manifest> section entirely, so an add-in read here has
                    // no identities or dependencies; the public AddIn class reads that section for
                    // the add-in's identities and dependencies.
                    case "Manifest":
                        break;
                    default:
                        throw new AddInLoadException("Unknown element <" + element.Name + "> in <AddIn>");
                }
            }
            return addIn;
        }

        internal ExtensionPath GetOrCreatePath(string pathName)
        {
            ExtensionPath path;
            if (!paths.TryGetValue(pathName, out path))
            {
                path = new ExtensionPath(pathName);
                paths.Add(pathName, path);
            }
            return path;
        }
    }

    /// <summary>
    /// The codons an add-in puts into one path of the tree.
    /// </summary>
    public sealed class ExtensionPath
    {
        readonly string name;
        readonly List<Codon> codons = new List<Codon>();

        public ExtensionPath(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public List<Codon> Codons
        {
            get { return codons; }
        }

        internal static void Read(AddIn addIn, ExtensionPath path, XmlElement parent, List<ICondition> conditions)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                if (element.Name == "Condition")
                {
                    conditions.Add(new Condition(element.GetAttribute("name"), Condition.ReadAttributes(element)));
                    Read(addIn, path, element, conditions);
                    conditions.RemoveAt(conditions.Count - 1);
                }
                else
                {
                    ReadCodon(addIn, path, element, conditions);
                }
            }
        }

        static void ReadCodon(AddIn addIn, ExtensionPath path, XmlElement element, List<ICondition> conditions)
        {
            Codon codon = new Codon(addIn, element.Name, Condition.ReadAttributes(element), conditions.ToArray());
            path.codons.Add(codon);
            if (element.HasChildNodes && HasElementChild(element))
            {
                if (string.IsNullOrEmpty(codon.Id))
                    throw new AddInLoadException("A codon with sub-items needs an id: " + codon);
                ExtensionPath subPath = addIn.GetOrCreatePath(path.Name + "/" + codon.Id);
                Read(addIn, subPath, element, new List<ICondition>());
            }
        }

        static bool HasElementChild(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
                if (node is XmlElement)
                    return true;
            return false;
        }
    }

    /// <summary>
    /// An .addin file that cannot be read.
    /// </summary>
    [Serializable]
    public class AddInLoadException : Exception
    {
        public AddInLoadException(string message)
            : base(message)
        {
        }

        public AddInLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
