// Stand-in for MahApps.Metro.Controls.NumericUpDown: a numeric input with Minimum, Maximum,
// Interval and a display StringFormat; Value is kept within [Minimum, Maximum].
using System;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// This stub has no template, buttons or key handling, so it draws nothing and Interval never
    /// steps Value. MahApps shows a text box whose up and down buttons add or subtract Interval.
    /// </summary>
    public class NumericUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(double.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(double.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
            "Interval", typeof(double), typeof(NumericUpDown), new FrameworkPropertyMetadata(1d));

        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(
            "StringFormat", typeof(string), typeof(NumericUpDown), new FrameworkPropertyMetadata(string.Empty));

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

        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            if (baseValue == null)
                return null;
            NumericUpDown ud = (NumericUpDown)d;
            double value = (double)baseValue;
            return Math.Max(ud.Minimum, Math.Min(ud.Maximum, value));
        }
    }
}
