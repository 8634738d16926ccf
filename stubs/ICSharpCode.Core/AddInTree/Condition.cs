// Stand-in for ICSharpCode.Core's conditions: ICondition, Condition, ConditionFailedAction and
// IConditionEvaluator.
using System;
using System.Collections.Generic;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// What happens to an item whose condition fails.
    /// </summary>
    public enum ConditionFailedAction
    {
        Nothing,
        Exclude,
        Disable
    }

    /// <summary>
    /// Decides a named condition (registered in the .addin's &lt;Runtime&gt; as a ConditionEvaluator).
    /// </summary>
    public interface IConditionEvaluator
    {
        bool IsValid(object caller, Condition condition);
    }

    /// <summary>
    /// A condition on the items of the add-in tree.
    /// </summary>
    public interface ICondition
    {
        ConditionFailedAction Action { get; set; }

        bool IsValid(object caller);
    }

    /// <summary>
    /// A &lt;Condition name="..." action="Exclude|Disable|Nothing" .../&gt; element: its evaluator is
    /// looked up by name in <see cref="AddInTree.ConditionEvaluators"/>.
    /// </summary>
    public class Condition : ICondition
    {
        readonly string name;
        readonly Properties properties;

        public Condition(string name, Properties properties)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            this.name = name;
            this.properties = properties ?? new Properties();
            Action = ParseAction(this.properties["action"]);
        }

        public ConditionFailedAction Action { get; set; }

        public bool IsValid(object caller)
        {
            IConditionEvaluator evaluator;
            if (!AddInTree.ConditionEvaluators.TryGetValue(name, out evaluator))
            {
                LoggingService.Info("Condition evaluator " + name + " not found");
                return false;
            }
            return evaluator.IsValid(caller, this);
        }

        /// <summary>
        /// The strongest action among the failing conditions (Nothing when all hold).
        /// </summary>
        public static ConditionFailedAction GetFailedAction(IEnumerable<ICondition> conditions, object caller)
        {
            ConditionFailedAction action = ConditionFailedAction.Nothing;
            if (conditions == null)
                return action;
            foreach (ICondition condition in conditions)
            {
                if (!condition.IsValid(caller))
                {
                    if (condition.Action == ConditionFailedAction.Disable)
                        action = ConditionFailedAction.Disable;
                    else
                        return ConditionFailedAction.Exclude;
                }
            }
            return action;
        }

        internal static ConditionFailedAction ParseAction(string text)
        {
            if (string.IsNullOrEmpty(text))
                return ConditionFailedAction.Exclude;
            return (ConditionFailedAction)Enum.Parse(typeof(ConditionFailedAction), text, true);
        }

        internal static Properties ReadAttributes(XmlElement element)
        {
            Properties properties = new Properties();
            foreach (XmlAttribute attribute in element.Attributes)
                properties[attribute.Name] = attribute.Value;
            return properties;
        }
    }
}
