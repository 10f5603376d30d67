/*
 * Hosts the bulk loader wizard: the window creates its view model, uses it as the data context for
 * the XAML bindings, and closes itself when the view model raises RequestClose while it reports
 * CanClose or Finished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf
{
    /// <summary>
    /// Interaction logic for BulkLoaderWizardDialog.xaml
    /// </summary>
    public partial class BulkLoaderWizardDialog : Window
    {
        BulkLoaderWizardViewModel _bulkLoaderWizardViewModel;
        public BulkLoaderWizardDialog()
        {
            InitializeComponent();
            _bulkLoaderWizardViewModel = new BulkLoaderWizardViewModel();
            _bulkLoaderWizardViewModel.RequestClose += OnViewModelRequestClose;
            this.DataContext = _bulkLoaderWizardViewModel;
        }

        /// <summary>
        /// A close request while neither flag is set is ignored, and the window stays open.
        /// </summary>
        private void OnViewModelRequestClose(object sender, EventArgs e)
        {
            if (_bulkLoaderWizardViewModel.CanClose || _bulkLoaderWizardViewModel.Finished)
            {
                Close();
            }
        }
    }
}
