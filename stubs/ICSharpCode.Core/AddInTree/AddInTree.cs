// Stand-in for ICSharpCode.Core.AddInTree and AddInTreeNode: the tree of paths that the loaded
// add-ins fill, and the building of its items through doozers.
using System;
using System.Collections.Generic;

namespace ICSharpCode.Core
{
    /// <summary>
    /// The add-in tree: every loaded add-in puts its codons into paths; building a path turns its
    /// codons into objects through the doozer named by each codon's element name.
    /// </summary>
    public static class AddInTree
    {
        static readonly object syncRoot = new object();
        static readonly List<AddIn> addIns = new List<AddIn>();
        static readonly AddInTreeNode rootNode = new AddInTreeNode();
        static readonly Dictionary<string, IDoozer> doozers = new Dictionary<string, IDoozer>();
        static readonly Dictionary<string, IConditionEvaluator> conditionEvaluators = new Dictionary<string, IConditionEvaluator>();

        static AddInTree()
        {
            doozers.Add("Class", new ClassDoozer());
            doozers.Add("Service", new ServiceDoozer());
            doozers.Add("FiletypeAssociation", new FiletypeAssociationDoozer());
            doozers.Add("MenuItem", new MenuItemDoozer());
            doozers.Add("ToolbarItem", new ToolbarItemDoozer());
            doozers.Add("Tab", new TabItemDoozer());
            doozers.Add("Group", new GroupItemDoozer());
            doozers.Add("Tile", new TileItemDoozer());
            doozers.Add("BackstageTab", new BackstageTabItemDoozer());
        }

        /// <summary>The add-ins in the tree, enabled or not.</summary>
        public static IList<AddIn> AddIns
        {
            get { lock (syncRoot) return addIns.ToArray(); }
        }

        /// <summary>The doozers by codon name (built-in ones and those the add-ins define).</summary>
        public static Dictionary<string, IDoozer> Doozers
        {
            get { return doozers; }
        }

        /// <summary>The condition evaluators by name (those the add-ins define).</summary>
        public static Dictionary<string, IConditionEvaluator> ConditionEvaluators
        {
            get { return conditionEvaluators; }
        }

        /// <summary>
        /// Reads the .addin files and puts the enabled add-ins into the tree; a file that cannot
        /// be read is logged and left out.
        /// </summary>
        public static void Load(IEnumerable<string> addInFiles, IEnumerable<string> disabledAddIns)
        {
            HashSet<string> disabled = new HashSet<string>(disabledAddIns ?? new string[0], StringComparer.OrdinalIgnoreCase);
            foreach (string file in addInFiles)
            {
                AddIn addIn;
                try
                {
                    addIn = AddIn.Load(file);
                }
                catch (AddInLoadException ex)
                {
                    LoggingService.Info("Add-in " + file + " not loaded: " + ex);
                    continue;
                }
                if (disabled.Contains(addIn.Name))
                    addIn.Enabled = false;
                InsertAddIn(addIn);
            }
        }

        /// <summary>
        /// Puts an add-in into the tree: its doozers, condition evaluators and paths (a disabled
        /// add-in is only listed).
        /// </summary>
        public static void InsertAddIn(AddIn addIn)
        {
            if (addIn == null)
                throw new ArgumentNullException("addIn");
            lock (syncRoot)
            {
                addIns.Add(addIn);
                if (!addIn.Enabled)
                    return;
                foreach (Runtime runtime in addIn.Runtimes)
                {
                    foreach (KeyValuePair<string, string> pair in runtime.DefinedConditionEvaluators)
                        conditionEvaluators[pair.Key] = new LazyConditionEvaluator(runtime, pair.Value);
                }
                foreach (ExtensionPath path in addIn.Paths.Values)
                    CreatePath(path.Name).AddCodons(path.Codons);
            }
        }

        static AddInTreeNode CreatePath(string path)
        {
            AddInTreeNode node = rootNode;
            foreach (string part in SplitPath(path))
                node = node.GetOrCreateChild(part);
            return node;
        }

        static string[] SplitPath(string path)
        {
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The node of a path; a missing path throws <see cref="TreePathNotFoundException"/> or,
        /// with throwOnNotFound false, gives null.
        /// </summary>
        public static AddInTreeNode GetTreeNode(string path, bool throwOnNotFound = true)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            lock (syncRoot)
            {
                AddInTreeNode node = rootNode;
                foreach (string part in SplitPath(path))
                {
                    node = node.GetChild(part);
                    if (node == null)
                    {
                        if (throwOnNotFound)
                            throw new TreePathNotFoundException(path);
                        return null;
                    }
                }
                return node;
            }
        }

        /// <summary>
        /// Builds the items of a path, in the order of their insertbefore/insertafter attributes.
        /// A missing path throws, or with throwOnNotFound false gives an empty list.
        /// </summary>
        public static List<T> BuildItems<T>(string path, object caller, bool throwOnNotFound = true)
        {
            AddInTreeNode node = GetTreeNode(path, throwOnNotFound);
            if (node == null)
                return new List<T>();
            return node.BuildChildItems<T>(caller);
        }
    }

    /// <summary>
    /// A node of the add-in tree: the codons of one path and its sub-paths.
    /// </summary>
    public sealed class AddInTreeNode
    {
        readonly object syncRoot = new object();
        readonly Dictionary<string, AddInTreeNode> childNodes = new Dictionary<string, AddInTreeNode>();
        readonly List<Codon> codons = new List<Codon>();
        bool isSorted;

        internal AddInTreeNode()
        {
        }

        /// <summary>The codons, sorted by insertbefore/insertafter.</summary>
        public IList<Codon> Codons
        {
            get
            {
                lock (syncRoot)
                {
                    if (!isSorted)
                    {
                        List<Codon> sorted = TopologicalSort(codons);
                        codons.Clear();
                        codons.AddRange(sorted);
                        isSorted = true;
                    }
                    return codons.ToArray();
                }
            }
        }

        internal void AddCodons(IEnumerable<Codon> newCodons)
        {
            lock (syncRoot)
            {
                codons.AddRange(newCodons);
                isSorted = false;
            }
        }

        internal AddInTreeNode GetChild(string childName)
        {
            lock (syncRoot)
            {
                AddInTreeNode child;
                return childNodes.TryGetValue(childName, out child) ? child : null;
            }
        }

        internal AddInTreeNode GetOrCreateChild(string childName)
        {
            lock (syncRoot)
            {
                AddInTreeNode child;
                if (!childNodes.TryGetValue(childName, out child))
                {
                    child = new AddInTreeNode();
                    childNodes.Add(childName, child);
                }
                return child;
            }
        }

        /// <summary>
        /// Builds every codon of this node that its conditions let through; each must give a T.
        /// </summary>
        public List<T> BuildChildItems<T>(object caller)
        {
            List<T> items = new List<T>();
            foreach (Codon codon in Codons)
            {
                object result = BuildCodon(codon, caller);
                if (result == null)
                    continue;
                if (!(result is T))
                    throw new InvalidCastException("The add-in tree item " + codon + " is a " + result.GetType().FullName + ", not a " + typeof(T).FullName);
                items.Add((T)result);
            }
            return items;
        }

        object BuildCodon(Codon codon, object caller)
        {
            IDoozer doozer;
            if (!AddInTree.Doozers.TryGetValue(codon.Name, out doozer))
                throw new CoreException("Doozer " + codon.Name + " not found! " + codon);
            if (!doozer.HandleConditions && codon.Conditions.Count > 0)
            {
                if (Condition.GetFailedAction(codon.Conditions, caller) != ConditionFailedAction.Nothing)
                    return null;
            }
            AddInTreeNode subItemNode = string.IsNullOrEmpty(codon.Id) ? null : GetChild(codon.Id);
            return doozer.BuildItem(new BuildItemArgs(caller, codon, codon.Conditions, subItemNode));
        }

        /// <summary>
        /// Orders codons so that each comes after those it names in insertafter and before those it
        /// names in insertbefore; otherwise the order they were added in stays.
        /// </summary>
        static List<Codon> TopologicalSort(List<Codon> input)
        {
            Dictionary<string, int> indexById = new Dictionary<string, int>();
            for (int i = 0; i < input.Count; i++)
            {
                string id = input[i].Id;
                if (!string.IsNullOrEmpty(id) && !indexById.ContainsKey(id))
                    indexById.Add(id, i);
            }
            List<int>[] before = new List<int>[input.Count];
            for (int i = 0; i < input.Count; i++)
                before[i] = new List<int>();
            for (int i = 0; i < input.Count; i++)
            {
                foreach (string id in SplitIds(input[i].InsertAfter))
                {
                    int other;
                    if (indexById.TryGetValue(id, out other) && other != i)
                        before[i].Add(other);
                }
                foreach (string id in SplitIds(input[i].InsertBefore))
                {
                    int other;
                    if (indexById.TryGetValue(id, out other) && other != i)
                        before[other].Add(i);
                }
            }
            List<Codon> output = new List<Codon>(input.Count);
            int[] state = new int[input.Count];
            for (int i = 0; i < input.Count; i++)
                Visit(i, input, before, state, output);
            return output;
        }

        static void Visit(int index, List<Codon> input, List<int>[] before, int[] state, List<Codon> output)
        {
            if (state[index] != 0)
                return;
            state[index] = 1;
            foreach (int other in before[index])
                Visit(other, input, before, state, output);
            state[index] = 2;
            output.Add(input[index]);
        }

        static IEnumerable<string> SplitIds(string ids)
        {
            if (string.IsNullOrEmpty(ids))
                yield break;
            foreach (string id in ids.Split(','))
            {
                string trimmed = id.Trim();
                if (trimmed.Length > 0)
                    yield return trimmed;
            }
        }
    }

    /// <summary>
    /// An error of the add-in core.
    /// </summary>
    [Serializable]
    public class CoreException : Exception
    {
        public CoreException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A path that is not in the add-in tree.
    /// </summary>
    [Serializable]
    public class TreePathNotFoundException : CoreException
    {
        public TreePathNotFoundException(string path)
            : base("Treepath not found: " + path)
        {
        }
    }
}
