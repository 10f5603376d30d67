/*
 * Runs a parameterless action as a WPF command on a BackgroundWorker thread. CanExecute is false
 * while the worker is busy, and a requery is requested when work starts and again after it ends.
 * When the run finishes, either the completed callback runs on success or the error callback runs
 * on an exception, never both.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Command
{
    public class AsyncCommand : ICommand, IDisposable
    {
        private readonly BackgroundWorker _backgroundWorker;
        private readonly Func<bool> _canExecute;

        public AsyncCommand(Action action, Func<bool> canExecute = null, Action<Object> completed = null, Action<Exception> error = null)
        {
            _backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };

            _backgroundWorker.DoWork += (s, e) =>
            {
                CommandManager.InvalidateRequerySuggested();
                action();
            };

            _backgroundWorker.RunWorkerCompleted += (s, e) =>
            {
                // DoWork never sets e.Result, so completed always receives null.
                if (completed != null && e.Error == null)
                    completed(e.Result);

                if (error != null && e.Error != null)
                    error(e.Error);

                CommandManager.InvalidateRequerySuggested();
            };

            _canExecute = canExecute;
        }

        public void Cancel()
        {
            if (_backgroundWorker.IsBusy)
                _backgroundWorker.CancelAsync();
        }

        public bool CanExecute(object parameter)
        {
            // Busy always wins: if a run is in progress the result is false even when canExecute
            // returns true. When idle, the result is canExecute's answer, or true if none was
            // given.
            return _canExecute == null ? !_backgroundWorker.IsBusy : !_backgroundWorker.IsBusy && _canExecute();
        }

        public void Execute(object parameter)
        {
            // The parameter is ignored. RunWorkerAsync throws InvalidOperationException if a run
            // is already in progress, and CanExecute guards against that.
            _backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_backgroundWorker != null)
                    _backgroundWorker.Dispose();
            }
        }
    }
}
