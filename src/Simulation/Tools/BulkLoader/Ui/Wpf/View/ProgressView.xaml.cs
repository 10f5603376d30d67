using System.Windows.Controls;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : UserControl
    {
        /// <summary>
        /// Shows the progress lines through XAML binding only.
        /// </summary>
        public ProgressView()
        {
            InitializeComponent();
        }
    }
}
