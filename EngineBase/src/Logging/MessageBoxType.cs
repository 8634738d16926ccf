/*
 * Only the enum is declared; Default is its zero value, which an unset field of this type holds.
 */
namespace EngineBase.Logging
{
    /// <summary>
    /// 消息框类型
    /// </summary>
    public enum MessageBoxType
    {
        Default,
        Error,
        Exception,
        Warn,
        Input,
        InputYesNoCancel,
        MessageOkCancel,
        QuestionYesNo,
        QuestionYesNoCancel
    }
}
