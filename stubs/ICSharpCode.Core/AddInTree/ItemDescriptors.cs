// Stand-in for ICSharpCode.Core's menu and tool bar descriptors and doozers (MenuItemDescriptor,
// ToolbarItemDescriptor) and the maker's ribbon tab, group, tile and backstage tab items: the core
// describes the items, the presentation part (ICSharpCode.Core.Fluent) creates the controls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ICSharpCode.Core
{
    /// <summary>
    /// An item built from a codon: the caller, the codon (label, icon, tooltip, class, type ...),
    /// its conditions (to exclude or disable the control) and its sub-items.
    /// </summary>
    public abstract class ItemDescriptor
    {
        readonly object caller;
        readonly Codon codon;
        readonly IList subItems;
        readonly IReadOnlyCollection<ICondition> conditions;

        protected ItemDescriptor(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
        {
            if (codon == null)
                throw new ArgumentNullException("codon");
            this.caller = caller;
            this.codon = codon;
            this.subItems = subItems ?? new ArrayList();
            this.conditions = conditions ?? new ICondition[0];
        }

        public object Caller
        {
            get { return caller; }
        }

        public Codon Codon
        {
            get { return codon; }
        }

        /// <summary>The descriptors of the sub-items.</summary>
        public IList SubItems
        {
            get { return subItems; }
        }

        public IReadOnlyCollection<ICondition> Conditions
        {
            get { return conditions; }
        }
    }

    /// <summary>&lt;MenuItem id label icon class type="Item|Separator|Menu|CheckBox|Builder"&gt;: a menu item.</summary>
    public class MenuItemDescriptor : ItemDescriptor
    {
        public MenuItemDescriptor(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
            : base(caller, codon, subItems, conditions)
        {
        }
    }

    /// <summary>&lt;ToolbarItem id label icon tooltip class type&gt;: a tool bar item.</summary>
    public class ToolbarItemDescriptor : ItemDescriptor
    {
        public ToolbarItemDescriptor(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
            : base(caller, codon, subItems, conditions)
        {
        }
    }

    /// <summary>&lt;Tab id label&gt;: a ribbon tab; its sub-items are its groups.</summary>
    public class TabItemDescriptor : ItemDescriptor
    {
        public TabItemDescriptor(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
            : base(caller, codon, subItems, conditions)
        {
        }
    }

    /// <summary>&lt;Group id label&gt;: a group of a ribbon tab; its sub-items are its buttons.</summary>
    public class GroupItemDescriptor : ItemDescriptor
    {
        public GroupItemDescriptor(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
            : base(caller, codon, subItems, conditions)
        {
        }
    }

    /// <summary>&lt;Tile id label icon class&gt;: a tile.</summary>
    public class TileItemDescriptor : ItemDescriptor
    {
        public TileItemDescriptor(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
            : base(caller, codon, subItems, conditions)
        {
        }
    }

    /// <summary>&lt;BackstageTab id label icon class&gt;: a tab of the backstage (the file menu).</summary>
    public class BackstageTabItemDescriptor : ItemDescriptor
    {
        public BackstageTabItemDescriptor(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
            : base(caller, codon, subItems, conditions)
        {
        }
    }

    /// <summary>
    /// Builds an item descriptor with its sub-items; conditions go into the descriptor.
    /// </summary>
    internal abstract class ItemDescriptorDoozer : IDoozer
    {
        public bool HandleConditions
        {
            get { return true; }
        }

        public object BuildItem(BuildItemArgs args)
        {
            if (Condition.GetFailedAction(args.Conditions, args.Caller) == ConditionFailedAction.Exclude)
                return null;
            return Create(args.Caller, args.Codon, args.BuildSubItems<object>(), args.Conditions);
        }

        protected abstract ItemDescriptor Create(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions);
    }

    internal class MenuItemDoozer : ItemDescriptorDoozer
    {
        protected override ItemDescriptor Create(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
        {
            return new MenuItemDescriptor(caller, codon, subItems, conditions);
        }
    }

    internal class ToolbarItemDoozer : ItemDescriptorDoozer
    {
        protected override ItemDescriptor Create(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
        {
            return new ToolbarItemDescriptor(caller, codon, subItems, conditions);
        }
    }

    internal class TabItemDoozer : ItemDescriptorDoozer
    {
        protected override ItemDescriptor Create(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
        {
            return new TabItemDescriptor(caller, codon, subItems, conditions);
        }
    }

    internal class GroupItemDoozer : ItemDescriptorDoozer
    {
        protected override ItemDescriptor Create(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
        {
            return new GroupItemDescriptor(caller, codon, subItems, conditions);
        }
    }

    internal class TileItemDoozer : ItemDescriptorDoozer
    {
        protected override ItemDescriptor Create(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
        {
            return new TileItemDescriptor(caller, codon, subItems, conditions);
        }
    }

    internal class BackstageTabItemDoozer : ItemDescriptorDoozer
    {
        protected override ItemDescriptor Create(object caller, Codon codon, IList subItems, IReadOnlyCollection<ICondition> conditions)
        {
            return new BackstageTabItemDescriptor(caller, codon, subItems, conditions);
        }
    }
}
