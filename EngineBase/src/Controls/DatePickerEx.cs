using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EngineBase.Controls
{
    /// <summary>
    /// A date picker that shows and reads its date in CustomFormat, with an optional check box
    /// state (ShowCheckBox, Checked) and a drop-down calendar that can be turned off
    /// (ShowDropDown).
    /// </summary>
    public class DatePickerEx : DatePicker
    {
        public static readonly DependencyProperty CustomFormatProperty =
            DependencyProperty.Register("CustomFormat", typeof(string), typeof(DatePickerEx),
            new FrameworkPropertyMetadata("yyyy-MM-dd", (d, e) => ((DatePickerEx)d).ShowValue()));

        DatePickerTextBox textBox;

        public DatePickerEx()
        {
            ShowDropDown = true;
            SelectedDateChanged += (s, e) => ShowValue();
            CalendarOpened += (s, e) => { if (!ShowDropDown) IsDropDownOpen = false; };
            DateValidationError += DatePickerEx_DateValidationError;
        }

        public string CustomFormat
        {
            get { return (string)GetValue(CustomFormatProperty); }
            set { SetValue(CustomFormatProperty, value); }
        }

        public DateTime? Value
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }

        public bool ShowCheckBox { get; set; }

        public bool Checked { get; set; }

        public bool ShowDropDown { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as DatePickerTextBox;
            ShowValue();
        }

        void ShowValue()
        {
            if (textBox != null && SelectedDate.HasValue)
                textBox.Text = SelectedDate.Value.ToString(CustomFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text the picker cannot parse by itself is read in CustomFormat.
        /// </summary>
        void DatePickerEx_DateValidationError(object sender, DatePickerDateValidationErrorEventArgs e)
        {
            DateTime date;
            if (DateTime.TryParseExact(e.Text, CustomFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                e.ThrowException = false;
                SelectedDate = date;
            }
        }
    }
}
