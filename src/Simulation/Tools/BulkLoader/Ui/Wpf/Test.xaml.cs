/*
 * Window whose constructor loads its XAML, then opens the bulk loader wizard modally and blocks
 * until that dialog closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf
{
    /// <summary>
    /// Interaction logic for Test.xaml
    /// </summary>
    public partial class Test : Window
    {
        public Test()
        {
            InitializeComponent();
            var win = new BulkLoaderWizardDialog();
            win.ShowDialog();
        }
    }
}
