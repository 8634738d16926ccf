// Stand-in for ICSharpCode.Core's command base classes: AbstractCommand, AbstractMenuCommand and
// the maker's AbstractControlCommand (a command that knows the control built for it).
using System;

namespace ICSharpCode.Core
{
    /// <summary>
    /// A command named by the class attribute of a codon. The owner is set when the command is
    /// attached to its item; <see cref="OnOwnerChanged"/> follows each change.
    /// </summary>
    public abstract class AbstractCommand
    {
        object owner;

        public virtual object Owner
        {
            get { return owner; }
            set
            {
                owner = value;
                OnOwnerChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnOwnerChanged(EventArgs e)
        {
        }

        public abstract void Run();
    }

    /// <summary>
    /// A command of a menu item that can be disabled.
    /// </summary>
    public abstract class AbstractMenuCommand : AbstractCommand
    {
        bool isEnabled = true;

        public virtual bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }

    /// <summary>
    /// A command that knows the control built for it. <see cref="Control"/> is set before the
    /// owner, so <see cref="AbstractCommand.OnOwnerChanged"/> can fill the control.
    /// </summary>
    public abstract class AbstractControlCommand : AbstractCommand
    {
        bool isEnabled = true;

        /// <summary>The control (menu item, tab, button ...) the command belongs to.</summary>
        public object Control { get; set; }

        public virtual bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }
}
