/*
 * Wizard page view model for the serial-number range. Two lazily created commands check the
 * minimum and maximum serial numbers from the shared UserInputs through ConfigIdentifier lookups,
 * show an error box on failure and record the outcome in one flag. IsValid reports that flag to
 * the wizard, except that interval-data loading always passes. Because both commands write the
 * same flag, whichever ran last decides whether the page is valid.
 */
using System.Windows;
using System.Windows.Input;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Resources;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    internal class InputsViewModel : BulkLoaderWizardPageViewModelBase
    {
        /// <summary>
        /// Starts false, so the page is invalid until a validation command succeeds or IntervalData
        /// loading is chosen.
        /// </summary>
        private bool _isValid;
        private Command.RelayCommand _validateRange;
        private Command.RelayCommand _validateRepeatorRange;

        public InputsViewModel(UserInputs userInputs) : base(userInputs)
        {
        }

        public override string DisplayName
        {
            get { return Strings.PageDisplayName_Inputs; }
        }

        public ICommand ValidateRange
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                if (_validateRange == null)
                    _validateRange = new Command.RelayCommand(() => ValidateEndpointRange());
                return _validateRange;
            }
        }

        public ICommand ValidateRepeatorRangeCommand
        {
            get
            {
                if (_validateRepeatorRange == null)
                    _validateRepeatorRange = new Command.RelayCommand(() => ValidateRepeatorRange());
                return _validateRepeatorRange;
            }
        }

        private void ValidateRepeatorRange()
        {
            // Passes the bounds as numbers, unlike the endpoint check, which converts them to
            // strings first.
            _isValid = global::BulkLoader.ConfigIdentifier.ValidateSpuIdRange(UserInputs.MinSerialNumber, UserInputs.MaxSerialNumber);
            if (!_isValid)
            {
                var messageResult = MessageBox.Show("Endpoints with serialnumber between " + UserInputs.MinSerialNumber + " and " +
                    UserInputs.MaxSerialNumber + "may not exist or already mapped with one of the repeater. \n Please select a valid range.",
                    "Invalid Range", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ValidateEndpointRange()
        {
            // All and CC share one check; an adapter type matching none of these branches leaves
            // _isValid as the previous command set it.
            if (UserInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.All || UserInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.CC)
            {
                _isValid = global::BulkLoader.ConfigIdentifier.ValidateEndpointRange(UserInputs.MinSerialNumber.ToString(), UserInputs.MaxSerialNumber.ToString());    
            }
            else if (UserInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.M2M)
            {
                _isValid = global::BulkLoader.ConfigIdentifier.ValidateEndpointRangeM2M(UserInputs.MinSerialNumber.ToString(), UserInputs.MaxSerialNumber.ToString());
            }
            else if (UserInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.SBS)
            {
                _isValid = global::BulkLoader.ConfigIdentifier.ValidateEndpointRangeSBS(UserInputs.MinSerialNumber.ToString(), UserInputs.MaxSerialNumber.ToString());
            }
            if (!_isValid)
            {
                var messageResult = MessageBox.Show("Endpoints with serialnumber between " + UserInputs.MinSerialNumber + " and " +
                    UserInputs.MaxSerialNumber + " already exist. \n Please select a valid range.",
                    "Invalid Range", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// This writes the field rather than just returning true, so the flag stays true after a
        /// switch away from IntervalData until a validation command runs again.
        /// </summary>
        internal override bool IsValid()
        {
            if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.IntervalData)
            {
                _isValid = true;
            }
            return _isValid;
        }

    }
}
