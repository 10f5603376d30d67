namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Command
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command where the action and the condition of its invocation as interpreted at run-time.
    /// </summary>
    internal class RelayCommand : ICommand
    {
        #region Private Declarations
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of RelayCommand.
        /// </summary>
        /// <param name="execute">Method indicating autonomous execution logic.</param>
        public RelayCommand(Action execute) : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes an instance of RelayCommand.
        /// </summary>
        /// <param name="execute">Logic to execute when invoked.</param>
        /// <param name="canExecute">Gets whether the command can be executed.</param>
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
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
            // With no predicate, the command is always enabled.
            return _canExecute == null || _canExecute();
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // This subscribes only when a predicate exists, because a command that is always
                // enabled never needs re-evaluation.
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }

            }
            remove
            {
                if (_canExecute != null)
                {
                    // This mirrors the add accessor, so unsubscribing matches subscribing.
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        public void Execute(object parameter)
        {
            _execute();
        }
        #endregion ICommand Member
    }
}
