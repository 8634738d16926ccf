/*
 * Pairs a label with one editor (a text box, a date picker or a numeric up-down) and a button, all
 * inside the grid `mainHost`. Most properties read and write the child controls directly; only the
 * control type, the date format and the format string are kept in fields. Setting ControlType runs
 * SetControlType, which shows the chosen editor and gives its grid column the star width. The
 * text, date, checked, numeric-value and format setters raise PropertyChanged under their own
 * names. A button click first raises a "ButtonClick" notification and then runs the command stored
 * by SetControlButtonCommad.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using EngineBase;
using MahApps.Metro.Controls;
using EngineBase.Services;

namespace EngineBase.Controls
{
    /// <summary>
    /// ControlWithLabel.xaml 的互動邏輯
    /// </summary>
    public partial class ControlWithLabel : UserControlEx, INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until SetControlButtonCommad is called; while it is null the click handler
        /// only sends the notification.
        /// </summary>
        protected ICommand _btnCommand = null;

        /// <summary>
        /// Backing field for ControlType; until it is set, it holds the enum's zero value, which
        /// the constructor applies through SetControlType.
        /// </summary>
        private ControlWithLabelType _controlType;
        private DatePickerExValueFormats _dateFormat;
        /// <summary>
        /// Keeps the last CustomFormat read back from the date picker by the
        /// ControlDatePickerFormat setter; it stays empty until that setter first runs.
        /// </summary>
        private string _ControlDatePickerFormatStr = "";

        public ControlWithLabel()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because SetControlType uses txbTB, dpDate,
            // numUd and mainHost, which are set only once the XAML has loaded. It applies the
            // default type so the layout is consistent from the start.
            SetControlType(ControlType);
            // The dropdown is enabled only if the picker starts out checked; this is read once
            // here, and the ControlDateChecked setter does not update it.
            dpDate.ShowDropDown = dpDate.Checked;

            // The handler is attached once per instance, so each click runs the notification and
            // the command once.
            btnButton.Click += btnButton_Click; 

        }

        /// <summary>
        /// Listeners tell clicks apart by the name "ButtonClick", which belongs to no property. The
        /// command gets the button itself as its parameter and runs after the notification.
        /// </summary>
        void btnButton_Click(object sender, RoutedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("ButtonClick"));
            if (_btnCommand != null)
                _btnCommand.Execute(sender);
        }

        #region Public Property

        [Category("ControlWithLabel")]
        public string HeaderLabel
        {
            set
            {
                ControlLabel.Content = value;
            }
            get
            {
                return ControlLabel.Content.ToString();
            }
        }


        [Category("ControlWithLabel")]
        public double HeaderLabelMinWidth
        {
            set
            {
                ControlLabel.MinWidth = value;
            }
            get
            {
                return ControlLabel.MinWidth;
            }
        }


        /// <summary>
        /// ControlButtonMinWidth
        /// </summary>
        [Category("ControlWithLabel")]
        public double ControlButtonMinWidth
        {
            set
            {
                btnButton.MinWidth = value;
            }
            get
            {
                return btnButton.MinWidth;
            }
        }

        /// <summary>
        /// 控制項類型
        /// </summary>
        [Category("ControlWithLabel")]
        public ControlWithLabelType ControlType
        {
            set
            {
                // The field is stored before the layout changes, so the getter already returns the
                // new type while SetControlType runs.
                _controlType = value;
                SetControlType(value);
            }
            get
            {
                return _controlType;
            }
        }


        /// <summary>
        /// ControlText
        /// </summary>
        [Category("ControlWithLabel")]
        public string ControlText
        {
            set
            {
                // The text goes in through the dependency property, so bindings on txbTB see it.
                // The notification below is raised even when the text did not change.
                txbTB.SetValue(TextBox.TextProperty, value);
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ControlText"));
            }
            get
            {
                return (string)txbTB.GetValue(TextBox.TextProperty);
            }
        }
        /// <summary>
        /// ControlTextReadOnly
        /// </summary>
        [Category("ControlWithLabel")]
        public bool ControlTextReadOnly
        {
            set
            {
                txbTB.SetValue(TextBoxBase.IsReadOnlyProperty, value);
            }
            get
            {
                return (bool)txbTB.GetValue(TextBoxBase.IsReadOnlyProperty);
            }
        }


        /// <summary>
        /// ControlDateTime
        /// </summary>
        [Category("ControlWithLabel")]
        public DateTime? ControlDateTime
        {
            set
            {
                // The value is passed to the picker unchanged, null included, and the notification
                // follows every assignment.
                dpDate.Value = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ControlDateTime"));
            }
            get
            {
                return dpDate.Value;
            }
        }
        /// <summary>
        /// ControlDatePickerFormat
        /// </summary>
        [Category("ControlWithLabel")]
        public DatePickerExValueFormats ControlDatePickerFormat
        {
            set
            {
                _dateFormat = value;
                // An enum value with no case here leaves CustomFormat unchanged, so the picker
                // keeps its previous format. For example, HHMM sets "HH:mm", which shows quarter
                // past nine in the evening as "21:15".
                switch (_dateFormat)
                {

                    case DatePickerExValueFormats.DDMMYYYYHHMMSS:
                        dpDate.CustomFormat = "dd/MM/yyyy HH:mm:ss";
                        break;
                    case DatePickerExValueFormats.DDMMYYYY:
                        dpDate.CustomFormat = "dd/MM/yyyy";
                        break;
                    case DatePickerExValueFormats.HHMM:
                        dpDate.CustomFormat = "HH:mm";
                        break;
                    case DatePickerExValueFormats.HHMMSS:
                        dpDate.CustomFormat = "HH:mm:ss";
                        break;
                    case DatePickerExValueFormats.MMDDYYYY:
                        dpDate.CustomFormat = "MM/dd/yyyy";
                        break;
                    case DatePickerExValueFormats.MMDDYYYYHHMMSS:
                        dpDate.CustomFormat = "MM/dd/yyyy HH:mm:ss";
                        break;



                }
                // The string is read back from dpDate rather than taken from the switch, so it
                // matches the format the picker is really using, even after an unmatched value.
                _ControlDatePickerFormatStr = dpDate.CustomFormat;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ControlDatePickerFormat"));
            }
            get
            {
                return _dateFormat;
            }
        }
        /// <summary>
        /// ControlDatePickerFormatStr
        /// </summary>
        public string ControlDatePickerFormatStr
        {
            // Read-only: it changes only through the ControlDatePickerFormat setter, and no
            // notification is raised under this property's own name.
            get
            {
                return _ControlDatePickerFormatStr;
            }
        }


        /// <summary>
        /// ControlButtonVisibility
        /// </summary>
        [Category("ControlWithLabel")]
        public Visibility ControlButtonVisibility
        {
            set
            {
                btnButton.Visibility = value;
            }
            get
            {
                return btnButton.Visibility;
            }
        }
        /// <summary>
        /// ControlLabelVisibility
        /// </summary>
        [Category("ControlWithLabel")]
        public Visibility ControlLabelVisibility
        {
            set
            {
                ControlLabel.Visibility = value;
            }
            get
            {
                return ControlLabel.Visibility;
            }
        }
        /// <summary>
        /// ButtonContent
        /// </summary>
        [Category("ControlWithLabel")]
        public string ButtonContent
        {
            set
            {
                btnButton.Content = value;
            }
            get
            {
                // Returns the content's string form, so a value set through ButtonContent comes
                // back as the same string.
                return btnButton.Content.ToString();
            }
        }
        
        /// <summary>
        /// ControlDateShowCheckBox
        /// </summary>
        [Category("ControlWithLabel")]
        public bool ControlDateShowCheckBox
        {
            set
            {
                dpDate.ShowCheckBox = value;
            }
            get
            {
                return dpDate.ShowCheckBox;
            }
        }
        /// <summary>
        /// ControlDateChecked
        /// </summary>
        [Category("ControlWithLabel")]
        public bool ControlDateChecked
        {
            set
            {
                // The setter changes only Checked; ShowDropDown keeps the value it was given in
                // the constructor.
                dpDate.Checked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ControlDateChecked"));
            }
            get
            {
                return dpDate.Checked;
            }
        }


        /// <summary>
        /// ControlNumericMaxValue
        /// </summary>
        [Category("ControlWithLabel")]
        public double ControlNumericMaxValue
        {
            set
            {
                // The limit is handed straight to numUd; no check here keeps the minimum at or
                // below the maximum.
                numUd.Maximum = value;
            }
            get
            {
                return numUd.Maximum;
            }
        }
        /// <summary>
        /// ControlNumericMinValue
        /// </summary>
        [Category("ControlWithLabel")]
        public double ControlNumericMinValue
        {
            set
            {
                numUd.Minimum = value;
            }
            get
            {
                return numUd.Minimum;
            }
        }
        /// <summary>
        /// ControlNumericInterval
        /// </summary>
        [Category("ControlWithLabel")]
        public double ControlNumericInterval
        {
            set
            {
                numUd.Interval = value;
            }
            get
            {
                return numUd.Interval;
            }
        }
        /// <summary>
        /// ControlNumericStringFormat
        /// </summary>
        [Category("ControlWithLabel")]
        public string ControlNumericStringFormat
        {
            set
            {
                numUd.StringFormat = value;
            }
            get
            {
                return numUd.StringFormat;
            }
        }
        /// <summary>
        /// ControlNumericValue
        /// </summary>
        [Category("ControlWithLabel")]
        public Double? ControlNumericValue
        {
            set
            {
                // Null goes straight to numUd; the notification is raised after every assignment,
                // whether or not the value changed.
                numUd.Value = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ControlNumericValue"));
            }
            get
            {
                return numUd.Value;
            }
        }

        /// <summary>
        /// SetControlNumericDependencyProperty 
        /// </summary>
        public void SetControlNumericDependencyProperty(DependencyProperty property, object value)
        {
            // This reaches numUd properties that have no wrapper here. WPF's SetValue throws if
            // the value does not fit the property's type.
            numUd.SetValue(property, value);
        }


        /// <summary>
        /// ControlButtonCommad 
        /// </summary>
        public void SetControlButtonCommad(Action<object> execute)
        {
            // Any earlier command is replaced. The click handler calls only Execute, so whether
            // the command can run is never checked before a click runs it.
            this._btnCommand = new DelegateCommand(execute);
        }

        #endregion

        /// <summary>
        /// This class raises the event from its setters and from the click handler. When the user
        /// edits inside a child control, none of that code runs.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// 設定控制項顯示類型
        /// </summary>
        private void SetControlType(ControlWithLabelType type)
        {
            // Each case makes one editor Visible and the other two Hidden, so the hidden ones
            // still hold their place in layout. It also gives the star width to the visible
            // editor's column: 1 for text, 2 for numeric, 3 for date. Column 4 stays Auto in every
            // case, so mainHost must have at least five columns. A type with no case leaves
            // visibility and widths as they were.
            switch (type)
            {
                case ControlWithLabelType.TextBox: 
                    txbTB.Visibility = System.Windows.Visibility.Visible;
                    dpDate.Visibility = System.Windows.Visibility.Hidden;
                    numUd.Visibility = System.Windows.Visibility.Hidden;

                    mainHost.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    mainHost.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Auto);
                    mainHost.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Auto);
                    mainHost.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Auto);
                    break;
                case ControlWithLabelType.NumericUpDown:
                    txbTB.Visibility = System.Windows.Visibility.Hidden;
                    dpDate.Visibility = System.Windows.Visibility.Hidden;
                    numUd.Visibility = System.Windows.Visibility.Visible;

                    mainHost.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                    mainHost.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                    mainHost.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Auto);
                    mainHost.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Auto);
                    break;
                case ControlWithLabelType.Date:
                    txbTB.Visibility = System.Windows.Visibility.Hidden;
                    dpDate.Visibility = System.Windows.Visibility.Visible;
                    numUd.Visibility = System.Windows.Visibility.Hidden;

                    mainHost.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                    mainHost.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Auto);
                    mainHost.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    mainHost.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Auto);
                    break;

            }

        }
    }
}
