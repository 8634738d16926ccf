// Stand-in for ICSharpCode.Core's doozers: IDoozer, BuildItemArgs and the built-in doozers
// (Class, Service), plus the lazy wrappers for doozers and condition evaluators that add-ins
// define in their <Runtime>.
using System;
using System.Collections.Generic;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Builds the object of a codon.
    /// </summary>
    public interface IDoozer
    {
        /// <summary>
        /// False: the tree leaves out codons whose conditions fail before asking the doozer.
        /// True: the doozer gets the conditions (in <see cref="BuildItemArgs.Conditions"/>) and decides.
        /// </summary>
        bool HandleConditions { get; }

        object BuildItem(BuildItemArgs args);
    }

    /// <summary>
    /// What a doozer gets to build one codon.
    /// </summary>
    public class BuildItemArgs
    {
        readonly object parameter;
        readonly Codon codon;
        readonly IReadOnlyCollection<ICondition> conditions;
        readonly AddInTreeNode subItemNode;

        public BuildItemArgs(object parameter, Codon codon, IReadOnlyCollection<ICondition> conditions, AddInTreeNode subItemNode)
        {
            if (codon == null)
                throw new ArgumentNullException("codon");
            this.parameter = parameter;
            this.codon = codon;
            this.conditions = conditions ?? new ICondition[0];
            this.subItemNode = subItemNode;
        }

        /// <summary>The caller that asked for the items.</summary>
        public object Parameter
        {
            get { return parameter; }
        }

        /// <summary>The caller that asked for the items (same as <see cref="Parameter"/>).</summary>
        public object Caller
        {
            get { return parameter; }
        }

        public Codon Codon
        {
            get { return codon; }
        }

        public AddIn AddIn
        {
            get { return codon.AddIn; }
        }

        public IReadOnlyCollection<ICondition> Conditions
        {
            get { return conditions; }
        }

        /// <summary>Builds the codon's sub-items (an empty list when it has none).</summary>
        public List<T> BuildSubItems<T>()
        {
            if (subItemNode == null)
                return new List<T>();
            return subItemNode.BuildChildItems<T>(parameter);
        }
    }

    /// <summary>
    /// &lt;Class id="..." class="..."/&gt;: an instance of the class from the add-in's assemblies.
    /// </summary>
    internal class ClassDoozer : IDoozer
    {
        public bool HandleConditions
        {
            get { return false; }
        }

        public object BuildItem(BuildItemArgs args)
        {
            return args.AddIn.CreateObject(args.Codon["class"]);
        }
    }

    /// <summary>
    /// A service declared in the add-in tree: the service type (the codon's id) and how to create it.
    /// </summary>
    internal class ServiceDescriptor
    {
        readonly Codon codon;

        public ServiceDescriptor(Codon codon)
        {
            this.codon = codon;
        }

        /// <summary>The full name of the service type (the codon's id).</summary>
        public string ServiceTypeName
        {
            get { return codon.Id; }
        }

        /// <summary>
        /// Finds the service type in the add-in's assemblies or in the loaded assemblies.
        /// </summary>
        public Type FindServiceType()
        {
            Type type = codon.AddIn.FindType(ServiceTypeName);
            if (type != null)
                return type;
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(ServiceTypeName, false);
                if (type != null)
                    return type;
            }
            return null;
        }

        /// <summary>Creates the service instance from the codon's class.</summary>
        public object CreateInstance()
        {
            return codon.AddIn.CreateObject(codon["class"]);
        }
    }

    /// <summary>
    /// &lt;Service id="Full.Name.Of.IService" class="Implementing.Class"/&gt; (in /Workspace/Services):
    /// registered by <see cref="CoreStartup.RunInitialization"/>, created on first request.
    /// </summary>
    internal class ServiceDoozer : IDoozer
    {
        public bool HandleConditions
        {
            get { return false; }
        }

        public object BuildItem(BuildItemArgs args)
        {
            return new ServiceDescriptor(args.Codon);
        }
    }

    /// <summary>
    /// A condition evaluator that an add-in defines in its &lt;Runtime&gt;; created on first use.
    /// </summary>
    internal sealed class LazyConditionEvaluator : IConditionEvaluator
    {
        readonly Runtime runtime;
        readonly string className;
        IConditionEvaluator evaluator;

        public LazyConditionEvaluator(Runtime runtime, string className)
        {
            this.runtime = runtime;
            this.className = className;
        }

        public bool IsValid(object caller, Condition condition)
        {
            if (evaluator == null)
            {
                evaluator = runtime.CreateInstance(className) as IConditionEvaluator;
                if (evaluator == null)
                    throw new CoreException("Condition evaluator class " + className + " not found in " + runtime.Assembly);
            }
            return evaluator.IsValid(caller, condition);
        }
    }
}
