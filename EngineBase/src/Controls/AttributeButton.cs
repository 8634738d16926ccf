/*
 * Shows a header label next to one kind of input and checks what the user enters. ButtonType picks
 * the input: free text, restricted text, a number, degree-minute-second spinners, a checkbox, a
 * combo box, a tree combo box or a date picker. OnApplyTemplate looks up the named template parts
 * and hooks their input events. Those handlers validate the entry, store one message per ErrorType
 * in ErrorTips, show it as a red tooltip and set CheckValid, whose change callback repaints the
 * outer border. BindingValue sets an AttributeButtonBindingValueClass as DataContext, UpdateValue
 * pushes that data into the active part, CheckValidity re-runs the checks against it, and size
 * changes stretch the active part across the width left beside the header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using EngineBase.Services;
using Spinner = Fluent.Spinner;
using MahApps.Metro.Controls;
using System.ComponentModel;

namespace EngineBase.Controls
{
    /// <summary>
    /// These attributes declare the part names and types a control template is expected to supply.
    /// OnApplyTemplate fetches each part by the same name with an 'as' cast, so a part of another
    /// type is read as null, the same as a missing one.
    /// </summary>
    [TemplatePart(Name = PART_TEXT, Type = typeof(TextBox))]
    [TemplatePart(Name = PART_lbl_Second, Type = typeof(Label))]
    [TemplatePart(Name = PART_LABEL, Type = typeof(Label))]
    [TemplatePart(Name = PART_COMBOBOX, Type = typeof(ComboBox))]
    [TemplatePart(Name = PART_ButtonBorder, Type = typeof(Border))]
    [TemplatePart(Name = PART_PANEL, Type = typeof(StackPanel))]
    [TemplatePart(Name = PART_DEGREETEXT, Type = typeof(Spinner))]
    [TemplatePart(Name = PART_MINUTETEXT, Type = typeof(Spinner))]
    [TemplatePart(Name = PART_SECONDTEXT, Type = typeof(Spinner))]
    [TemplatePart(Name = PART_CHECK, Type = typeof(CheckBox))]
    [TemplatePart(Name = PART_COMBOBOXTRV, Type = typeof(ComboBoxTreeView))]
    [TemplatePart(Name = PART_DATE, Type = typeof(DatePickerEx))]
    [TemplatePart(Name = PART_lbl_Degree, Type = typeof(Label))]
    [TemplatePart(Name = PART_lbl_Minute, Type = typeof(Label))]
    [TemplatePart(Name = PART_SPINNER, Type = typeof(Spinner))] 


    public class AttributeButton : ButtonBase
    {

        #region 部件常量
        /// <summary>
        /// These strings are used both in the TemplatePart attributes and in GetTemplateChild, so a
        /// template element must carry exactly this name to be found.
        /// </summary>
        internal const string PART_PANEL = "PART_PANEL";//总体stackPanel
        internal const string PART_TEXT = "PART_TEXT";//文本输入textbox
        internal const string PART_DEGREETEXT = "PART_DEGREETEXT";//度分秒输入度spinner
        internal const string PART_MINUTETEXT = "PART_MINUTETEXT";//度分秒输入分spinner
        internal const string PART_SECONDTEXT = "PART_SECONDTEXT";//度分秒输入秒spinner
        internal const string PART_COMBOBOX = "PART_COMBOBOX";//列表输入combobox
        internal const string PART_COMBOBOXTRV = "PART_COMBOBOXTRV";//列表输入combobox
        internal const string PART_CHECK = "PART_CHECK";//选择输入checkbox
        internal const string PART_DATE = "PART_DATE";//日期时间输入datapicker
        internal const string PART_lbl_Degree = "PART_lbl_Degree";//度分秒输入度标识
        internal const string PART_lbl_Minute = "PART_lbl_Minute";//度分秒输入分标识
        internal const string PART_lbl_Second = "PART_lbl_Second";//度分秒输入秒标识
        internal const string PART_LABEL = "PART_LABEL";//属性文本显示
        internal const string PART_SPINNER = "PART_SPINNER";//数值输入
        /// <summary>
        /// Unlike the other constants, the value has no PART_ prefix, so the template's border
        /// element must be named exactly ButtonBorder.
        /// </summary>
        internal const string PART_ButtonBorder = "ButtonBorder";
        #endregion

        #region 模板部件
        //---模板部件---
        /// <summary>
        /// 总体stackPanel
        /// </summary>
        protected StackPanel _contentPanel;
        /// <summary>
        /// 文本输入textbox
        /// </summary>
        protected TextBox _txtBox;
        /// <summary>
        /// 数值输入spinner
        /// </summary>
        protected Spinner _spinner;
        /// <summary>
        /// 度分秒输入度spinner
        /// </summary>
        protected Spinner _degreeSpinner;
        /// <summary>
        /// 度分秒输入分spinner
        /// </summary>
        protected Spinner _minuteSpinner;
        /// <summary>
        /// 度分秒输入秒spinner
        /// </summary>
        protected Spinner _secondSpinner;
        /// <summary>
        /// 选择输入checkbox
        /// </summary>
        protected CheckBox _chbBox;
        /// <summary>
        /// 列表输入combobox
        /// </summary>
        protected ComboBox _comboBox;
        /// <summary>
        /// TreeView列表输入combobox
        /// </summary>
        protected ComboBoxTreeView _comboBoxTRV;
        /// <summary>
        /// 日期输入datepicker
        /// </summary>
        protected DatePickerEx _datePicker;
        /// <summary>
        /// 度分秒输入度标识
        /// </summary>
        protected Label _lblD;
        /// <summary>
        /// 度分秒输入分标识
        /// </summary>
        protected Label _lblM;
        /// <summary>
        /// 度分秒输入秒标识
        /// </summary>
        protected Label _lblS;
        /// <summary>
        /// 属性文本显示
        /// </summary>
        protected Label _lblHeader;

        /// <summary>
        /// UpdateValidity paints this border red at 1.5 thickness while CheckValid is false and
        /// hides it again while it is true.
        /// </summary>
        protected Border _border;

        private static StackPanel _tipPanel = new StackPanel();


        #endregion

        #region 依赖属性

        #region CheckValid
        /// <summary>
        /// Defaults to true, so a fresh button counts as valid. Every change runs
        /// OnCheckValidChanged, which rebuilds the tooltip and the border.
        /// </summary>
        public static readonly DependencyProperty CheckValidProperty =
        DependencyProperty.Register("CheckValid", typeof(bool), typeof(AttributeButton), new UIPropertyMetadata(true, OnCheckValidChanged));
        public bool CheckValid
        {
            get { return (bool)GetValue(CheckValidProperty); }
            set { SetValue(CheckValidProperty, value); }
        }

        /// <summary>
        /// Runs only when the effective value actually changes, so setting false on a button that
        /// is already invalid does not rebuild the joined tooltip. The handlers call ShowError
        /// afterwards for that reason. The callback always ends with UpdateValidity, so the border
        /// follows the flag.
        /// </summary>
        private static void OnCheckValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool b = (bool)e.NewValue;
            AttributeButton button = d as AttributeButton;
            // Going false on a button that has a tip joins every stored message into one tooltip,
            // each followed by a newline. For example, an illegal-character entry plus an
            // over-length entry show as two lines in one red label. Any other change restores the
            // per-instance _normalTip.
            if (b == false && button != null && button.HasTip)
            {
                string reTip = "";
                foreach (var key in button.ErrorTips.Keys)
                    reTip += button.ErrorTips[key] + "\n";
                button.ToolTip = GetTip(reTip);
            }
            else button.ToolTip = button._normalTip;
            button.UpdateValidity();
        }
        #endregion CheckValid

        #region HeaderLabel
        /// <summary>
        /// Two-way by default, so a binding on the header text writes edits back to its source
        /// without setting Mode.
        /// </summary>
        public static readonly DependencyProperty HeaderLabelProperty =
           DependencyProperty.Register("HeaderLabel", typeof(string), typeof(AttributeButton),
           new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 按钮左边标签字符串类型标题
        /// </summary>
        public string HeaderLabel
        {
            get { return (string)GetValue(HeaderLabelProperty); }
            set { SetValue(HeaderLabelProperty, value); }
        }
        #endregion HeaderLabel

        #region AttributeInfo
        public static readonly DependencyProperty AttributeInfoProperty =
        DependencyProperty.Register("AttributeInfo", typeof(string), typeof(AttributeButton),
        new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });
        public string AttributeInfo
        {
            get { return (string)GetValue(AttributeInfoProperty); }
            set { SetValue(AttributeInfoProperty, value); }
        }
        #endregion AttributeInfo

        #region ErrorTip
        /// <summary>
        /// Holds at most one message per ErrorType. This class only adds or replaces entries and
        /// never removes one, so a message stays listed after its error is corrected.
        /// </summary>
        private Dictionary<ErrorType, string> errorTips = new Dictionary<ErrorType, string>();
        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers can add or remove messages
        /// directly. HasTip and the tooltip built in OnCheckValidChanged see those changes.
        /// </summary>
        public Dictionary<ErrorType, string> ErrorTips
        {
            get { return errorTips; }
        }
        #endregion ErrorTip

        #region NormalTip
        /// <summary>
        /// Held per instance. The NormalTip last assigned through the property on this instance
        /// is what it restores on its tooltip, text box, spinners and tree list when input
        /// becomes valid.
        /// </summary>
        private object _normalTip = null;
        public static readonly DependencyProperty NormalTipProperty =
        DependencyProperty.Register("NormalTip", typeof(object), typeof(AttributeButton),
        new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 正常模式下ToolTips展现方式
        /// </summary>
        public object NormalTip
        {
            get { return GetValue(NormalTipProperty); }
            set
            {
                // Bindings and XAML set a dependency property through SetValue and skip this CLR
                // setter. In that case the DP value changes, but _normalTip and ToolTip do not.
                // Only code that assigns through the property updates all three.
                SetValue(NormalTipProperty, value);
                _normalTip = value;
                ToolTip = value;
            }
        }
        /// <summary>
        /// True when a normal tip is set or at least one error message is stored.
        /// OnCheckValidChanged and OnCanSetNullChanged require it before they show an error
        /// tooltip.
        /// </summary>
        public bool HasTip
        {
            get
            {
                if (NormalTip == null && (ErrorTips == null || ErrorTips.Count == 0)) return false;
                return true;
            }
        }
        #endregion NormalTip

        #region ButtonType
        /// <summary>
        /// Selects which template part is validated, filled by UpdateValue, focused by
        /// SelectAllInput and resized by OnControlSizeChanged. The default value Default gets no
        /// resizing and falls into the generic branch of CheckValidity.
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty =
        DependencyProperty.Register("ButtonType", typeof(AttributeButtonType), typeof(AttributeButton),
        new FrameworkPropertyMetadata(AttributeButtonType.Default) { BindsTwoWayByDefault = true });
        public AttributeButtonType ButtonType
        {
            get { return (AttributeButtonType)GetValue(ButtonTypeProperty); }
            set { SetValue(ButtonTypeProperty, value); }
        }
        #endregion ButtonTyp

        #region GroupName
        /// <summary>
        /// Defaults to the string NoGroup; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty =
        DependencyProperty.Register("GroupName", typeof(string), typeof(AttributeButton),
        new FrameworkPropertyMetadata("NoGroup") { BindsTwoWayByDefault = true });
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }
        #endregion GroupName

        #region CanSetNull
        /// <summary>
        /// Defaults to true. When false, CheckValidity treats an empty value as a NullError for
        /// tree selections, dates and the generic types, but only while the button is enabled and
        /// visible.
        /// </summary>
        public static readonly DependencyProperty CanSetNullProperty =
        DependencyProperty.Register("CanSetNull", typeof(bool), typeof(AttributeButton),
        new FrameworkPropertyMetadata(true, OnCanSetNullChanged) { BindsTwoWayByDefault = true });
        public bool CanSetNull
        {
            get { return (bool)GetValue(CanSetNullProperty); }
            set { SetValue(CanSetNullProperty, value); }
        }
        /// <summary>
        /// Turning the flag on while a NullError message is stored shows that message in red. Any
        /// other change, including turning it off, puts back the NormalTip property value, not the
        /// _normalTip field.
        /// </summary>
        private static void OnCanSetNullChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool cansetnull = (bool)e.NewValue;
            AttributeButton button = d as AttributeButton;
            if (cansetnull == true && button != null && button.HasTip && button.ErrorTips.ContainsKey(ErrorType.NullError))
            {
                button.ToolTip = GetTip(button.ErrorTips[ErrorType.NullError]);
            }
            else button.ToolTip = button.NormalTip;
        }
        #endregion CanSetNull

        #region CheckedBoxLabel
        public static readonly DependencyProperty CheckedBoxLabelProperty =
        DependencyProperty.Register("CheckedBoxLabel", typeof(string), typeof(AttributeButton),
        new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });
        public string CheckedBoxLabel
        {
            get { return (string)GetValue(CheckedBoxLabelProperty); }
            set { SetValue(CheckedBoxLabelProperty, value); }
        }
        #endregion CheckedBoxLabel
        
        #region NumberFormat
        /// <summary>
        /// The default F0 is the .NET fixed-point format with no decimal places.
        /// </summary>
        public static readonly DependencyProperty NumberFormatProperty =
        DependencyProperty.Register("NumberFormat", typeof(string), typeof(AttributeButton),
        new FrameworkPropertyMetadata("F0") { BindsTwoWayByDefault = true });
        /// <summary>
        /// 数值显示格式
        /// </summary>
        public string NumberFormat
        {
            get { return (string)GetValue(NumberFormatProperty); }
            set { SetValue(NumberFormatProperty, value); }
        }
        #endregion NumberFormat

        #region NumberMaxValue
        /// <summary>
        /// Upper bound, inclusive, for the single-value spinner and the degree spinner, checked on
        /// key-up, on value change and in CheckValidity. With a range of [0, 90], 90 passes and
        /// 90.5 is reported as an OverFlowError.
        /// </summary>
        public static readonly DependencyProperty NumberMaxValueProperty =
        DependencyProperty.Register("NumberMaxValue", typeof(double), typeof(AttributeButton),
        new FrameworkPropertyMetadata(double.MaxValue) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 当属性为Spinner时的最大值 默认为double.MaxValue
        /// </summary>
        public double NumberMaxValue
        {
            get { return (double)GetValue(NumberMaxValueProperty); }
            set { SetValue(NumberMaxValueProperty, value); }
        }
        private static void OnNumberMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AttributeButton button = d as AttributeButton;
            if(button._spinner != null)button._spinner.Maximum = (double)e.NewValue;
            if (button._degreeSpinner != null) button._degreeSpinner.Maximum = (double)e.NewValue;
        }
        #endregion NumberMaxValue
        
        #region NumberMinValue
        /// <summary>
        /// Lower bound, inclusive, paired with NumberMaxValue in the same range checks. The default
        /// double.MinValue lets any parsed number pass this side.
        /// </summary>
        public static readonly DependencyProperty NumberMinValueProperty =
        DependencyProperty.Register("NumberMinValue", typeof(double), typeof(AttributeButton),
        new FrameworkPropertyMetadata(double.MinValue) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 当属性为Spinner时的最小值 默认为double.MinValue
        /// </summary>
        public double NumberMinValue
        {
            get { return (double)GetValue(NumberMinValueProperty); }
            set { SetValue(NumberMinValueProperty, value); }
        }
        private static void OnNumberMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AttributeButton button = d as AttributeButton;
            if (button._spinner != null) button._spinner.Minimum = (double)e.NewValue;
            if (button._degreeSpinner != null) button._degreeSpinner.Minimum = (double)e.NewValue;
        }
        #endregion NumberMinValue

        #region NumberIncrementValue
        /// <summary>
        /// Registered with a change callback, so a new step is copied to all four spinners when
        /// they exist.
        /// </summary>
        public static readonly DependencyProperty NumberIncrementValueProperty =
        DependencyProperty.Register("NumberIncrementValue", typeof(double), typeof(AttributeButton),
        new FrameworkPropertyMetadata(1d, OnNumberIncrementValueChanged) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 当属性为Spinner时的步进 默认为1
        /// </summary>
        public double NumberIncrementValue
        {
            get { return (double)GetValue(NumberIncrementValueProperty); }
            set 
            { 
                SetValue(NumberIncrementValueProperty, value);
                // The setter also calls the callback itself with a null old value. When the value
                // really changes, the callback runs twice, once from the property system and once
                // here. Both runs write the same step, so the result is the same.
                OnNumberIncrementValueChanged(this, new DependencyPropertyChangedEventArgs(NumberIncrementValueProperty, null, value)); 
            }
        }
        /// <summary>
        /// Copies the step to each spinner part that exists. Parts are null until OnApplyTemplate
        /// has run, and OnApplyTemplate does not copy the step itself. Only changes made after the
        /// template is applied reach the spinners.
        /// </summary>
        private static void OnNumberIncrementValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AttributeButton button = d as AttributeButton;
            if (button._spinner != null) button._spinner.Increment = (double)e.NewValue;
            if (button._degreeSpinner != null) button._degreeSpinner.Increment = (double)e.NewValue;
            if (button._minuteSpinner != null) button._minuteSpinner.Increment = (double)e.NewValue;
            if (button._secondSpinner != null) button._secondSpinner.Increment = (double)e.NewValue;
        }
        #endregion NumberIncrementValue
        
        #region NumberMaxValueOfMS
        /// <summary>
        /// Inclusive upper bound for the minute and second spinners in _spinnerMS_PreviewKeyUp.
        /// With the default 60, an entry of 60 passes and 61 is an OverFlowError.
        /// </summary>
        public static readonly DependencyProperty NumberMaxValueOfMSProperty =
        DependencyProperty.Register("NumberMaxValueOfMS", typeof(double), typeof(AttributeButton),
        new FrameworkPropertyMetadata(Convert.ToDouble("60")) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 度分秒类型输入时分秒的数值最大值，默认为60
        /// </summary>
        public double NumberMaxValueOfMS
        {
            get { return (double)GetValue(NumberMaxValueOfMSProperty); }
            set { SetValue(NumberMaxValueOfMSProperty, value); }
        }
        private static void OnNumberMaxValueOfMSChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AttributeButton button = d as AttributeButton;
            if (button._minuteSpinner != null) button._minuteSpinner.Maximum = (double)e.NewValue;
            if (button._secondSpinner != null) button._secondSpinner.Maximum = (double)e.NewValue;
        }
        #endregion NumberMaxValueOfMS
        
        #region NumberMinValueOfMS
        /// <summary>
        /// Inclusive lower bound for the minute and second spinners. With the default 0, a negative
        /// minute or second is reported as out of range.
        /// </summary>
        public static readonly DependencyProperty NumberMinValueOfMSProperty =
        DependencyProperty.Register("NumberMinValueOfMS", typeof(double), typeof(AttributeButton),
        new FrameworkPropertyMetadata(Convert.ToDouble("0")) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 度分秒类型输入时分秒的数值最小值，默认为0
        /// </summary>
        public double NumberMinValueOfMS
        {
            get { return (double)GetValue(NumberMinValueOfMSProperty); }
            set { SetValue(NumberMinValueOfMSProperty, value); }
        }

        private static void OnNumberMinValueOfMSChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AttributeButton button = d as AttributeButton;
            if (button._minuteSpinner != null) button._minuteSpinner.Minimum = (double)e.NewValue;
            if (button._secondSpinner != null) button._secondSpinner.Minimum = (double)e.NewValue;
        }
        #endregion NumberMinValueOfMS

        #region DatePickerFormatType
        /// <summary>
        /// Defaults to day/month/year plus 24-hour time. The callback maps the enum to a .NET
        /// custom format string on the date picker.
        /// </summary>
        public static readonly DependencyProperty DatePickerFormatTypeProperty =
        DependencyProperty.Register("DatePickerFormatType", typeof(DatePickerExValueFormats), typeof(AttributeButton),
        new FrameworkPropertyMetadata(DatePickerExValueFormats.DDMMYYYYHHMMSS, onDatePickerFormatTypePropertyChanged) { BindsTwoWayByDefault = true });
        public DatePickerExValueFormats DatePickerFormatType
        {
            get { return (DatePickerExValueFormats)GetValue(DatePickerFormatTypeProperty); }
            set { SetValue(DatePickerFormatTypeProperty, value); }
        }
        /// <summary>
        /// Does nothing while the date picker part is missing, so a value set before the template
        /// exists is applied later by the same switch in OnApplyTemplate. An enum value without a
        /// case leaves the previous format in place.
        /// </summary>
        private static void onDatePickerFormatTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AttributeButton button = d as AttributeButton;
            if (button != null && button._datePicker != null)
            {
                DatePickerExValueFormats formatype = (DatePickerExValueFormats)e.NewValue;
                switch (formatype)
                {
                    case DatePickerExValueFormats.DDMMYYYYHHMMSS:
                        // In these .NET format strings, HH is the 24-hour clock and MM is the
                        // month; lower-case mm is minutes.
                        button._datePicker.CustomFormat = "dd/MM/yyyy HH:mm:ss";break;
                    case DatePickerExValueFormats.DDMMYYYY:
                        button._datePicker.CustomFormat = "dd/MM/yyyy"; break;
                    case DatePickerExValueFormats.HHMM:
                        button._datePicker.CustomFormat = "HH:mm"; break;
                    case DatePickerExValueFormats.HHMMSS:
                        button._datePicker.CustomFormat = "HH:mm:ss"; break;
                    case DatePickerExValueFormats.MMDDYYYY:
                        button._datePicker.CustomFormat = "MM/dd/yyyy"; break;
                    case DatePickerExValueFormats.MMDDYYYYHHMMSS:
                        button._datePicker.CustomFormat = "MM/dd/yyyy HH:mm:ss"; break;
                    default: break;
                }
            }
        }
        #endregion DatePickerFormatType

        #region TextMaxLength
        /// <summary>
        /// Inclusive limit on text length. The text handler checks it for both text types, and
        /// ComboBoxTRVCheckPass checks it against the chosen node's Title. With the default 255, a
        /// 255-character entry passes and 256 characters fail.
        /// </summary>
        public static readonly DependencyProperty TextMaxLengthProperty =
        DependencyProperty.Register("TextMaxLength", typeof(int), typeof(AttributeButton),
        new FrameworkPropertyMetadata(255) { BindsTwoWayByDefault = true });
        /// <summary>
        /// 输入文本最大长度，默认为255
        /// </summary>
        public int TextMaxLength
        {
            get { return (int)GetValue(TextMaxLengthProperty); }
            set { SetValue(TextMaxLengthProperty, value); }
        }
        #endregion TextMaxLength
        #endregion 依赖属性
        
        #region 重写方法

        /// <summary>
        /// Overrides the default style key so WPF looks up the theme style keyed by AttributeButton
        /// rather than the one for ButtonBase. That style supplies the template parts.
        /// </summary>
        static AttributeButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AttributeButton), new FrameworkPropertyMetadata(typeof(AttributeButton)));
        }

        /// <summary>
        /// Size and load events both lead to OnControlSizeChanged. The three tunnelling mouse
        /// events reach this handler before any child part handles them, and each forwards to an
        /// optional command set through the Binding...Command methods.
        /// </summary>
        public AttributeButton()
        {
            this.SizeChanged += new SizeChangedEventHandler(AttributeButton_SizeChanged);
            this.Loaded += new RoutedEventHandler(AttributeButton_Loaded);
            this.PreviewMouseDoubleClick += new MouseButtonEventHandler(AttributeButton_PreviewMouseDoubleClick);
            this.PreviewMouseRightButtonDown += new MouseButtonEventHandler(AttributeButton_PreviewMouseRightButtonDown);
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(AttributeButton_PreviewMouseLeftButtonDown);
            

        }
        /// <summary>
        /// 重写OnApplyTemplate方法 初始化所有模板部件
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call comes first. Every part field is then re-read, so re-templating
            // replaces the old references.
            base.OnApplyTemplate();

            // Each lookup uses an 'as' cast, so a part the template lacks leaves its field null.
            // The property callbacks and handlers check for null before touching most parts.
            _contentPanel = GetTemplateChild(PART_PANEL) as StackPanel;
            _txtBox = GetTemplateChild(PART_TEXT) as TextBox;
            _degreeSpinner = GetTemplateChild(PART_DEGREETEXT) as Spinner;
            _minuteSpinner = GetTemplateChild(PART_MINUTETEXT) as Spinner;
            _secondSpinner = GetTemplateChild(PART_SECONDTEXT) as Spinner;
            _chbBox = GetTemplateChild(PART_CHECK) as CheckBox;
            _comboBox = GetTemplateChild(PART_COMBOBOX) as ComboBox;
            _comboBox.SelectionChanged += new SelectionChangedEventHandler(_comboBox_SelectionChanged);
            _comboBoxTRV = GetTemplateChild(PART_COMBOBOXTRV) as ComboBoxTreeView;
            _comboBoxTRV.SelectionChanged += new SelectionChangedEventHandler(_comboBoxTRV_SelectionChanged);
            // This switch repeats the mapping from onDatePickerFormatTypePropertyChanged because
            // that callback returns early while the picker is still null. A format set before the
            // template exists takes effect here.
            _datePicker = GetTemplateChild(PART_DATE) as DatePickerEx;
            if (_datePicker != null)
            {
                switch (DatePickerFormatType)
                {
                    case DatePickerExValueFormats.DDMMYYYYHHMMSS:
                        _datePicker.CustomFormat = "dd/MM/yyyy HH:mm:ss"; break;
                    case DatePickerExValueFormats.DDMMYYYY:
                        _datePicker.CustomFormat = "dd/MM/yyyy"; break;
                    case DatePickerExValueFormats.HHMM:
                        _datePicker.CustomFormat = "HH:mm"; break;
                    case DatePickerExValueFormats.HHMMSS:
                        _datePicker.CustomFormat = "HH:mm:ss"; break;
                    case DatePickerExValueFormats.MMDDYYYY:
                        _datePicker.CustomFormat = "MM/dd/yyyy"; break;
                    case DatePickerExValueFormats.MMDDYYYYHHMMSS:
                        _datePicker.CustomFormat = "MM/dd/yyyy HH:mm:ss"; break;
                    default: break;
                }
            }
            _lblD = GetTemplateChild(PART_lbl_Degree) as Label;
            _lblM = GetTemplateChild(PART_lbl_Minute) as Label;
            _lblS = GetTemplateChild(PART_lbl_Second) as Label;
            _lblHeader = GetTemplateChild(PART_LABEL) as Label;
            _spinner = GetTemplateChild(PART_SPINNER) as Spinner;
            _border = GetTemplateChild(PART_ButtonBorder) as Border;

            // Sets the degree, minute and second symbols in code, so they replace whatever content
            // the template gave these labels.
            if (_lblD != null) _lblD.Content = "°";
            if (_lblM != null) _lblM.Content = "'";
            if (_lblS != null) _lblS.Content = "''";
            // Merges the Fluent library's Generic.xaml into this control's own resource
            // dictionary, which makes those resources available to the parts inside it.
            Resources.MergedDictionaries.Add(new ResourceDictionary()
            {
                Source = new Uri("./Fluent;Component/Themes/Generic.xaml", UriKind.Relative)
            });

            //我们需要通知Spinner，让他知道接下来箭头表现的模式（此处为当超出最大值时，会从最小值开始；超出最小值时，会从最大值开始）
            //注'：此属性会改变箭头向上向下的事件是否可用
            if (_txtBox != null) _txtBox.TextChanged += new TextChangedEventHandler(_txtBox_TextChanged);
            if (_spinner != null)
            {
                // Only the single-value spinner gets this flag; the degree, minute and second
                // spinners keep their own setting.
                _spinner.AutoChangeValueWithInRange = false;
                // The single-value spinner and the degree spinner share handlers that check
                // against NumberMinValue and NumberMaxValue.
                _spinner.PreviewKeyUp += new KeyEventHandler(_spinner_PreviewKeyUp);
                _spinner.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(_spinner_ValueChanged);
            }
            if (_degreeSpinner != null)
            {
                _degreeSpinner.PreviewKeyUp += new KeyEventHandler(_spinner_PreviewKeyUp);
                _degreeSpinner.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(_spinner_ValueChanged);
            }
            if (_minuteSpinner != null)
            {
                // The minute and second spinners check their range on key-up only, against
                // NumberMinValueOfMS and NumberMaxValueOfMS. Their value-change handler runs
                // CheckValidity(false) instead.
                _minuteSpinner.PreviewKeyUp += new KeyEventHandler(_spinnerMS_PreviewKeyUp);
                _minuteSpinner.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(_spinnerMS_ValueChanged);
            }
            if (_secondSpinner != null)
            {
                _secondSpinner.PreviewKeyUp += new KeyEventHandler(_spinnerMS_PreviewKeyUp);
                _secondSpinner.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(_spinnerMS_ValueChanged);
            }
        }
        #endregion 重写方法

        #region 事件处理
        private void AttributeButton_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnControlSizeChanged();
        }

        /// <summary>
        /// OnControlSizeChanged returns early until IsLoaded is true, so size changes before
        /// loading are dropped. This Loaded call makes the first sizing pass.
        /// </summary>
        private void AttributeButton_Loaded(object sender, RoutedEventArgs e)
        {
            OnControlSizeChanged();
        }
        #region 命令
        /// <summary>
        /// Null until BindingPreviewMouseDoubleClickCommand is called. Each call replaces the
        /// previous command, so only one action is kept per event.
        /// </summary>
        private ICommand _AttributeButton_PreviewMouseDoubleClickCommand = null;
        private void AttributeButton_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The button itself is the command parameter, so the bound action receives this
            // AttributeButton as its object argument.
            if (_AttributeButton_PreviewMouseDoubleClickCommand != null)
                _AttributeButton_PreviewMouseDoubleClickCommand.Execute(this);
        }

        private ICommand _AttributeButton_PreviewMouseLeftButtonDownCommand = null;
        private void AttributeButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_AttributeButton_PreviewMouseLeftButtonDownCommand != null)
                _AttributeButton_PreviewMouseLeftButtonDownCommand.Execute(this);
        }

        private ICommand _AttributeButton_PreviewMouseRightButtonDownCommand = null;
        private void AttributeButton_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(_AttributeButton_PreviewMouseRightButtonDownCommand != null)
                _AttributeButton_PreviewMouseRightButtonDownCommand.Execute(this);
        }
        #endregion 命令
        #region TextBox

        /// <summary>
        /// 判读输入框是否为空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _txtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is always _txtBox, the only text box this handler is attached to.
            string txt = (sender as TextBox).Text;
            switch (ButtonType)
            {
                // Restricted text rejects any of these characters: comma, the enumeration comma 、,
                // slash, exclamation mark, hash, percent and asterisk. For example, A/B fails and
                // AB passes.
                case AttributeButtonType.TextInputWithoutSpecial:
                    if (txt.Contains(',') || txt.Contains('、') || txt.Contains('/') || txt.Contains('!') || txt.Contains('#') || txt.Contains('%') || txt.Contains('*'))
                    {
                        (sender as TextBox).Focus();
                        (sender as TextBox).SelectAll();
                        (sender as TextBox).Background = System.Windows.Media.Brushes.Red;
                        // Setting CheckValid false first runs OnCheckValidChanged, which joins the
                        // stored messages before this one is added. ShowError then replaces that
                        // tooltip with the illegal-character message alone.
                        this.CheckValid = false;
                        // forceReplace is false, so an IllegalError message stored earlier, for
                        // example by a spinner, is kept and ShowError shows that earlier text.
                        this.AddErrorInfo(ErrorType.IllegalError, "输入文本包含非法字符，请确认输入！", false);
                        this.ShowError(ErrorType.IllegalError);
                    }
                    else
                    {
                        (sender as TextBox).ToolTip = _normalTip;
                        (sender as TextBox).Background = System.Windows.Media.Brushes.Transparent;
                        this.CheckValid = true;
                    }
                    break;
                default: break;
            }
            // The length check runs after the character check for both text types, so one entry
            // can raise both errors.
            if (ButtonType == AttributeButtonType.TextInputWithoutSpecial || ButtonType == AttributeButtonType.TextInput)
            {
                if (txt.Length > TextMaxLength)
                {
                    (sender as TextBox).Focus();
                    (sender as TextBox).SelectAll();
                    (sender as TextBox).Background = System.Windows.Media.Brushes.Red;
                    this.CheckValid = false;
                    // forceReplace is true so the stored message always quotes the current
                    // TextMaxLength, even if the limit changed after an earlier error.
                    this.AddErrorInfo(ErrorType.OverLengthError, "输入文本超出字符长度，最大长度为："+TextMaxLength+"，请确认输入！", true);
                    this.ShowError(ErrorType.OverLengthError);
                }
                else if (ButtonType == AttributeButtonType.TextInput || this.CheckValid)
                {
                    (sender as TextBox).ToolTip = _normalTip;
                    (sender as TextBox).Background = System.Windows.Media.Brushes.Transparent;
                    this.CheckValid = true;
                }
            }
            // On a valid entry, CheckValidity(true) checks the text box itself for emptiness
            // instead of the bound data. That check only applies when CanSetNull is false.
            if (CheckValid) CheckValidity(true);
        }
        #endregion TextBox
        #region Spinner
        /// <summary>
        /// 判定数值型输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _spinner_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Parses the typed InputText, not the spinner Value, so a partial entry such as a lone
            // minus sign counts as illegal. With a range of [0, 90], 12.5 passes, 95 is an
            // OverFlowError and 1x is an IllegalError.
            if (ButtonType == AttributeButtonType.NumberInput || ButtonType == AttributeButtonType.LatitudeAndLongitudeValueInput
                || ButtonType == AttributeButtonType.LatitudeAndLongitudeDMSInput)
            {
                double value = 0;
                if (!double.TryParse((sender as Spinner).InputText, out value))
                {
                    this.CheckValid = false;
                    this.AddErrorInfo(ErrorType.IllegalError, "请输入正确数值，请确认输入", false);
                    this.ShowError(ErrorType.IllegalError);
                    (sender as Spinner).Focus();
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).BorderThickness = new Thickness(1.5);
                }
                else if (value < NumberMinValue || value > NumberMaxValue)
                {
                    this.CheckValid = false;
                    // AddErrorInfo uses its default forceReplace of true here, so the message
                    // always shows the range in force at the time.
                    this.AddErrorInfo(ErrorType.OverFlowError, "输入数值超出范围[" + NumberMinValue + "," + NumberMaxValue + "]，请输入正确数值！");
                    this.ShowError(ErrorType.OverFlowError);
                    (sender as Spinner).Focus();
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).BorderThickness = new Thickness(1.5);
                }
                else
                {
                    // On success the spinner gets back its plain look: a light gray border of zero
                    // thickness, a transparent input background and _normalTip as its own tooltip.
                    this.CheckValid = true;
                    if (sender is FrameworkElement) (sender as FrameworkElement).ToolTip = _normalTip;
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.LightGray;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Transparent;
                    (sender as Spinner).BorderThickness = new Thickness(0);
                }
            }
        }

        /// <summary>
        /// Handles only the minute and second spinners and acts only for degree-minute-second
        /// input. It uses the same parse and range steps as the single-value handler, with the MS
        /// bounds; by default an entry of 61 fails.
        /// </summary>
        private void _spinnerMS_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (ButtonType == AttributeButtonType.LatitudeAndLongitudeDMSInput)
            {
                double value = 0;
                if (!double.TryParse((sender as Spinner).InputText, out value))
                {
                    this.CheckValid = false;
                    this.AddErrorInfo(ErrorType.IllegalError, "请输入正确数值，请确认输入", false);
                    this.ShowError(ErrorType.IllegalError);
                    (sender as Spinner).Focus();
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).BorderThickness = new Thickness(1.5);
                }
                else if (value < NumberMinValueOfMS || value > NumberMaxValueOfMS)
                {
                    this.CheckValid = false;
                    this.AddErrorInfo(ErrorType.OverFlowError, "输入数值超出范围[" + NumberMinValueOfMS + "," + NumberMaxValueOfMS + "]，请输入正确数值！");
                    this.ShowError(ErrorType.OverFlowError);
                    (sender as Spinner).Focus();
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).BorderThickness = new Thickness(1.5);
                }
                else
                {
                    this.CheckValid = true;
                    if (sender is FrameworkElement) (sender as FrameworkElement).ToolTip = _normalTip;
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.LightGray;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Transparent;
                    (sender as Spinner).BorderThickness = new Thickness(0);
                }
            }
        }

        /// <summary>
        /// 数值型输入时专用数值检测（步进改变）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _spinner_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Repeats the key-up checks whenever the value changes, for example by arrow stepping,
            // so a value stepped outside the bounds is caught too. It still parses InputText
            // rather than the event's new value.
            if (ButtonType == AttributeButtonType.NumberInput || ButtonType == AttributeButtonType.LatitudeAndLongitudeValueInput
               || ButtonType == AttributeButtonType.LatitudeAndLongitudeDMSInput)
            {
                double value = 0;
                if (!double.TryParse((sender as Spinner).InputText, out value))
                {
                    this.CheckValid = false;
                    this.AddErrorInfo(ErrorType.IllegalError, "请输入正确数值，请确认输入", false);
                    this.ShowError(ErrorType.IllegalError);
                    (sender as Spinner).Focus();
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).BorderThickness = new Thickness(1.5);
                }
                else if (value < NumberMinValue || value > NumberMaxValue)
                {
                    this.CheckValid = false;
                    this.AddErrorInfo(ErrorType.OverFlowError, "输入数值超出范围[" + NumberMinValue + "," + NumberMaxValue + "]，请输入正确数值！");
                    this.ShowError(ErrorType.OverFlowError);
                    (sender as Spinner).Focus();
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                    (sender as Spinner).BorderThickness = new Thickness(1.5);
                }
                else
                {
                    this.CheckValid = true;
                    if (sender is FrameworkElement) (sender as FrameworkElement).ToolTip = _normalTip;
                    (sender as Spinner).BorderBrush = System.Windows.Media.Brushes.LightGray;
                    (sender as Spinner).InputTextBoxBackground = System.Windows.Media.Brushes.Transparent;
                    (sender as Spinner).BorderThickness = new Thickness(0);
                }
            }
        }
        /// <summary>
        /// 度分秒型输入时分秒输入专用数值检测（步进改变）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _spinnerMS_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Minute and second value changes do no range check here. CheckValidity(false) falls
            // to its generic branch, which for the degree-minute-second type checks only the bound
            // value for emptiness when CanSetNull is false.
            CheckValidity(false);
        }
        #endregion Spinner
        #region CheckBox//复选框为选择选项，无需检测
        #endregion CheckBox
        #region ComboBox/复选框选择为下拉菜单，无需检测
        private void _comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion ComboBox
        #region TextBoxTRV
        private void _comboBoxTRV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly selected item is checked. Clearing the selection adds no items,
            // so the current valid or error state stays as it is.
            if (e.AddedItems.Count > 0)
            {
                ComboBoxTRVCheckPass(e.AddedItems[0]);
            }
        }
       #endregion TextBoxTRV
        #region DatePicker
        #endregion DataPicker
        #endregion 事件处理
        #region 属性扩展
        // 当前对象输入的字符（可能是以下类型：文本/数字/选择/日期/度分秒）
        public string InputText
        {
            // Returns null when the template has no text box, so callers cannot tell a missing
            // part from a failed read by the value alone.
            get
            {
                if (_txtBox == null) return null;
                return _txtBox.Text;
            }
            set { if (_txtBox != null)_txtBox.Text = value; }
        }

        public double? InputValue
        {
            get
            {
                // Uses the single spinner unless that part is missing or its value is exactly 0.
                // Otherwise it returns decimal degrees from the three spinners: D + M/60 + S/3600.
                // For example, 30, 15 and 36 give 30 + 0.25 + 0.01 = 30.26. A null spinner value
                // is returned as null.
                double tmp = 0;
                if (_spinner == null || _spinner.Value == 0)
                {
                    tmp = InputDegree_D.Value + InputDegree_M.Value / 60 + InputDegree_S.Value / 3600;
                    return tmp;
                }
                return _spinner.Value;
            }
            // The setter writes only the single-value spinner; the degree, minute and second
            // spinners are left as they are.
            set { if (_spinner != null) _spinner.Value = value; }
        }

        public double? InputDegree_D
        {
            get
            {
                // Returns 0 when the part is missing, otherwise the spinner's own nullable value.
                // InputValue adds this to the minute and second parts.
                double tmp = 0;
                if (_degreeSpinner == null)
                {
                    return tmp;
                }
                return _degreeSpinner.Value;
            }
        }
        public double? InputDegree_M
        {
            get
            {
                double tmp = 0;
                if (_minuteSpinner == null)
                {
                    return tmp;
                }
                return _minuteSpinner.Value;

            }
        }
        public double? InputDegree_S
        {
            get
            {
                double tmp = 0;
                if (_secondSpinner == null)
                {
                    return tmp;
                }
                return _secondSpinner.Value;
            }
        }
        //输入项为选择型
        public Object InputSelectItem
        {
            get
            {
                if (_comboBox == null) return null;
                return _comboBox.SelectedItem;
            }
            set { if (_comboBox != null) _comboBox.SelectedItem = value; }
        }
        //输入项为选择型的序号
        public int InputSelectItemIndex
        {
            get
            {
                // Returns -1 when the combo box part is missing, the same value WPF uses for no
                // selection, so both cases look alike.
                if (_comboBox == null) return -1;
                return _comboBox.SelectedIndex;
            }
        }
        //输入项为选择型
        public Object InputSelectNodeItem
        {
            get
            {
                if (_comboBoxTRV == null) return null;
                return _comboBoxTRV.SelectedItem;
            }
            set { if (_comboBoxTRV != null) _comboBoxTRV.SelectedItem = value; }
        }
        //输入项为日期型
        public DateTime? InputSelectDate
        {
            get
            {
                // Returns null when the date picker part is missing, the same result as an empty
                // picker value.
                if (_datePicker == null) return null;
                return _datePicker.Value;
            }
            set { if (_datePicker != null) _datePicker.Value = value; }
        }

        //输入项为复选型--checkbox为True时选择
        public bool? InputChecked
        {
            get
            {
                // Returns null for a missing checkbox as well, so null alone does not tell a
                // missing part from the indeterminate state.
                if (_chbBox == null) return null;// false/true/null:表示复选框为往选状态
                return _chbBox.IsChecked;
            }
        }

        public List<string> EabledConditionValues { get; set; }
        
        /// <summary>
        /// The setter is private; only BindingAttributeButtons replaces this list.
        /// </summary>
        public List<AttributeButton> BindingButtons { get; private set; }
        
        /// <summary>
        /// Set by the owning button's BindingAttributeButtons, and again on descendants through
        /// bindingParentButton.
        /// </summary>
        public AttributeButton BindingParentButton { get; private set; }
        #endregion 属性扩展
        #region 方法

        public void BindingValue(AttributeButtonBindingValueClass value)
        {
            // Parent is set before the object becomes the DataContext, so it is already in place
            // when template bindings first read the data.
            value.Parent = this;
            DataContext = value;
            //ComboBox
            try
            {
                if (_comboBox != null)
                {
                    // Items.Refresh makes the combo box re-read its item view now that the
                    // DataContext has changed.
                    _comboBox.Items.Refresh();
                }
                //ComboBoxTreeView
                if (_comboBoxTRV != null)
                {
                    // The tree list gets its source directly from BindingSourceTrv rather than
                    // through a binding.
                    _comboBoxTRV.ItemsSource = value.BindingSourceTrv;
                    _comboBoxTRV.Items.Refresh();
                    // Passing null makes ComboBoxTRVCheckPass use the current selection. If
                    // nothing is selected yet, the choice is null and the button is marked invalid
                    // with the out-of-range message.
                    ComboBoxTRVCheckPass(null);
                }
            }
            catch
            { }

            // Forces a layout pass right away so widths and states set above are measured before
            // this method returns.
            UpdateLayout();
        }
        /// <summary>
        /// 设置控件的关联控件
        /// </summary>
        public void BindingAttributeButtons(List<AttributeButton> bindingButtons)
        {
            // The list is stored even when it is null or empty. Buttons from an earlier list keep
            // their BindingParentButton pointing here.
            BindingButtons = bindingButtons;
            if (bindingButtons != null && bindingButtons.Count > 0)
            {
                for (int i = 0; i < bindingButtons.Count; i++)
                {
                    AttributeButton bt = bindingButtons[i];
                    bt.BindingParentButton = this;
                    // After setting this button as the direct child's parent, the recursion walks
                    // the child's own BindingButtons so every descendant points at its direct
                    // owner.
                    bindingParentButton(ref bt);
                }
            }
        }

        /// <summary>
        /// The ref parameter only passes the local reference along; the method changes the buttons'
        /// BindingParentButton, not the caller's variable.
        /// </summary>
        private void bindingParentButton(ref AttributeButton button)
        {
            if (button.BindingButtons != null && button.BindingButtons.Count > 0)
            {
                for (int i = 0; i < button.BindingButtons.Count; i++)
                {
                    AttributeButton bt = button.BindingButtons[i];
                    bt.BindingParentButton = button;
                    bindingParentButton(ref bt);
                }
            }
        }
        /// <summary>
        /// 绑定消息框的PreviewMouseDoubleClick事件
        /// </summary>
        /// <param name="execute"></param>
        public void BindingPreviewMouseDoubleClickCommand(Action<object> execute)
        {
            // Wraps the action in a DelegateCommand, which the double-click handler then executes
            // with this button as its argument.
            _AttributeButton_PreviewMouseDoubleClickCommand = new DelegateCommand(execute);
        }
        /// <summary>
        /// 绑定消息框的PreviewMouseLeftButtonDown事件
        /// </summary>
        /// <param name="execute"></param>
        public void BindingPreviewMouseLeftButtonDownCommand(Action<object> execute)
        {
            _AttributeButton_PreviewMouseLeftButtonDownCommand = new DelegateCommand(execute);
        }
        /// <summary>
        /// 绑定消息框的PreviewMouseRightButtonDown事件
        /// </summary>
        /// <param name="execute"></param>
        public void BindingPreviewMouseRightButtonDownCommand(Action<object> execute)
        {
            _AttributeButton_PreviewMouseRightButtonDownCommand = new DelegateCommand(execute);
        }

        /// <summary>
        /// Shared by every AttributeButton. A WPF element can have only one parent at a time, so
        /// GetTip builds a new panel by default instead of moving one panel between tooltips.
        /// </summary>
        private static StackPanel _errorPanel = new StackPanel();
        private static StackPanel GetTip(string tip, bool isNewPanel = true)
        {
            // With isNewPanel false, the shared panel is cleared and reused, which changes any
            // tooltip still showing it. Every caller here uses the default, true.
            if (isNewPanel) _errorPanel = new StackPanel();
            _errorPanel.Children.Clear();
            // The whole message goes into a single red label, so multi-line text built by
            // OnCheckValidChanged shows as one block.
            Label label = new Label() { Content = tip, Background = System.Windows.Media.Brushes.Red };
            _errorPanel.Children.Add(label);
            return _errorPanel;
        }
        private void ShowError(ErrorType type)
        {
            // Does nothing when no message is stored for the type, so the current tooltip stays as
            // it is.
            if (ErrorTips.ContainsKey(type))
                ToolTip = GetTip(ErrorTips[type]);
        }
        #region 错误状态处理
        /// <summary>
        /// 增加错误状态和提示信息
        /// </summary>
        /// <param name="type">错误类型</param>
        /// <param name="info">错误提示信息</param>
        /// <param name="forceReplace">强制替换？</param>
        public void AddErrorInfo(ErrorType type, string info, bool forceReplace=true)
        {
            // With forceReplace false, the first message stored for a type is kept. Callers pass
            // false for fixed texts and true for texts that quote a current limit, so a length
            // limit changed from 255 to 100 is quoted correctly.
            if (ErrorTips.ContainsKey(type)){
                if(forceReplace)ErrorTips[type] = info;
            }
            else ErrorTips.Add(type, info);
        }
        /// <summary>
        /// 数值型控件需要程序员设定其最大最小值
        /// </summary>
        public void CheckValidity(bool innerCheck=false)
        {
            // The cast gives null when the DataContext is not the binding class set by
            // BindingValue.
            AttributeButtonBindingValueClass bindingdata = DataContext as AttributeButtonBindingValueClass;
            // Resetting to true first gives every branch a clean start. If the button was invalid,
            // this runs OnCheckValidChanged, which restores _normalTip and the border before the
            // branch decides again.
            CheckValid = true;
            switch (ButtonType)
            {
                case AttributeButtonType.SelectInputTRV:
                    // Checked only when nulls are not allowed and the button is enabled and
                    // visible. Disabled, hidden or collapsed buttons pass no matter what they
                    // hold.
                    if (!CanSetNull && IsEnabled && Visibility == System.Windows.Visibility.Visible)
                    {
                        CheckValid = !(bindingdata.BindingValueTrv == null); 
                        if (!CheckValid) ShowError(ErrorType.NullError);
                    }
                    break;
                case AttributeButtonType.DateTimeInput:
                    if (!CanSetNull && IsEnabled && Visibility == System.Windows.Visibility.Visible)
                    {
                        CheckValid = true;
                        // A null date, or a value whose text trims to empty, is flagged.
                        if (bindingdata.BindingValue == null) CheckValid = false;
                        else
                        {
                            string dataStr = DateTime.Now.ToShortDateString();
                            // A value whose text is empty or only whitespace counts as no date,
                            // the same as null.
                            if (string.IsNullOrEmpty(bindingdata.BindingValue.ToString().Trim())) CheckValid = false;
                        }
                        // This message is set directly and not stored in ErrorTips, so the joined
                        // tooltip built by OnCheckValidChanged does not include it.
                        if (!CheckValid)  ToolTip = GetTip("请选择一个日期！");
                    }
                    break;
                case AttributeButtonType.NumberInput:
                    // Numbers are checked whatever CanSetNull, IsEnabled or Visibility say, using
                    // the same parse and range rules as the spinner handlers.
                    if (_spinner != null)
                    {
                        double value = 0;
                        if (!double.TryParse(_spinner.InputText, out value))
                        {
                            this.CheckValid = false;
                            this.AddErrorInfo(ErrorType.IllegalError, "请输入正确数值，请确认输入", false);
                            this.ShowError(ErrorType.IllegalError);
                            _spinner.Focus();
                            _spinner.BorderBrush = System.Windows.Media.Brushes.Red;
                            _spinner.InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                            _spinner.BorderThickness = new Thickness(1.5);
                        }
                        else if (value < NumberMinValue || value > NumberMaxValue)
                        {
                            this.CheckValid = false;
                            this.AddErrorInfo(ErrorType.OverFlowError, "输入数值超出范围[" + NumberMinValue + "," + NumberMaxValue + "]，请输入正确数值！");
                            this.ShowError(ErrorType.OverFlowError);
                            _spinner.Focus();
                            _spinner.BorderBrush = System.Windows.Media.Brushes.Red;
                            _spinner.InputTextBoxBackground = System.Windows.Media.Brushes.Red;
                            _spinner.BorderThickness = new Thickness(1.5);
                        }
                        else
                        {
                            this.CheckValid = true;
                            // Unlike the spinner handlers, this restores the NormalTip property
                            // rather than the _normalTip field.
                            if (_spinner != null) _spinner.ToolTip = NormalTip;
                            _spinner.BorderBrush = System.Windows.Media.Brushes.LightGray;
                            _spinner.InputTextBoxBackground = System.Windows.Media.Brushes.Transparent;
                            _spinner.BorderThickness = new Thickness(0);
                        }
                    }
                    break;
                default:
                    // Covers text, combo box, checkbox, degree-minute-second, latitude-longitude
                    // value and Default types, again only when nulls are not allowed and the
                    // button is enabled and visible.
                    if (!CanSetNull && IsEnabled && Visibility == System.Windows.Visibility.Visible)
                    {
                        bool valid = true;
                        // A check started from outside looks at the bound value: null, or text
                        // that trims to empty such as three spaces, is invalid.
                        if (!innerCheck)
                        {
                            if (bindingdata.BindingValue == null) valid = false;
                            else if (string.IsNullOrEmpty(bindingdata.BindingValue.ToString().Trim())) valid = false;
                        }
                        else//内部运行正常情况
                        {
                            // A check started by the text handler looks only at the text box and
                            // only for the two text types; every other type passes.
                            switch (ButtonType)
                            {
                                case AttributeButtonType.TextInput:
                                case AttributeButtonType.TextInputWithoutSpecial:
                                    if (_txtBox != null) valid = !string.IsNullOrEmpty(_txtBox.Text.Trim());
                                    break;
                                default: break;
                            }
                        }
                        CheckValid = valid;
                        if (!CheckValid) ShowError(ErrorType.NullError);
                    }
                    break;
            }
            // On success the NormalTip property is restored, not the _normalTip field used by
            // the input handlers.
            if (CheckValid)
            {
                ToolTip = NormalTip;
                Background = System.Windows.Media.Brushes.Transparent;
            }
            // Layout is updated synchronously so the tooltip and border changes are measured
            // before the method returns.
            UpdateLayout();
        }
        /// <summary>
        /// Lets outside code show or clear an error on the tree list alone. Clearing sets the
        /// tooltip to null rather than the normal tip and does not touch CheckValid.
        /// </summary>
        public void ShowComboBoxTRVTip(bool error,string tip="")
        { 
            if(_comboBoxTRV != null){
                if (error)
                {
                    _comboBoxTRV.ToolTip = tip;
                    _comboBoxTRV.Background = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    _comboBoxTRV.ToolTip = null;
                    _comboBoxTRV.Background = System.Windows.Media.Brushes.Transparent;
                }
            }
        }

        private void ComboBoxTRVCheckPass(object selectItem)
        {
            // A null argument means use the tree list's current selection.
            object choice = selectItem;
            if (selectItem == null)
                choice = _comboBoxTRV.SelectedItem;
            bool valid = false;
            // A choice counts as valid only if it is a TreeViewHierarchyViewModel whose Title
            // equals the Title of some entry in _comboBoxTRV.Items. Two different nodes with the
            // same title therefore match each other.
            if (choice is TreeViewHierarchyViewModel)
            {
                foreach (TreeViewHierarchyViewModel nodeitem in _comboBoxTRV.Items)
                {
                    if (nodeitem != null && nodeitem.Title == (choice as TreeViewHierarchyViewModel).Title)
                    {
                        valid = true;
                        break;
                    }
                }
            }
            // CheckValid is set here before either message is shown, so OnCheckValidChanged runs
            // first and the specific error tooltip below replaces its joined one.
            CheckValid = valid;
            if (!valid)
            {
                _comboBoxTRV.Background = System.Windows.Media.Brushes.Red;
                this.CheckValid = false;
                // forceReplace is false because this message quotes no limit, so any earlier
                // OutRangeError text is kept.
                this.AddErrorInfo(ErrorType.OutRangeError, "当前选择不包含在下拉集合中，请重新选择！", false);
                this.ShowError(ErrorType.OutRangeError);
            }
            else
            {
                // A listed node can still fail if its Title is longer than TextMaxLength. For
                // example, a 300-character title fails against the default 255.
                if ((choice as TreeViewHierarchyViewModel).Title.Length > TextMaxLength)
                {
                    _comboBoxTRV.Background = System.Windows.Media.Brushes.Red;
                    this.CheckValid = false;
                    this.AddErrorInfo(ErrorType.OverLengthError, "当前选择项字符长度超出范围，最大长度为："+TextMaxLength+"，请重新选择！", true);
                    this.ShowError(ErrorType.OverLengthError);
                }
                else
                {
                    // CheckValid was already set true above; this only restores the tree list's
                    // tooltip and background.
                    _comboBoxTRV.ToolTip = _normalTip;
                    _comboBoxTRV.Background = System.Windows.Media.Brushes.Transparent;
                }
            }
        }
        public void UpdateValue()
        {
            try
            {
                // Everything in this method runs inside a catch-all, so a missing DataContext or
                // bad data leaves the part unchanged without an error.
                AttributeButtonBindingValueClass bindingdata = DataContext as AttributeButtonBindingValueClass;
                switch (ButtonType)
                {
                    case AttributeButtonType.SelectInputTRV:
                        try
                        {
                            if (_comboBoxTRV != null)
                            {
                                // A stored tree value is matched by its Title through
                                // BindingSourceTrv.GetTreeViewNode rather than used as the
                                // selected object itself.
                                if (bindingdata.BindingValueTrv == null)
                                    _comboBoxTRV.SelectedItem = null;
                                else _comboBoxTRV.SelectedItem = bindingdata.BindingSourceTrv.GetTreeViewNode(bindingdata.BindingValueTrv.Title, true);
                            }
                        }
                        catch
                        { }
                        break;
                    case AttributeButtonType.SelectInput://combobox
                        if (_comboBox != null)
                        {
                            // A null bound value clears the combo box text; anything else is
                            // written as its ToString text.
                            if (bindingdata.BindingValue == null)
                                _comboBox.Text = "";
                            else _comboBox.Text = bindingdata.BindingValue.ToString();

                        }
                        break;
                    case AttributeButtonType.TextInput:
                    case AttributeButtonType.TextInputWithoutSpecial:
                        if (_txtBox != null)
                        {
                            if (bindingdata.BindingValue == null)
                                _txtBox.Text = "";
                            else _txtBox.Text = bindingdata.BindingValue.ToString();
                        }
                        break;
                    case AttributeButtonType.NumberInput:
                    case AttributeButtonType.LatitudeAndLongitudeValueInput:
                        try
                        {
                            if (_spinner != null)
                            {
                                // The bound value is turned into text and parsed, so 12.5 becomes
                                // 12.5. Text that does not parse throws inside the inner catch and
                                // the spinner keeps its previous value.
                                if (bindingdata.BindingValue == null)
                                    _spinner.Value = null;
                                else _spinner.Value = double.Parse(bindingdata.BindingValue.ToString());
                            }
                        }
                        catch
                        { }
                        break;
                    // Date, checkbox and degree-minute-second types are not filled by this method.
                    default:
                        break;
                }
            }
            catch
            { }
        }
        public void SelectAllInput()
        {
            // Text types take focus and then select everything. Number types call the spinner's
            // SelectAll without moving focus first. Other types do nothing.
            switch (ButtonType)
            {
                case AttributeButtonType.TextInput:
                case AttributeButtonType.TextInputWithoutSpecial:
                    if (_txtBox != null)
                    {
                        _txtBox.Focus();
                        _txtBox.SelectAll();
                    }

                    break;
                case AttributeButtonType.NumberInput:
                case AttributeButtonType.LatitudeAndLongitudeValueInput:
                    try
                    {
                        if (_spinner != null)
                        {
                            _spinner.SelectAll();
                        }
                    }
                    catch
                    { }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the outer border reflects validity here. OnCheckValidChanged calls this on every
        /// change of CheckValid, and it does nothing when the template has no ButtonBorder.
        /// </summary>
        public void UpdateValidity()
        {
            if (_border != null)
            {
                if (CheckValid)
                {
                    _border.BorderThickness = new Thickness(0);
                    _border.BorderBrush = System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    _border.BorderThickness = new Thickness(1.5);
                    _border.BorderBrush = System.Windows.Media.Brushes.Red;
                }
            }
        }
        #endregion 验证处理

        /// <summary>
        /// 控制尺寸随着控件的改变做出调整
        /// </summary>
        private void OnControlSizeChanged()
        {
            //界面上初始化的控件动态改变宽度时还没有来得及截图，所以目前暂时保证控件处于正常状态时才调整
            if (!this.IsLoaded) return;
            // The active part gets the button's width minus the header's width minus a fixed
            // margin. With a width of 300 and a header of 120, a text box gets 300 - 120 - 10 =
            // 170.
            double tmp;
            switch (ButtonType)
            {
                case AttributeButtonType.CheckInput:
                    if (_chbBox != null && _lblHeader != null)
                    {
                        tmp = this.ActualWidth - _lblHeader.ActualWidth - 10;
                        // A non-positive result leaves the part's width as it was, so a very
                        // narrow button does not shrink the part to zero.
                        if (tmp > 0) _chbBox.Width = tmp;
                    }
                    break;
                case AttributeButtonType.DateTimeInput:
                    if (_datePicker != null && _lblHeader != null)
                    {
                        tmp = this.ActualWidth - _lblHeader.ActualWidth - 10;
                        if (tmp > 0) _datePicker.Width = tmp;
                    }
                    break;
                case AttributeButtonType.Default:
                    break;
                case AttributeButtonType.LatitudeAndLongitudeDMSInput:
                    if (_degreeSpinner != null && _lblHeader != null && _minuteSpinner != null && _secondSpinner != null)
                    {
                        // The three degree-minute-second spinners share the width after a 35-unit
                        // margin. At 300 wide with a 120 header: (300 - 120 - 35) / 3 ≈ 48.3 each.
                        tmp = (this.ActualWidth - _lblHeader.ActualWidth - 35) / 3;
                        if (tmp > 0)
                        {
                            _degreeSpinner.Width = tmp;
                            _minuteSpinner.Width = tmp;
                            _secondSpinner.Width = tmp;
                        }
                    }
                    break;
                case AttributeButtonType.LatitudeAndLongitudeValueInput:
                    if (_spinner != null && _lblHeader != null)
                    {
                        // The latitude-longitude value spinner uses a margin of 15 instead of 10,
                        // so at 300 wide with a 120 header it gets 165.
                        tmp = this.ActualWidth - _lblHeader.ActualWidth - 15;
                        if (tmp > 0) _spinner.Width = tmp;
                    }
                    break;
                case AttributeButtonType.TextInput:
                case AttributeButtonType.TextInputWithoutSpecial:
                    if (_txtBox != null && _lblHeader != null)
                    {
                        tmp = this.ActualWidth - _lblHeader.ActualWidth - 10;
                        if (tmp > 0) _txtBox.Width = tmp;
                    }
                    break;
                case AttributeButtonType.NumberInput:
                    if (_spinner != null && _lblHeader != null)
                    {
                        tmp = this.ActualWidth - _lblHeader.ActualWidth - 10;
                        if (tmp > 0) _spinner.Width = tmp;
                    }
                    break;
                case AttributeButtonType.SelectInput:
                    if (_comboBox != null && _lblHeader != null)
                    {
                        tmp = this.ActualWidth - _lblHeader.ActualWidth - 10;
                        if (tmp > 0) _comboBox.Width = tmp;
                    }
                    break;
                case AttributeButtonType.SelectInputTRV:
                    if (_comboBoxTRV != null && _lblHeader != null)
                    {
                        tmp = this.ActualWidth - _lblHeader.ActualWidth - 10;
                        if (tmp > 0) _comboBoxTRV.Width = tmp;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion 方法
    }
}
