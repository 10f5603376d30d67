namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Command
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command where the action and the condition of its invocation as interpreted at run-time.
    /// </summary>
    internal class RelayCommand<T> : ICommand
    {
        #region Private Declarations
        private readonly Action<T> _execute = null;
        private readonly Predicate<T> _canExecute = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of RelayCommand.
        /// </summary>
        /// <param name="execute">Method indicating autonomous execution logic.</param>
        public RelayCommand(Action<T> execute) : this(execute, null) { }

        /// <summary>
        /// Initializes an instance of RelayCommand.
        /// </summary>
        /// <param name="execute">Logic to execute when invoked.</param>
        /// <param name="canExecute">Gets whether the command can be executed.</param>
        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // The execute delegate is required, while canExecute is optional.
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion Constructors

        #region ICommand Member

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>True if this command can be executed.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always enabled. A null parameter cast to a value
            // type T throws.
            return _canExecute == null || _canExecute((T)parameter);
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to CommandManager.RequerySuggested only when a predicate
            // exists. Without one, the enabled state never changes, so there is nothing to
            // re-query.
            add
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        public void Execute(object parameter)
        {
            // The parameter goes through the same cast as in CanExecute.
            _execute((T)parameter);
        }
        #endregion ICommand Member
    }
}
