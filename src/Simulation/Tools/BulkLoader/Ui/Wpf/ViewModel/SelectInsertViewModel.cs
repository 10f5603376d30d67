/*
 * Wizard page view model whose only logic is its localized title and an IsValid that always
 * returns true, so this page never holds the wizard back.
 */
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Resources;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    internal class SelectInsertViewModel: BulkLoaderWizardPageViewModelBase
    {
        public SelectInsertViewModel(UserInputs userInputs) : base(userInputs)
        {
        }

        public override string DisplayName
        {
            get { return Strings.PageDisplayName_Select; }
        }

        internal override bool IsValid()
        {
            return true;
        }
    }
}
