/*
 * Welcome page view model with a fixed localized title that always reports valid, so the wizard
 * can move past it without input.
 */
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Resources;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    internal class WelcomePageViewModel : BulkLoaderWizardPageViewModelBase
    {
        /// <summary>
        /// Passes null to the base, so this instance has no UserInputs to read.
        /// </summary>
        public WelcomePageViewModel()
            : base(null)
        {
        }

        public WelcomePageViewModel(UserInputs userInputs)
            : base(userInputs)
        {
        }

        public override string DisplayName
        {
            get
            {
                return Strings.PageDisplayName_Welcome;
            }
        }

        internal override bool IsValid()
        {
            return true;
        }
    }
}
