/*
 * Turns two delegates into a WPF ICommand, so a view model can bind an action and an optional
 * enable check to controls.
 */
using System;
using System.Windows.Input;

namespace EngineBase.Services
{
    /// <summary>
    /// Description:通用MVVM命令代码
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;
        public DelegateCommand( Action<object> execute )
            : this( execute, null )
        {
        }
        public DelegateCommand( Action<object> execute, Predicate<object> canExecute )
        {
            this._execute = execute;
            this._canExecute = canExecute;
            
        }
        public bool CanExecute( object parameter )
        {
            // Without a predicate, the command is always enabled.
            if ( _canExecute == null )
            {
                return true;
            }

            return _canExecute( parameter );
        }
        public void Execute( object parameter )
        {
            _execute( parameter );
        }
        /// <summary>
        /// Subscriptions go straight to CommandManager.RequerySuggested, so WPF asks CanExecute
        /// again on its own triggers. The class has no method to raise the event by hand.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
