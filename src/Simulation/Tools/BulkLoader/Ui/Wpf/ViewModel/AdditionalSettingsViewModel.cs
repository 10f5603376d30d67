namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
    using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Resources;

    /// <summary>
    /// Wizard page for additional settings. Its display name comes from the Strings resources.
    /// </summary>
    class AdditionalSettingsViewModel : BulkLoaderWizardPageViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalSettingsViewModel"/> class.
        /// </summary>
        /// <param name="userInputs">
        /// The user inputs.
        /// </param>
        public AdditionalSettingsViewModel(UserInputs userInputs) : base(userInputs) { }
        /// <summary>
        /// Gets the DisplayName.
        /// </summary>
        public override string DisplayName { get { return Strings.PageDisplayName_AdditionalSettings; } }

        /// <summary>
        /// Checks wther all the require entries are set.
        /// </summary>
        /// <returns>
        /// True, if all the require entries are set.
        /// </returns>
        internal override bool IsValid()
        {
            // Always true: no input on this page is checked.
            return true;
        }
    }
}
