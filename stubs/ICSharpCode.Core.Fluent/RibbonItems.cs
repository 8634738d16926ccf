// Part of the ICSharpCode.Core.Fluent stand-in: the ribbon items built from the add-in tree -- a
// tab (CoreRibbonTabItem, from a <Tab> codon) with its groups (CoreRibbonGroupBox, from <Group>
// codons) of buttons, a group of contextual tabs (CoreContextualTabGroup), and the quick access
// entries (FQuickAccessMenuItem) of the buttons whose codon asks for one.
using System.Collections.Generic;
using System.Windows;

namespace ICSharpCode.Core.Fluent
{
    internal class CoreRibbonTabItem : global::Fluent.RibbonTabItem, IStatusUpdate
    {
        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;

        public CoreRibbonTabItem(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? codon.Conditions;
            UpdateText();
        }

        public Codon Codon
        {
            get { return codon; }
        }

        public void UpdateText()
        {
            Header = CodonItemHelper.GetText(codon, "label");
            CodonItemHelper.UpdateText(Groups);
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(this, conditions, caller, forceType);
            CodonItemHelper.UpdateStatus(Groups, forceType);
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
            CodonItemHelper.UpdateStyle(Groups, styleUri);
        }
    }

    internal class CoreRibbonGroupBox : global::Fluent.RibbonGroupBox, IStatusUpdate
    {
        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;

        public CoreRibbonGroupBox(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? codon.Conditions;
            UpdateText();
        }

        public void UpdateText()
        {
            Header = CodonItemHelper.GetText(codon, "label");
            CodonItemHelper.UpdateText(Items);
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(this, conditions, caller, forceType);
            CodonItemHelper.UpdateStatus(Items, forceType);
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
            CodonItemHelper.UpdateStyle(Items, styleUri);
        }
    }

    /// <summary>The contextual tabs whose codons name the same contextualgroup; its header is that attribute.</summary>
    internal class CoreContextualTabGroup : global::Fluent.RibbonContextualTabGroup, IStatusUpdate
    {
        private readonly string headerText;

        public CoreContextualTabGroup(string headerText)
        {
            this.headerText = headerText;
            UpdateText();
        }

        public void UpdateText()
        {
            Header = StringParser.Parse(headerText);
            CodonItemHelper.UpdateText(Items);
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(Items, forceType);
            bool anyVisible = false;
            foreach (global::Fluent.RibbonTabItem tab in Items)
                anyVisible |= tab.Visibility == Visibility.Visible;
            Visibility = anyVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
            CodonItemHelper.UpdateStyle(Items, styleUri);
        }
    }

    /// <summary>The quick access toolbar entry of a ribbon button.</summary>
    public class FQuickAccessMenuItem : global::Fluent.QuickAccessMenuItem, IStatusUpdate
    {
        internal FQuickAccessMenuItem(CoreRibbonButton target)
        {
            Target = target;
            UpdateText();
        }

        public void UpdateText()
        {
            Header = ((CoreRibbonButton)Target).Header;
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            IsEnabled = Target.IsEnabled;
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
        }
    }

    /// <summary>
    /// The quick access entries of the ribbon buttons built so far: one for each button whose codon
    /// has a quickaccess attribute, checked (shown on the quick access toolbar) when it is "true".
    /// </summary>
    public static class FQuickAccessMenuItems
    {
        private static readonly List<FQuickAccessMenuItem> list = new List<FQuickAccessMenuItem>();

        public static List<FQuickAccessMenuItem> FQuickAccessMenuItemList
        {
            get { return list; }
        }

        internal static void Add(CoreRibbonButton button)
        {
            string value = button.Codon["quickaccess"];
            if (string.IsNullOrEmpty(value))
                return;
            FQuickAccessMenuItem item = new FQuickAccessMenuItem(button);
            item.IsChecked = string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
            list.Add(item);
        }
    }
}
