using System.Windows;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScrieen : Window
    {
        /// <summary>
        /// Splash window that only loads its XAML.
        /// </summary>
        public SplashScrieen()
        {
            InitializeComponent();
        }
    }
}
