/*
 * Wizard settings page that tests the database connections the chosen adapter type needs. The
 * lazily created TestConnection command calls TestDbConnection, which runs each required check
 * through Test or TestSql, joins their error texts and shows either a success box or the combined
 * errors. The outcome is stored in _isValid, which IsValid returns, so the page stays invalid
 * until a test run finds no errors.
 */
using System;
using System.Windows;
using System.Windows.Input;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Command;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Resources;
using PrireVik.Simulation.Tools.BulkLoader.Uploader;
using System.Configuration;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    internal class SettingsViewModel : BulkLoaderWizardPageViewModelBase
    {
        private RelayCommand _testConnection;
        /// <summary>
        /// False until a connection test passes; a later failing test sets it back to false.
        /// </summary>
        private bool _isValid;

        public SettingsViewModel(UserInputs userInputs) : base(userInputs)
        {
        }

        public override string DisplayName
        {
            get { return Strings.PageDisplayName_Settings; }
        }

        internal override bool IsValid()
        {
            return _isValid;
        }

        public ICommand TestConnection
        {
            get
            {
                if (_testConnection == null)
                    _testConnection = new RelayCommand(() => TestDbConnection());
                return _testConnection;
            }
        }

        private void TestDbConnection()
        {

            String result;

            switch (UserInputs.TypeOfAdapter)
            {
                case EnumNormalization.TypeOfAdapterEnum.All:
                    result = Test(UserInputs.DbSettings);
                    // For All, the DLMS database is tested unless loading is HV. M2M is tested for
                    // N (cellular) or HV loading, and SBS otherwise.
                    if (UserInputs.TypeOfLoading != EnumNormalization.TypeOfLoadingEnum.HV)
                    {
                        result += Test(UserInputs.DlmsDbSettings);
                    }
                    if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.N || UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.HV)
                    {
                        result += Test(UserInputs.M2MDbSettings);
                    }
                    else
                    {
                        result += Test(UserInputs.SBSDbSettings);
                    }
                    // A missing SecurityMode setting converts to false, while a value other than
                    // true or false, in any letter case, makes Convert.ToBoolean throw.
                    if (Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"])) 
                        result += Test(UserInputs.KeyCacheDbSettings);
                    // The SQL check is prefixed with a newline, so a clean run leaves result as
                    // "\n"; the Trim below reduces that to empty, so the run still counts as a
                    // success.
                    result += "\n" + TestSql(UserInputs.SPUSimDBsettings);
                    break;
                case EnumNormalization.TypeOfAdapterEnum.SBS:
                    result = Test(UserInputs.SBSDbSettings);
                    break;
                case EnumNormalization.TypeOfAdapterEnum.M2M:
                    result = Test(UserInputs.M2MDbSettings);
                    break;
                case EnumNormalization.TypeOfAdapterEnum.CC:
                    result = Test(UserInputs.DbSettings);
                    if (Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]))
                    {
                        result += Test(UserInputs.KeyCacheDbSettings);
                    }
                        break;
                default:
                    // Other adapter types test nothing, and the empty result below then counts as
                    // a successful connection.
                    result = "";
                    break;
            }
            // Each check returns empty on success, so any non-blank text means at least one
            // connection failed; for example, DbSettings passing and SBSDbSettings failing gives
            // one failure line.
            if (result.Trim() == String.Empty)
            {
                this._isValid = true;
                MessageBox.Show("Connections Successful", "Connections Successful", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                this._isValid = false;
                MessageBox.Show(result, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same contract as Test but for the SQL settings type, labelling a failure with UserId
        /// instead of UserName.
        /// </summary>
        private string TestSql(SqlDbSettings sqlDbSettings)
        {
            var testResult = global::BulkLoader.ConfigIdentifier.TestSqlConnection(sqlDbSettings.GetAppConfigConnectionString());
            if (!String.IsNullOrEmpty(testResult))
            {
                testResult = "\n Connection failed for " + sqlDbSettings.UserId + " : " + testResult;
            }
            return testResult;
        }

        /// <summary>
        /// Returns the ConfigIdentifier error text prefixed with a newline and the user name, or
        /// that text unchanged when it is null or empty, which callers treat as success.
        /// </summary>
        private string Test(DbSettings dbsettings)
        {
            var testResult = global::BulkLoader.ConfigIdentifier.TestConnection(dbsettings.GetAppConfigConnectionString());
            if (!String.IsNullOrEmpty(testResult))
            {
                testResult = "\n Connection failed for " + dbsettings.UserName + " : " + testResult;
            }
            return testResult;
        }
    }
}
