/*
 * Code-behind for the settings page: it keeps a UserInputs object that starts as a fresh instance
 * in the constructor, fills the path box from a folder picker, and disables the key cache tab
 * unless the SecurityMode app setting is true. Replacing UserInputs raises PropertyChanged with
 * the property name.
 */
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View;
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel;
using System.Windows.Forms;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : System.Windows.Controls.UserControl
    {
        private UserInputs _userInputs;
        private ReadOnlyCollection<BulkLoaderWizardPageViewModelBase> _pages;
        /// <summary>
        /// Starts with an empty delegate so OnPropertyChanged can raise the event without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public SettingsView()
        {
            InitializeComponent();
            _userInputs = new UserInputs();
            // Convert.ToBoolean returns false for a missing (null) setting, so the tab stays
            // enabled only when the value parses as true; a non-boolean string throws
            // FormatException.
            if (!Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]))
                KeyCacheTab.IsEnabled = false;
        }


        /// <summary>
        /// To raise the PropertyChanged event
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public UserInputs UserInputs
        {
            get { return _userInputs; }
            // Only code in this assembly can replace the inputs, and each replacement raises
            // PropertyChanged for UserInputs.
            internal set
            {
                _userInputs = value;
                OnPropertyChanged("UserInputs");
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            using FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result = folderBrowserDialog.ShowDialog();

            // Cancelling the dialog leaves txtPath unchanged.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtPath.Text = folderBrowserDialog.SelectedPath;
            }

        }

        private void PasswordBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        private void btnTestConnection_Click(object sender, RoutedEventArgs e)
        {
            
        }

        }
}
