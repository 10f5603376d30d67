/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML
 * markup.
 */
using System.Windows.Controls;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View
{
    /// <summary>
    /// Interaction logic for AdditionalSettingsView.xaml
    /// </summary>
    public partial class AdditionalSettingsView : UserControl
    {
        public AdditionalSettingsView()
        {
            InitializeComponent();
        }
    }
}
