/*
 * Declares the message boxes as pairs. Each of the seven Show methods has a SafeThread twin with
 * the same parameters, and every method returns bool?. ShowInput alone has no SafeThread form, and
 * its two overloads collect text through an out parameter.
 */
using System;
using System.Windows;

namespace EngineBase
{
    /// <summary>
    /// The message, question and input boxes of the program, as a service that can be
    /// replaced in the service container.
    /// </summary>
    public interface IWpfMessageService
    {
        /// <summary>
        /// twoButton and show both default to true, and owner defaults to null, so a call with only
        /// message and title is complete.
        /// </summary>
        bool? ShowMessage(string message, string title, bool twoButton = true, Window owner = null, bool show = true);
        bool? ShowMessageEx(string message, string title, bool twoButton = true, Window owner = null);
        bool? ShowError(string message, string title, Window owner = null);
        bool? ShowWarning(string message, string title, Window owner = null);
        bool? ShowException(Exception ex, string title, Window owner = null);
        bool? ShowQuestion(string message, string title, bool twoButton = true, Window owner = null);
        bool? ShowQuestionEx(string message, string title, bool twoButton = true, Window owner = null);
        /// <summary>
        /// Same arguments as ShowMessage, so a call made off the UI thread can switch forms without
        /// changing its arguments.
        /// </summary>
        bool? SafeThreadShowMessage(string message, string title, bool twoButton = true, Window owner = null, bool show = true);
        bool? SafeThreadShowMessageEx(string message, string title, bool twoButton = true, Window owner = null);
        bool? SafeThreadShowError(string message, string title, Window owner = null);
        bool? SafeThreadShowWarning(string message, string title, Window owner = null);
        bool? SafeThreadShowException(Exception ex, string title, Window owner = null);
        bool? SafeThreadShowQuestion(string message, string title, bool twoButton = true, Window owner = null);
        bool? SafeThreadShowQuestionEx(string message, string title, bool twoButton = true, Window owner = null);
        /// <summary>
        /// The two overloads differ in where the out parameter sits and in the number of button
        /// texts: this one takes two, the next three, all defaulting to empty strings.
        /// </summary>
        bool? ShowInput(out string input, string title, string message, string button1Content = "", string button2Content = "", Window owner = null);
        bool? ShowInput(string title, string message, out string input, string button1Content = "", string button2Content = "", string button3Content = "", Window owner = null);
    }
}
