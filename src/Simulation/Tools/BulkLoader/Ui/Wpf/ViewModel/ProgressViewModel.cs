/*
 * Wizard page view model for progress messages; it holds the collection handed in by its creator,
 * so lines added to that collection elsewhere can show in a bound view, and it always reports
 * valid.
 */
using System.Collections.ObjectModel;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Resources;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    internal class ProgressViewModel : BulkLoaderWizardPageViewModelBase
    {
        private ObservableCollection<string> _progressDetails;

        public ProgressViewModel(UserInputs userInputs, ObservableCollection<string> progress) : base(userInputs)
        {
            ProgressDetails = progress;
        }
        public override string DisplayName
        {
            get { return Strings.PageDisplayName_Progress; }
        }
        internal override bool IsValid()
        {
            return true;
        }
        public ObservableCollection<string> ProgressDetails
        {
            get { return _progressDetails; }
            set { _progressDetails = value; }
        }
    }
}
