/*
 * WPF user-control code-behind that loads its XAML layout; the four radio-button Checked handlers
 * named after All, CC, SBS and M2M have empty bodies, so checking one runs no code in this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View
{
    /// <summary>
    /// Interaction logic for SelectInsertView.xaml
    /// </summary>
    public partial class SelectInsertView : UserControl
    {
        public SelectInsertView()
        {
            InitializeComponent();
        }

        private void RadioButton_AllChecked(object sender, RoutedEventArgs e)
        {
            
        }

        private void RadioButton_CCChecked(object sender, RoutedEventArgs e)
        {
            
        }

        private void RadioButton_SBSChecked(object sender, RoutedEventArgs e)
        {
            
        }

        private void RadioButton_M2MChecked(object sender, RoutedEventArgs e)
        {

        }
    }
}
