/*
 * Wraps delegates as a WPF ICommand whose enabled state is re-queried through CommandManager.
 */
using System;
using System.Windows.Input;

using cytarel.elm.data.common;

namespace cytarel.elm.transmitter.gui.views.common
{
	public class RelayCommand : ICommand
	{
		private readonly Action<object> _execute;
		private readonly Predicate<object> _canExecute;

		public RelayCommand( Action<object> execute, Predicate<object> canExecute = null ) {
			_execute = execute ?? throw new ArgumentNullException( "execute" );
			_canExecute = canExecute;
		}

		public bool CanExecute( object parameter ) {
			// Without a predicate the command is always enabled.
			return _canExecute?.Invoke( parameter ) ?? true;
		}

		public void Execute( object parameter ) {
			try {
				// Exceptions from the action are shown in a message box and not passed on to the
				// caller.
				_execute( parameter );
			}
			catch ( Exception ex ) {
				MessageBoxExt.Show( ex );
			}
		}

		public event EventHandler CanExecuteChanged {
			// Handlers join CommandManager.RequerySuggested, so Invalidate re-evaluates CanExecute
			// of every such command, not only this one.
			add => CommandManager.RequerySuggested += value;
			remove => CommandManager.RequerySuggested -= value;
		}

		public static void Invalidate() {
			CommandManager.InvalidateRequerySuggested();
		}
	}
}
