/*
 * Wizard summary page view model holding summary text, error text and a validity flag that callers
 * set from outside; IsValid simply returns that flag, so the page stays invalid until something
 * assigns IsValidInput true.
 */
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Resources;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    internal class SummaryViewModel : BulkLoaderWizardPageViewModelBase
    {
        private string _summaryText;
        private bool _isValidInput;
        private string _errorText;

        public SummaryViewModel(UserInputs userInputs) : base(userInputs)
        {
        }

        public override string DisplayName
        {
            get
            {
                return Strings.PageDisplayName_Summary;
            }
        }

        internal override bool IsValid()
        {
            return IsValidInput;
        }

        public bool IsValidInput
        {
            get { return _isValidInput; }
            // These setters raise no change notification, so values set after binding do not
            // refresh the view on their own.
            set { _isValidInput = value;}
        }

        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }

        public string SummaryText
        {
            get { return _summaryText; }
            set { _summaryText = value; }
        }
    }
}
