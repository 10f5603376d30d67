namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    using System.ComponentModel;

    using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;

    /// <summary>
    /// The purpose of this class is to serve as a base for all pages of the wizard.  
    /// It implements the INotifyPropertyChanged interface.  
    /// </summary>
    internal abstract class BulkLoaderWizardPageViewModelBase : INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkLoaderWizardPageViewModelBase"/> class.
        /// </summary>
        /// <param name="userInputs">
        /// The user inputs.
        /// </param>
        public BulkLoaderWizardPageViewModelBase(UserInputs userInputs)
        {
            // A null argument leaves UserInputs null. Any notice raised here reaches no one,
            // because nothing can have subscribed yet.
            if (userInputs != null)
            {
                UserInputs = userInputs;
            }
        }

        #endregion

        #region Non-Public Properties

        private bool _isCurrentPage;

        #endregion Non-Public Properties

        #region Public Properties

        /// <summary>
        /// Gets the display name of the page.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this page is the wizard's current page.
        /// </summary>
        public bool IsCurrentPage
        {
            get { return _isCurrentPage; }
            set
            {
                // The equality guard skips the notice when the same value is assigned again.
                if (value == _isCurrentPage) return;
                _isCurrentPage = value;
                OnPropertyChanged("IsCurrentPage");
            }
        }

        private UserInputs _userInputs;
        /// <summary>
        /// Gets the user modifiable settings.
        /// </summary>
        public UserInputs UserInputs
        {
            get { return _userInputs; }
            internal set
            {
                // This setter has no equality check, so every assignment raises UserInputs, even
                // of the same instance. Bindings then re-read the whole model.
                _userInputs = value;
                OnPropertyChanged("UserInputs");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validates that the required inputs of the page are set
        /// </summary>
        /// <returns>
        /// True - if the page has all the required information
        /// false - if the pages hass any missed required entries
        /// </returns>
        internal abstract bool IsValid();

        #endregion Methods

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// property changed event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises Property Changed event.
        /// </summary>
        /// <param name="propertyName">name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means the null check and the call use one snapshot,
            // even if a subscriber detaches between them.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
