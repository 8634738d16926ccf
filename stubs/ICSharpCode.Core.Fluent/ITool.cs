// Stand-in for ICSharpCode.Core.Fluent.ITool and ManageToolsService: a tool bar item built from a
// codon, which the tool manager can copy into user-made tool bars, and the list of such tools the
// tool bars built so far hold.
using System.Collections.Generic;

namespace ICSharpCode.Core.Fluent
{
    public interface ITool
    {
        /// <summary>The codon the tool was built from (null for a separator made in code).</summary>
        Codon Codon { get; }

        /// <summary>Whether a copy of the tool can be put on another tool bar.</summary>
        bool IsCanClone { get; }

        /// <summary>The object whose ICloneable.Clone gives a new copy of the tool.</summary>
        object CloneObject { get; }
    }

    public static class ManageToolsService
    {
        private static readonly List<ITool> tools = new List<ITool>();

        /// <summary>The tools built from the add-in tree's tool bars, one per codon.</summary>
        public static List<ITool> Tools
        {
            get { return tools; }
        }

        internal static void Register(ITool tool)
        {
            if (tool.Codon == null)
                return;
            lock (tools)
            {
                if (!tools.Exists(t => t.Codon == tool.Codon))
                    tools.Add(tool);
            }
        }
    }
}
