// Part of the ICSharpCode.Core.Fluent stand-in: the buttons built from codons -- a ribbon (or file
// menu) button (CoreRibbonButton), a tile (Tile) and a tool bar button (ToolBarButton). Each shows
// the codon's label, icon and tooltip, takes its state from the codon's conditions and runs the
// codon's command when clicked. Ribbon and tool bar buttons are tools the tool manager can copy;
// they are named after the codon's id.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.Core.Fluent
{
    internal class CoreRibbonButton : global::Fluent.Button, IStatusUpdate, ITool, ICloneable
    {
        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;

        public CoreRibbonButton(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? codon.Conditions;
            Name = codon.Id;
            Size = CodonItemHelper.GetSize(codon, global::Fluent.RibbonControlSize.Large);
            Icon = CodonItemHelper.CreateImage(CodonItemHelper.GetIcon(codon, "icon"), 16);
            LargeIcon = CodonItemHelper.CreateImage(CodonItemHelper.GetIcon(codon, "largeicon") ?? CodonItemHelper.GetIcon(codon, "icon"), 32);
            Command = CodonItemHelper.CreateCommand(codon, caller, this, this.conditions);
            UpdateText();
            ManageToolsService.Register(this);
        }

        public Codon Codon
        {
            get { return codon; }
        }

        public bool IsCanClone
        {
            get { return Command != null; }
        }

        public object CloneObject
        {
            get { return this; }
        }

        /// <summary>A tool bar button for the same codon (a copy for a user-made tool bar).</summary>
        public object Clone()
        {
            return new ToolBarButton(codon, caller, conditions, true);
        }

        public void UpdateText()
        {
            Header = CodonItemHelper.GetLabel(codon);
            ToolTip = CodonItemHelper.GetText(codon, "tooltip") ?? Header;
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(this, conditions, caller, forceType);
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
        }
    }

    /// <summary>A tile of the file menu's pages: a large button of the codon's size.</summary>
    public class Tile : Button, IStatusUpdate
    {
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
            "Size", typeof(global::Fluent.RibbonControlSize), typeof(Tile), new FrameworkPropertyMetadata(global::Fluent.RibbonControlSize.Middle));

        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;
        private readonly TextBlock label = new TextBlock { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };

        public Tile(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? codon.Conditions;
            Size = CodonItemHelper.GetSize(codon, global::Fluent.RibbonControlSize.Middle);
            StackPanel panel = new StackPanel();
            Image image = CodonItemHelper.CreateImage(CodonItemHelper.GetIcon(codon, "largeicon") ?? CodonItemHelper.GetIcon(codon, "icon"), 32);
            if (image != null)
                panel.Children.Add(image);
            panel.Children.Add(label);
            Content = panel;
            Command = CodonItemHelper.CreateCommand(codon, caller, this, this.conditions);
            UpdateText();
        }

        public global::Fluent.RibbonControlSize Size
        {
            get { return (global::Fluent.RibbonControlSize)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        public void UpdateText()
        {
            label.Text = CodonItemHelper.GetText(codon, "label");
            string tooltip = CodonItemHelper.GetText(codon, "tooltip");
            if (tooltip != null)
                ToolTip = tooltip;
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(this, conditions, caller, forceType);
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
        }
    }

    /// <summary>A tool bar button: the codon's icon (or its label when it has none) with its tooltip.</summary>
    internal class ToolBarButton : Button, IStatusUpdate, ITool, ICloneable
    {
        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;
        private readonly bool hasIcon;

        public ToolBarButton(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions)
            : this(codon, caller, conditions, false)
        {
        }

        /// <param name="isCopy">True for a copy made for a user tool bar; only originals are listed as tools.</param>
        public ToolBarButton(Codon codon, object caller, IReadOnlyCollection<ICondition> conditions, bool isCopy)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? codon.Conditions;
            Name = codon.Id;
            Image image = CodonItemHelper.CreateImage(CodonItemHelper.GetIcon(codon, "icon"), 16);
            hasIcon = image != null;
            if (hasIcon)
                Content = image;
            Command = CodonItemHelper.CreateCommand(codon, caller, this, this.conditions);
            UpdateText();
            if (!isCopy)
                ManageToolsService.Register(this);
        }

        public Codon Codon
        {
            get { return codon; }
        }

        public bool IsCanClone
        {
            get { return Command != null; }
        }

        public object CloneObject
        {
            get { return this; }
        }

        public object Clone()
        {
            return new ToolBarButton(codon, caller, conditions, true);
        }

        public void UpdateText()
        {
            string label = CodonItemHelper.GetText(codon, "label");
            if (!hasIcon)
                Content = label;
            ToolTip = CodonItemHelper.GetText(codon, "tooltip") ?? label;
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            CodonItemHelper.UpdateStatus(this, conditions, caller, forceType);
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
        }
    }

    /// <summary>
    /// A separator (of a menu or, with inToolbar, of a tool bar) that hides when its conditions
    /// exclude it. A copy is a plain tool bar separator.
    /// </summary>
    public class ConditionalSeparator : Separator, IStatusUpdate, ITool, ICloneable
    {
        private readonly Codon codon;
        private readonly object caller;
        private readonly IReadOnlyCollection<ICondition> conditions;

        public ConditionalSeparator(Codon codon, object caller, bool inToolbar, IReadOnlyCollection<ICondition> conditions)
        {
            this.codon = codon;
            this.caller = caller;
            this.conditions = conditions ?? (codon == null ? null : codon.Conditions);
            if (inToolbar)
                SetResourceReference(StyleProperty, ToolBar.SeparatorStyleKey);
        }

        public Codon Codon
        {
            get { return codon; }
        }

        public bool IsCanClone
        {
            get { return true; }
        }

        public object CloneObject
        {
            get { return this; }
        }

        public object Clone()
        {
            return new ConditionalSeparator(null, caller, true, null);
        }

        public void UpdateText()
        {
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            ConditionFailedAction action = Condition.GetFailedAction(conditions, caller);
            Visibility = action == ConditionFailedAction.Exclude ? Visibility.Collapsed : Visibility.Visible;
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
        }
    }
}
