// Stand-in for ICSharpCode.Core.Codon: one element of an .addin path (its name, id, attributes and conditions).
using System;
using System.Collections.Generic;

namespace ICSharpCode.Core
{
    /// <summary>
    /// An item of the add-in tree as written in the .addin file: the element name selects the
    /// doozer that builds it, the attributes are its <see cref="Properties"/>.
    /// </summary>
    public class Codon
    {
        readonly AddIn addIn;
        readonly string name;
        readonly Properties properties;
        readonly ICondition[] conditions;

        public Codon(AddIn addIn, string name, Properties properties, ICondition[] conditions)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (properties == null)
                throw new ArgumentNullException("properties");
            this.addIn = addIn;
            this.name = name;
            this.properties = properties;
            this.conditions = conditions ?? new ICondition[0];
        }

        /// <summary>The add-in whose file holds this codon.</summary>
        public AddIn AddIn
        {
            get { return addIn; }
        }

        /// <summary>The element name (the doozer's name).</summary>
        public string Name
        {
            get { return name; }
        }

        public string Id
        {
            get { return properties["id"]; }
        }

        public string InsertAfter
        {
            get { return properties["insertafter"]; }
        }

        public string InsertBefore
        {
            get { return properties["insertbefore"]; }
        }

        public Properties Properties
        {
            get { return properties; }
        }

        /// <summary>The conditions of the &lt;Condition&gt; elements around this codon.</summary>
        public IReadOnlyCollection<ICondition> Conditions
        {
            get { return conditions; }
        }

        public string this[string key]
        {
            get { return properties[key]; }
        }

        public override string ToString()
        {
            return string.Format("[Codon: name = {0}, id = {1}, addIn = {2}]", name, Id, addIn == null ? "" : addIn.FileName);
        }
    }
}
