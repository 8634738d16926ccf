// Stand-in for ICSharpCode.Core's CommandWrapper: the command object behind an item built from a
// codon. It creates the add-in's command (class attribute, or link attribute through
// LinkCommandCreator), asks conditions and IsEnabled for CanExecute, and runs the command.
using System;
using System.Collections.Generic;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Wraps the command of a codon as a <see cref="System.Windows.Input.ICommand"/>.
    /// The program sets <see cref="LinkCommandCreator"/> and the requery handlers at start, so the
    /// core does not depend on WPF's CommandManager.
    /// </summary>
    public class CommandWrapper : System.Windows.Input.ICommand
    {
        /// <summary>Creates the command for a codon's link attribute.</summary>
        public static Func<string, AbstractCommand> LinkCommandCreator;

        /// <summary>Attaches a CanExecuteChanged handler to the UI's requery event.</summary>
        public static Action<EventHandler> RegisterConditionRequerySuggestedHandler;

        /// <summary>Detaches a CanExecuteChanged handler from the UI's requery event.</summary>
        public static Action<EventHandler> UnregisterConditionRequerySuggestedHandler;

        readonly Codon codon;
        readonly object caller;
        readonly object control;
        readonly IReadOnlyCollection<ICondition> conditions;
        AbstractCommand addInCommand;
        bool commandCreated;

        /// <summary>
        /// Wraps the command of <paramref name="codon"/>; with <paramref name="createCommand"/> it
        /// is created now (and attached: control, then owner = caller), otherwise on first run.
        /// </summary>
        public CommandWrapper(Codon codon, object caller, object control, bool createCommand, IReadOnlyCollection<ICondition> conditions)
        {
            if (codon == null)
                throw new ArgumentNullException("codon");
            this.codon = codon;
            this.caller = caller;
            this.control = control;
            this.conditions = conditions ?? codon.Conditions;
            if (createCommand)
                EnsureCommand();
        }

        AbstractCommand EnsureCommand()
        {
            if (!commandCreated)
            {
                commandCreated = true;
                addInCommand = CreateCommand(codon);
                if (addInCommand != null)
                {
                    AbstractControlCommand controlCommand = addInCommand as AbstractControlCommand;
                    if (controlCommand != null)
                        controlCommand.Control = control;
                    addInCommand.Owner = caller;
                }
            }
            return addInCommand;
        }

        /// <summary>
        /// Creates the command a codon names: its class from the add-in, or its link through
        /// <see cref="LinkCommandCreator"/>.
        /// </summary>
        public static AbstractCommand CreateCommand(Codon codon)
        {
            if (codon.Properties.Contains("class"))
            {
                object command = codon.AddIn.CreateObject(codon["class"]);
                if (command != null && !(command is AbstractCommand))
                    throw new CoreException(codon["class"] + " is not a command: " + codon);
                return (AbstractCommand)command;
            }
            if (codon.Properties.Contains("link") && LinkCommandCreator != null)
                return LinkCommandCreator(codon["link"]);
            return null;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (RegisterConditionRequerySuggestedHandler != null)
                    RegisterConditionRequerySuggestedHandler(value);
            }
            remove
            {
                if (UnregisterConditionRequerySuggestedHandler != null)
                    UnregisterConditionRequerySuggestedHandler(value);
            }
        }

        /// <summary>
        /// False when a condition fails or the command says it is not enabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (Condition.GetFailedAction(conditions, caller) != ConditionFailedAction.Nothing)
                return false;
            AbstractCommand command = EnsureCommand();
            AbstractControlCommand controlCommand = command as AbstractControlCommand;
            if (controlCommand != null)
                return controlCommand.IsEnabled;
            AbstractMenuCommand menuCommand = command as AbstractMenuCommand;
            if (menuCommand != null)
                return menuCommand.IsEnabled;
            return true;
        }

        public void Execute(object parameter)
        {
            AbstractCommand command = EnsureCommand();
            if (command != null)
                command.Run();
        }
    }
}
