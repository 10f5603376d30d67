/*
 * WPF user-control code-behind whose constructor only loads the wizard layout declared in its XAML
 * markup.
 */
using System.Windows.Controls;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View
{
    /// <summary>
    /// Interaction logic for BulkLoaderWizardView.xaml
    /// </summary>
    public partial class BulkLoaderWizardView : UserControl
    {
        public BulkLoaderWizardView()
        {
            InitializeComponent();
        }
    }
}
