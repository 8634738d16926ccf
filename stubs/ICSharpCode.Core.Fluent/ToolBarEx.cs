// Stand-in for ICSharpCode.Core.Fluent.ToolBarEx: a tool bar of the tool container, with where it
// docks, its owner container, and the flags of user-made bars (closable for good, a bar of copied
// tools, allowed to stand vertically, saved between runs). Text, state and style updates go on to
// its items.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.Core.Fluent
{
    public class ToolBarEx : ToolBar, IStatusUpdate
    {
        private readonly Codon codon;
        private readonly object caller;

        public ToolBarEx()
        {
            Dock = ContainerDock.Top;
            IsCanVerticalLayoutThisToolBar = true;
            Size = global::Fluent.RibbonControlSize.Small;
        }

        /// <summary>A bar built from a tool bar codon: its id is the bar's Name, its label the Header, its dock attribute the Dock.</summary>
        internal ToolBarEx(Codon codon, object caller)
            : this()
        {
            this.codon = codon;
            this.caller = caller;
            if (!string.IsNullOrEmpty(codon.Id))
                Name = codon.Id;
            ContainerDock dock;
            if (Enum.TryParse(codon["dock"], true, out dock))
                Dock = dock;
            UpdateText();
        }

        public ContainerDock Dock { get; set; }

        /// <summary>The tool container the bar was last docked in.</summary>
        public object DockOwner { get; set; }

        public global::Fluent.RibbonControlSize Size { get; set; }

        /// <summary>Closing removes the bar for good (a user-made bar) rather than hiding it.</summary>
        public bool IsCanRealClosedToolBar { get; set; }

        /// <summary>The bar was closed for good.</summary>
        public bool IsRealClosed { get; set; }

        public bool IsCanVerticalLayoutThisToolBar { get; set; }

        /// <summary>The bar is saved with the user's tool bars.</summary>
        public bool IsCanSave { get; set; }

        /// <summary>The bar holds copies of tools (a user-made bar).</summary>
        public bool IsCloneBar { get; set; }

        public void OnToolBarExChanged(EventArgs e)
        {
        }

        public void UpdateText()
        {
            if (codon != null && codon.Properties.Contains("label"))
                Header = StringParser.Parse(codon["label"]);
            CodonItemHelper.UpdateText(Items);
        }

        public void UpdateStatus(ForceSetControlStatusType forceType)
        {
            if (codon != null)
            {
                ConditionFailedAction action = Condition.GetFailedAction(codon.Conditions, caller);
                Visibility = action == ConditionFailedAction.Exclude || IsRealClosed ? Visibility.Collapsed : Visibility.Visible;
            }
            CodonItemHelper.UpdateStatus(Items, forceType);
        }

        public void UpdateSyle(string styleUri)
        {
            CodonItemHelper.ApplyStyle(this, styleUri);
            CodonItemHelper.UpdateStyle(Items, styleUri);
        }
    }
}
