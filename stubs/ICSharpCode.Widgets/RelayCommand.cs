// Stand-in for ICSharpCode.Widgets.RelayCommand: a WPF command that runs a delegate.
using System;
using System.Windows.Input;

namespace ICSharpCode.Widgets
{
    /// <summary>
    /// Runs an action; can run when the optional predicate says so (always without one).
    /// CanExecuteChanged follows WPF's requery.
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action execute;
        readonly Func<bool> canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}
