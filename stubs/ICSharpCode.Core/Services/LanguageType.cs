// Stand-in for the add-in core's language types: LanguageType, LanguageTypeChangedEnentArgs,
// LanguageTypeChangedEnentHandle and ILanguageTypeChanged (spelled as the callers spell them).
using System;

namespace ICSharpCode.Core
{
    /// <summary>
    /// The languages the program's resources come in.
    /// </summary>
    public enum LanguageType
    {
        Default,
        Chinese,
        English
    }

    /// <summary>
    /// Tells the new language after <see cref="ResourceService.CurrentLanguage"/> changed.
    /// </summary>
    public class LanguageTypeChangedEnentArgs : EventArgs
    {
        public LanguageTypeChangedEnentArgs(LanguageType newLanguage)
        {
            NewLanguage = newLanguage;
        }

        public LanguageType NewLanguage { get; private set; }
    }

    public delegate void LanguageTypeChangedEnentHandle(object sender, LanguageTypeChangedEnentArgs e);

    /// <summary>
    /// Something that reports language changes.
    /// </summary>
    public interface ILanguageTypeChanged
    {
        event LanguageTypeChangedEnentHandle LanguageTypeChanged;
    }
}
