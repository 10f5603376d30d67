/*
 * Shows any exception left unhandled on the UI dispatcher in a message box, adding a hint to run
 * the delete scripts to restore the database.
 */
using System;
using System.Windows;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);


        }

        /// <summary>
        /// Leaves e.Handled unset, so WPF's default handling of the exception still follows once
        /// the box is closed.
        /// </summary>
        void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string restoreDB = "Please use the Delete Scripts at 'Storage Location' to restore your database";
            MessageBox.Show(e.Exception.Message + "  " + restoreDB);
        }


    }
}
