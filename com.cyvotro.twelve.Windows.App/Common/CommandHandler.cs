/*
 * Wraps a parameterless action and a predicate as a WPF ICommand; the command parameter is ignored
 * by both CanExecute and Execute.
 */
using System;
using System.Windows.Input;

namespace com.cyvotro.twelve.Windows.App.Common
{
	public class CommandHandler : ICommand
    {
        private readonly Action _action;
        private readonly Func<bool> _canExecute;
       
		public CommandHandler(Action action, Func<bool> canExecute)
        {
            _action = action;
            _canExecute = canExecute;
        }

		public bool CanExecute(object parameter)
        {
		    return _canExecute();
        }

		public event EventHandler CanExecuteChanged
        {
			// Handlers go to CommandManager.RequerySuggested, so WPF re-evaluates CanExecute on
			// its own requery cycles.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
        }
        
		public void Execute(object parameter)
        {
            _action();
        }
    }
}
