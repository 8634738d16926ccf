// Stand-in for Fluent.Spinner: a numeric input with Minimum, Maximum and Increment. Value may be
// empty (null). InputText is the text of its input box (the template part
// PART_TextBox, when the style gives one): typing a number there sets Value, and a new Value is
// written back as text. While AutoChangeValueWithInRange is true (the default) Value is kept
// within [Minimum, Maximum]; when false it is left as entered, for the caller to check.
// ValueChanged gives NaN for an empty value.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Fluent
{
    public class Spinner : Control
    {
        /// <summary>
        /// In this stub Value is a nullable double, while Fluent's Spinner holds a plain double.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(Spinner),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(Spinner), new FrameworkPropertyMetadata(0.0, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(Spinner), new FrameworkPropertyMetadata(10000.0, OnRangeChanged));

        /// <summary>
        /// Only stored in this stub, since nothing here steps Value by it. Fluent's up and down
        /// buttons add or subtract Increment.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(double), typeof(Spinner), new FrameworkPropertyMetadata(1.0));

        public static readonly DependencyProperty InputTextProperty = DependencyProperty.Register(
            "InputText", typeof(string), typeof(Spinner), new FrameworkPropertyMetadata(null, OnInputTextChanged));

        public static readonly DependencyProperty InputTextBoxBackgroundProperty = DependencyProperty.Register(
            "InputTextBoxBackground", typeof(Brush), typeof(Spinner), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty AutoChangeValueWithInRangeProperty = DependencyProperty.Register(
            "AutoChangeValueWithInRange", typeof(bool), typeof(Spinner), new FrameworkPropertyMetadata(true, OnRangeChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(Spinner));

        private bool _updatingText;
        private TextBox _textBox;

        public Spinner()
        {
            UpdateInputText();
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        /// <summary>The text currently in the input box.</summary>
        public string InputText
        {
            get { return (string)GetValue(InputTextProperty); }
            set { SetValue(InputTextProperty, value); }
        }

        public Brush InputTextBoxBackground
        {
            get { return (Brush)GetValue(InputTextBoxBackgroundProperty); }
            set { SetValue(InputTextBoxBackgroundProperty, value); }
        }

        public bool AutoChangeValueWithInRange
        {
            get { return (bool)GetValue(AutoChangeValueWithInRangeProperty); }
            set { SetValue(AutoChangeValueWithInRangeProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _textBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (_textBox != null)
                _textBox.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("InputText")
                {
                    Source = this,
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                });
        }

        /// <summary>Selects the whole text of the input box.</summary>
        public void SelectAll()
        {
            if (_textBox != null)
                _textBox.SelectAll();
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            Spinner spinner = (Spinner)d;
            double? value = (double?)baseValue;
            if (value == null || !spinner.AutoChangeValueWithInRange)
                return value;
            return Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, value.Value));
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Spinner spinner = (Spinner)d;
            spinner.UpdateInputText();
            double oldValue = ((double?)e.OldValue) ?? double.NaN;
            double newValue = ((double?)e.NewValue) ?? double.NaN;
            spinner.RaiseEvent(new RoutedPropertyChangedEventArgs<double>(oldValue, newValue, ValueChangedEvent));
        }

        /// <summary>
        /// The input box is bound with PropertyChanged, so this parses on every keystroke and
        /// leaves Value unchanged for unparsable text. Fluent applies the typed text on Enter or
        /// when the box loses focus.
        /// </summary>
        private static void OnInputTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Spinner spinner = (Spinner)d;
            if (spinner._updatingText)
                return;
            string text = (string)e.NewValue;
            double value;
            if (string.IsNullOrWhiteSpace(text))
                spinner.Value = null;
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                spinner.Value = value;
        }

        /// <summary>
        /// The number is written with the culture's default format, unlike Fluent, which formats it
        /// through its Format property.
        /// </summary>
        private void UpdateInputText()
        {
            _updatingText = true;
            try
            {
                double? value = Value;
                InputText = value == null ? string.Empty : value.Value.ToString(CultureInfo.CurrentCulture);
            }
            finally
            {
                _updatingText = false;
            }
        }
    }
}
