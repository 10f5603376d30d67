/*
 * WPF user-control code-behind that loads its XAML layout and supplies a text-input handler that
 * lets only the ASCII digits 0-9 through.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.View
{
    /// <summary>
    /// Interaction logic for InputsView.xaml
    /// </summary>
    public partial class InputsView : UserControl
    {
        public InputsView()
        {
            InitializeComponent();
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Any non-digit character matches, so typed text such as "-" or "1a" sets Handled and
            // is not entered.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
