// Part of the ICSharpCode.Core.Fluent stand-in: what the items built from codons share -- their
// texts and icons from the codon's attributes (through StringParser and the resource service),
// their state from the codon's conditions, and the style dictionary applied to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ICSharpCode.Core.Fluent
{
    internal static class CodonItemHelper
    {
        private static readonly DependencyProperty AppliedStyleProperty = DependencyProperty.RegisterAttached(
            "AppliedStyle", typeof(ResourceDictionary), typeof(CodonItemHelper), new PropertyMetadata(null));

        /// <summary>The codon's attribute with ${...} tags replaced; null when absent.</summary>
        internal static string GetText(Codon codon, string key)
        {
            if (codon == null || !codon.Properties.Contains(key))
                return null;
            return StringParser.Parse(codon[key]);
        }

        /// <summary>The codon's label as a WPF header (its '&amp;' access key turned into '_').</summary>
        internal static string GetLabel(Codon codon)
        {
            string label = GetText(codon, "label");
            return label == null ? null : MenuService.ConvertLabel(label);
        }

        /// <summary>The image named by the codon's attribute; null when absent or not found (logged).</summary>
        internal static ImageSource GetIcon(Codon codon, string key)
        {
            if (codon == null || !codon.Properties.Contains(key) || string.IsNullOrEmpty(codon[key]))
                return null;
            try
            {
                return FluentResourceService.GetBitmapSource(codon[key]);
            }
            catch (ResourceNotFoundException ex)
            {
                LoggingService.Info(ex.Message + " (" + codon + ")");
                return null;
            }
        }

        internal static Image CreateImage(ImageSource source, double size)
        {
            if (source == null)
                return null;
            return new Image { Source = source, Width = size, Height = size, Stretch = Stretch.Uniform };
        }

        internal static global::Fluent.RibbonControlSize GetSize(Codon codon, global::Fluent.RibbonControlSize defaultSize)
        {
            global::Fluent.RibbonControlSize size;
            if (codon != null && Enum.TryParse(codon["size"], true, out size))
                return size;
            return defaultSize;
        }

        /// <summary>The command wrapper of a codon that names a class or link, created now; otherwise null.</summary>
        internal static CommandWrapper CreateCommand(Codon codon, object caller, object control, IReadOnlyCollection<ICondition> conditions)
        {
            if (codon == null || !(codon.Properties.Contains("class") || codon.Properties.Contains("link")))
                return null;
            return new CommandWrapper(codon, caller, control, true, conditions);
        }

        /// <summary>
        /// The force values that turn every control off: Disable, and the preview/test states the
        /// workbenches pass for an unregistered copy in preview. The other values leave each
        /// control to its conditions and command.
        /// </summary>
        internal static bool IsForcedDisabled(ForceSetControlStatusType force)
        {
            return force == ForceSetControlStatusType.Disable
                || force == ForceSetControlStatusType.预览版
                || force == ForceSetControlStatusType.FORCE_PRODUCT_TESTVERSION;
        }

        /// <summary>Hides the element when its conditions exclude it and disables it when they (or the force value) disable it.</summary>
        internal static void UpdateStatus(UIElement element, IReadOnlyCollection<ICondition> conditions, object caller, ForceSetControlStatusType force)
        {
            ConditionFailedAction action = Condition.GetFailedAction(conditions, caller);
            element.Visibility = action == ConditionFailedAction.Exclude ? Visibility.Collapsed : Visibility.Visible;
            element.IsEnabled = action == ConditionFailedAction.Nothing && !IsForcedDisabled(force);
        }

        /// <summary>Replaces the style dictionary last applied to the element by the one at the URI.</summary>
        internal static void ApplyStyle(FrameworkElement element, string styleUri)
        {
            ResourceDictionary old = (ResourceDictionary)element.GetValue(AppliedStyleProperty);
            if (old != null)
                element.Resources.MergedDictionaries.Remove(old);
            if (string.IsNullOrEmpty(styleUri))
            {
                element.ClearValue(AppliedStyleProperty);
                return;
            }
            ResourceDictionary dictionary = new ResourceDictionary { Source = new Uri(styleUri, UriKind.RelativeOrAbsolute) };
            element.Resources.MergedDictionaries.Add(dictionary);
            element.SetValue(AppliedStyleProperty, dictionary);
        }

        internal static void UpdateText(IEnumerable items)
        {
            if (items == null)
                return;
            foreach (object item in items)
            {
                IStatusUpdate update = item as IStatusUpdate;
                if (update != null)
                    update.UpdateText();
            }
        }

        internal static void UpdateStatus(IEnumerable items, ForceSetControlStatusType force)
        {
            if (items == null)
                return;
            foreach (object item in items)
            {
                IStatusUpdate update = item as IStatusUpdate;
                if (update != null)
                    update.UpdateStatus(force);
            }
        }

        internal static void UpdateStyle(IEnumerable items, string styleUri)
        {
            if (items == null)
                return;
            foreach (object item in items)
            {
                IStatusUpdate update = item as IStatusUpdate;
                if (update != null)
                    update.UpdateSyle(styleUri);
            }
        }
    }
}
