namespace EngineBase.Controls
{
    /// <summary>
    /// The input an AttributeButton shows when it is opened.
    /// </summary>
    public enum AttributeButtonType
    {
        Default,
        TextInput,
        TextInputWithoutSpecial,
        NumberInput,
        DateTimeInput,
        SelectInput,
        SelectInputTRV,
        CheckInput,
        LatitudeAndLongitudeValueInput,
        LatitudeAndLongitudeDMSInput
    }

    /// <summary>
    /// Kinds of invalid input an AttributeButton keeps a tip for.
    /// </summary>
    public enum ErrorType
    {
        NullError,
        IllegalError,
        OverFlowError,
        OverLengthError,
        OutRangeError
    }

    /// <summary>
    /// The input a ControlWithLabel shows beside its label.
    /// </summary>
    public enum ControlWithLabelType
    {
        TextBox,
        NumericUpDown,
        Date
    }

    /// <summary>
    /// Date and time formats of a DatePickerEx.
    /// </summary>
    public enum DatePickerExValueFormats
    {
        DDMMYYYYHHMMSS,
        DDMMYYYY,
        HHMM,
        HHMMSS,
        MMDDYYYY,
        MMDDYYYYHHMMSS
    }

    /// <summary>
    /// Names of the two button styles a message window uses: the default button's and the
    /// others'.
    /// </summary>
    public enum ButtonStyle
    {
        NormalButtonStyle,
        NotNormalButtonStyle
    }

    public enum TELSAVELMessageBoxButton
    {
        OK,
        OKCancel,
        YesNO,
        YesNoCancel
    }

    public enum TELSAVELMessageBoxDefaultButton
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }

    public enum TELSAVELMessageBoxImage
    {
        None,
        Message,
        Error,
        Warning,
        Question,
        Input
    }

    public enum TELSAVELMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }

    /// <summary>
    /// The screen edge a SimpleWindow has slid behind, or NoHide.
    /// </summary>
    public enum AutoHideSide
    {
        NoHide,
        Top,
        Left,
        Right
    }
}
