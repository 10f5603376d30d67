/*
 * Runs an action on the WPF application's dispatcher thread and returns only after it has run.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Command
{
    using System;
    using System.Windows;
    using System.Windows.Threading;

    public static class DispatchService
    {
        public static void Invoke(Action action)
        {
            var dispatchObject = Application.Current.Dispatcher;
            // Calls the action inline when already on the dispatcher's thread or with no
            // dispatcher; otherwise Invoke blocks the caller until it finishes.
            if (dispatchObject == null || dispatchObject.CheckAccess())
            {
                action();
            }
            else
            {
                dispatchObject.Invoke(action);
            }
        }
    }
}
