// Part of the ICSharpCode.Core.Fluent stand-in: the menu items built from <MenuItem> codons --
// a command item (CoreMenuItem), a sub-menu (CoreMenu) and a file menu (backstage) tab
// (CoreBackstageTabItem). Each takes its header, icon and tooltip from the codon and its state
// from the codon's conditions; clicking runs the codon's command.
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace ICSharpCode.Core.Fluent
{
    internal class CoreMenuItem : global::Fluent.MenuItem, IStatusUpdate
    {
        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;

        public CoreMenuItem(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions)
            : this(codon, caller, conditions, true)
        {
        }

        protected CoreMenuItem(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions, bool withCommand)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? codon.Conditions;
            if (withCommand)
                Command = CodonItemHelper.CreateCommand(codon, caller, this, this.conditions);
            Icon = CodonItemHelper.CreateImage(CodonItemHelper.GetIcon(codon, "icon"), 16);
            if (codon.Properties.Contains("shortcut"))
                InputGestureText = codon["shortcut"];
            UpdateText();
        }

        public virtual void UpdateText()
        {
            Header = CodonItemHelper.GetLabel(codon);
            string tooltip = CodonItemHelper.GetText(codon, "tooltip");
            if (tooltip != null)
                ToolTip = tooltip;
            CodonItemHelper.UpdateText(Items);
        }

        public virtual void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(this, conditions, caller, forceType);
            CodonItemHelper.UpdateStatus(Items, forceType);
        }

        public virtual void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
            CodonItemHelper.UpdateStyle(Items, styleUri);
        }
    }

    /// <summary>
    /// A menu with sub-items (type="Menu"). A command named by the codon gets this menu item as its
    /// owner, so it can fill the sub-items itself.
    /// </summary>
    internal class CoreMenu : CoreMenuItem
    {
        public CoreMenu(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions, IList subItems)
            : base(codon, caller, conditions, false)
        {
            if (subItems != null)
            {
                foreach (object item in subItems)
                    Items.Add(item);
            }
            AbstractCommand command = CommandWrapper.CreateCommand(codon);
            if (command != null)
            {
                AbstractControlCommand controlCommand = command as AbstractControlCommand;
                if (controlCommand != null)
                    controlCommand.Control = this;
                command.Owner = this;
            }
        }
    }

    /// <summary>
    /// A tab of the file menu (backstage). The codon's command is created at once (its Control is
    /// this tab, its owner the caller) and runs each time the tab is selected.
    /// </summary>
    internal class CoreBackstageTabItem : global::Fluent.BackstageTabItem, IStatusUpdate
    {
        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;
        private readonly CommandWrapper command;

        public CoreBackstageTabItem(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? codon.Conditions;
            command = CodonItemHelper.CreateCommand(codon, caller, this, this.conditions);
            UpdateText();
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }

        public void UpdateText()
        {
            Header = CodonItemHelper.GetLabel(codon);
            string tooltip = CodonItemHelper.GetText(codon, "tooltip");
            if (tooltip != null)
                ToolTip = tooltip;
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(this, conditions, caller, forceType);
            if (IsEnabled && command != null)
                IsEnabled = command.CanExecute(null);
            IStatusUpdate content = Content as IStatusUpdate;
            if (content != null)
                content.UpdateStatus(forceType);
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
        }
    }
}
