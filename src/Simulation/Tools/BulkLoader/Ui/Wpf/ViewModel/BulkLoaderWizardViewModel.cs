/*
 * Drives a seven-page WPF wizard whose page view models all share one UserInputs object, then
 * turns those inputs into an ordered list of bulk-loader activities and performs them one by one
 * on a worker thread. Forward navigation carries the side effects: entering the inputs and summary
 * pages writes the six connection strings into the exe config, and entering the summary page also
 * snapshots database maxima into CurrentDbState, which the summary text and every activity builder
 * read. Start must therefore run after that snapshot; it sets numberOfSBSCollectors before calling
 * the builders that offset their ID ranges by it. Activity events reach the UI through
 * DispatchService into ProgressText.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BulkLoader;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using PrireVik.Simulation.Tools.BulkLoader.Uploader;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Command;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;


namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ViewModel
{
    /// <summary>
    ///     Represents the WPF wizard dialog box.
    ///     The view model is a self-contained and decoupled representation of the view.
    /// </summary>
    class BulkLoaderWizardViewModel : INotifyPropertyChanged
    {
        private RelayCommand _cancelCommand;
        private bool _canClose;
        /// <summary>
        /// Backing field of CurrentPage. Because it is public, a direct write bypasses the setter,
        /// and with it the IsCurrentPage hand-over between pages and the CurrentPage, IsOnLastPage
        /// and CanExecute change notifications that bound controls rely on.
        /// </summary>
        public BulkLoaderWizardPageViewModelBase _currentPage;
        private RelayCommand _executeCommand;
        private bool _finished;
        private bool _isCurrentPage;
        private RelayCommand _loadSettingsCommand;
        private RelayCommand _moveNextCommand;
        private RelayCommand _movePreviousCommand;
        private RelayCommand _openSettingsCommand;
        private ReadOnlyCollection<BulkLoaderWizardPageViewModelBase> _pages;
        private RelayCommand _saveAsSettingsCommand;
        private RelayCommand _saveSettingsCommand;
        private string _summary;
        /// <summary>
        /// The single inputs object handed to every page in CreatePages. Replacing it through the
        /// UserInputs property must be followed by giving each page the new reference, as
        /// LoadUserSettings and OpenUserSettings do; otherwise the pages keep editing the old
        /// object while Start reads the new one.
        /// </summary>
        private UserInputs _userInputs;
        private bool isSecurityEnabled;
        /// <summary>
        /// Concentrator count that Start works out from the inputs and that FanActivity,
        /// CCActivityRF, CCActivityCellular, SBSActivity, M2MActivity, DLMSActivity and
        /// SpuSimInsert read to size and offset their ID ranges. Start writes it only when
        /// SBSCollectors or SBSMetersPerSBSCollector is positive, so otherwise it keeps its earlier
        /// value, which is 0 on a fresh instance.
        /// </summary>
        private int numberOfSBSCollectors = 0;
        /// <summary>
        /// Endpoints per M2M or HV collector. Collector counts are rounded up by it: 8000 meters
        /// need one collector, 8001 need two, and 16001 need three.
        /// </summary>
        private int numberOfEndpointsPerM2MCollector = 8000;
        private List<SelectiveInsert> SelectInsert= new List<SelectiveInsert>();

        /// <summary>
        /// Creates every settings object on the inputs before Pages is first read, because reading
        /// Pages builds all page view models around this same UserInputs reference and the pages
        /// may read these settings objects.
        /// </summary>
        public BulkLoaderWizardViewModel()
        {
            _userInputs = new UserInputs();
            ProgressText = new ObservableCollection<string>();
            _userInputs.DbSettings = new DbSettings();
            _userInputs.AdditionalSettings = new AdditionalSettings();
            // Convert.ToBoolean returns false when the SecurityMode key is absent and throws
            // FormatException for text other than true or false, so a malformed value stops the
            // wizard from being constructed.
            isSecurityEnabled = Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]);
            _userInputs.DlmsDbSettings = new DbSettings();
            _userInputs.SBSDbSettings = new DbSettings();
            _userInputs.M2MDbSettings = new DbSettings();
            _userInputs.KeyCacheDbSettings = new DbSettings();
            _userInputs.SPUSimDBsettings = new SqlDbSettings();
            // Default folder under the current working directory. ProgressTracker.txt is appended
            // there by the activity start and end handlers, and every activity is handed this path
            // as its FolderPath.
            _userInputs.StorageLocation = Path.Combine(Environment.CurrentDirectory, "TempStorage");
            _userInputs.DynamicInputs = new List<DynamicInputs>();
            _userInputs.SelectiveInsert = new List<SelectiveInsert>();
            CanClose = true;
            // Reading Pages here triggers the lazy CreatePages, and the CurrentPage setter marks
            // the welcome page as current. ProgressText must already exist at this point, since
            // the progress page is given that collection when it is constructed.
            CurrentPage = Pages[0];
        }

        /// <summary>
        /// Set to false by OnExecute when a load begins. Apart from the constructor, nothing in
        /// this class sets it back to true.
        /// </summary>
        public bool CanClose
        {
            get { return _canClose; }
            set
            {
                // Skipping equal values keeps bound views from receiving redundant change
                // notifications.
                if (value == _canClose)
                    return;

                _canClose = value;
                OnPropertyChanged("CanClose");
            }
        }

        /// <summary>
        /// True only while the summary page is showing. ExecuteCommand uses it as its can-execute
        /// predicate, and the CurrentPage setter raises its change so that the command is
        /// re-queried whenever the page moves.
        /// </summary>
        public Boolean CanExecute
        {
            get
            {
                return CurrentPage is SummaryViewModel;
            }
        }

        /// <summary>
        /// The private setter confines page changes to the constructor and the move methods. Each
        /// change moves the IsCurrentPage flag from the old page to the new one, then notifies the
        /// two properties derived from the current page.
        /// </summary>
        public BulkLoaderWizardPageViewModelBase CurrentPage
        {
            get { return _currentPage; }
            private set
            {
                if (value == _currentPage)
                    return;

                // The null check covers the first assignment made from the constructor, when no
                // page has been current yet.
                if (_currentPage != null)
                    _currentPage.IsCurrentPage = false;

                _currentPage = value;

                if (_currentPage != null)
                    _currentPage.IsCurrentPage = true;

                OnPropertyChanged("CurrentPage");
                // IsOnLastPage and CanExecute are computed from the current page, so they have no
                // setters of their own that could raise these notifications.
                OnPropertyChanged("IsOnLastPage");
                OnPropertyChanged("CanExecute");
            }
        }

        /// <summary>
        ///     Returns the index, within the Pages collection, of the current page.
        /// </summary>
        private int CurrentPageIndex
        {
            // Returns -1 when no page is set, after a Debug.Fail that only shows in debug builds.
            // IndexOf also yields -1 for a page that is not in Pages. On the summary page the
            // result is 5, since CreatePages puts that page sixth.
            get
            {
                if (CurrentPage == null)
                {
                    System.Diagnostics.Debug.Fail("Current page is null?");
                    return -1;
                }

                return Pages.IndexOf(CurrentPage);
            }
        }


        /// <summary>
        /// A plain auto-property that raises no change notification. It is set to true on entering
        /// the progress page and is not reset in this class, so once a load starts,
        /// CanMoveToPreviousPage stays false.
        /// </summary>
        public Boolean ExecutionInprogress { get; set; }

        /// <summary>
        /// Raises its change on every set, even when the value does not change. OnExecute sets it
        /// to true after Start returns or throws, so it marks the end of a run rather than its
        /// success.
        /// </summary>
        public bool Finished
        {
            get { return _finished; }
            set
            {
                _finished = value;
                OnPropertyChanged("Finished");
            }
        }

        public bool IsCurrentPage
        {
            get { return _isCurrentPage; }
            set
            {
                if (value == _isCurrentPage)
                    return;

                _isCurrentPage = value;
                OnPropertyChanged("IsCurrentPage");
            }
        }

        /// <summary>
        /// With the seven pages built in CreatePages, this is true only at index 6, the progress
        /// page. While CurrentPage is null the index is -1, so the result is false.
        /// </summary>
        public bool IsOnLastPage
        {
            get { return CurrentPageIndex == Pages.Count - 1; }
        }

        /// <summary>
        /// Built lazily on first read. LoadUserSettings and OpenUserSettings iterate the _pages
        /// field directly, which relies on the constructor having already read Pages once.
        /// </summary>
        public ReadOnlyCollection<BulkLoaderWizardPageViewModelBase> Pages
        {
            get
            {
                if (_pages == null)
                    CreatePages();

                return _pages;
            }
        }

        public string SummaryText
        {
            get { return _summary; }
            set
            {
                _summary = value;
                OnPropertyChanged("SummaryText");
            }
        }

        public UserInputs UserInputs
        {
            get { return _userInputs; }
            set
            {
                _userInputs = value;
                OnPropertyChanged("UserInputs");
            }
        }

        public event EventHandler RequestClose;

        #region private methods

        /// <summary>
        /// The list order is the navigation order: welcome at index 0, then selective insert,
        /// settings, additional settings, inputs, summary, and progress at index 6. MoveToNextPage
        /// reacts to the type of the page it lands on, so reordering these entries changes when
        /// connection strings are written and when the database is read. Every page gets the same
        /// UserInputs instance, and the progress page gets the ProgressText collection that
        /// UpdateProgressText appends to.
        /// </summary>
        private void CreatePages()
        {
            var pages = new List<BulkLoaderWizardPageViewModelBase>
            {
                new WelcomePageViewModel(UserInputs),
                new SelectInsertViewModel(UserInputs),
                new SettingsViewModel(UserInputs),
                new AdditionalSettingsViewModel(UserInputs),
                new InputsViewModel(UserInputs),
                new SummaryViewModel(UserInputs),
                new ProgressViewModel(UserInputs, ProgressText)
            };

            // The read-only wrapper stops bindings or pages from adding, removing or reordering
            // pages after creation.
            _pages = new ReadOnlyCollection<BulkLoaderWizardPageViewModelBase>(pages);
        }

        /// <summary>
        /// Predicts the ID ranges that the load will create from the CurrentDbState maxima and the
        /// requested counts; nothing here reads the database. CurrentDbState must already hold the
        /// snapshot for the chosen adapter, which MoveToNextPage takes immediately before calling
        /// this. The text is stored in SummaryText and also returned.
        /// </summary>
        private string CreateSummary()
        {
            var stringBuilder = new StringBuilder();

            var sbsCollectorsCount = 0;
            var m2Mendpointstart = 0;
            var m2Mendpointend = 0;
            var sbsendpointstart = 0;
            var sbsendpointend = 0;
            var repeaterendpointstart = 0;
            var repeaterendpointend = 0;
            var hVendpointstart = 0;
            var hVendpointend = 0;

            //Calculate number of concentrator serial numbers to be generted at DynamicInput Grid
            if (UserInputs.SBSCollectors > 0)
            {
                // An explicit concentrator count takes precedence over one derived from the meter
                // counts.
                sbsCollectorsCount = UserInputs.SBSCollectors;
            }
            else if (UserInputs.SBSMetersCount > 0 && UserInputs.SBSMetersPerSBSCollector > 0)
            {
                // The division rounds up. For example, 100 meters at 10 per concentrator gives 10,
                // and 95 meters at 10 per concentrator gives 10.
                sbsCollectorsCount = (UserInputs.SBSMetersCount + UserInputs.SBSMetersPerSBSCollector - 1) / UserInputs.SBSMetersPerSBSCollector;
            }

            //Retriving start ID #
            if (sbsCollectorsCount > 0)
            {
                int startid;
                // The SBS adapter numbers concentrators after the largest SBS collector ID, and
                // every other adapter numbers them after the main collector maximum. For example,
                // a maximum of 40 with 3 concentrators reports IDs 41 - 43.
                if (UserInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.SBS)
                {
                    startid = CurrentDbState.MaxSBSCollectorID + 1;
                }
                else
                {
                    startid = CurrentDbState.MaxCollectorID + 1;
                }
                // The end of each range is inclusive, hence the minus one.
                var endid = startid + sbsCollectorsCount - 1;

                stringBuilder.AppendFormat("Concentrator with ID: {0} - {1} will be created.\n", startid, endid);
            }

            //Retriving start ID #
            if (UserInputs.M2MMetersCount > 0)
            {
                if (UserInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.M2M)
                {
                    // Two endpoint IDs per concentrator are skipped first, matching SBSActivity,
                    // which starts fan device endpoints at the maximum plus one and meter
                    // endpoints 2n higher. For example, a maximum of 1000 with 5 concentrators and
                    // 20 M2M meters gives 1011 - 1030.
                    m2Mendpointstart = CurrentDbState.MaxM2MEndPointID + 1 + (sbsCollectorsCount * 2);
                }
                else
                {
                    m2Mendpointstart = CurrentDbState.MaxEndPointID + 1 + (sbsCollectorsCount * 2);
                }
                m2Mendpointend = m2Mendpointstart + UserInputs.M2MMetersCount - 1;
                stringBuilder.AppendFormat("M2M Endpoints with ID: {0} - {1} will be created.\n", m2Mendpointstart, m2Mendpointend);
            }

            if (UserInputs.SBSMetersCount > 0)
            {
                if (UserInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.SBS)
                {
                    // Worked from the same base and the same two-per-concentrator offset as the
                    // M2M range, independently of it.
                    sbsendpointstart = CurrentDbState.MaxSBSEndPointID + (sbsCollectorsCount * 2) + 1;
                }
                else
                {
                    sbsendpointstart = CurrentDbState.MaxEndPointID + (sbsCollectorsCount * 2) + 1;
                }
                sbsendpointend = sbsendpointstart + UserInputs.SBSMetersCount - 1;
                stringBuilder.AppendFormat("SBS Endpoints with ID: {0} - {1} will be created.\n", sbsendpointstart, sbsendpointend);
            }

            if (UserInputs.RepeatersCount > 0)
            {
                // Repeaters start immediately after the main endpoint maximum with no concentrator
                // offset, the same start that the NetworkDevice branch of Start gives its SBS
                // endpoint parameters.
                repeaterendpointstart = CurrentDbState.MaxEndPointID + 1;
                repeaterendpointend = repeaterendpointstart + UserInputs.RepeatersCount - 1;
                stringBuilder.AppendFormat("Repeaters with Endpoint ID: {0} - {1} will be created.\n", repeaterendpointstart, repeaterendpointend);
            }

            if (UserInputs.HVMetersCount > 0)
            {
                // Uses the same formula as the HV endpoint start in Start: main maximum plus one
                // plus two per concentrator.
                hVendpointstart = CurrentDbState.MaxEndPointID + 1 +(sbsCollectorsCount*2);
                hVendpointend = hVendpointstart + UserInputs.HVMetersCount - 1;
                stringBuilder.AppendFormat("M2M Endpoints with ID: {0} - {1} will be created.\n", hVendpointstart, hVendpointend);
            }

            // Assigning through the property raises SummaryText's change notification for any
            // binding on the wizard.
            SummaryText = stringBuilder.ToString();
            return SummaryText;
        }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber that unsubscribes between the
        /// null check and the call cannot turn it into a null invocation.
        /// </summary>
        private void OnRequestClose()
        {
            var handler = RequestClose;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sums the endpoint counts of the dynamic-input grid rows by type and checks each total
        /// against the count entered for that meter kind. Cellular rows are compared with
        /// M2MMetersCount and RF rows with SBSMetersCount; rows of any other type are ignored. For
        /// example, Cellular rows of 300 and 250 against 500 M2M meters give 550 and fail. An empty
        /// string means valid, which is also the result for an empty grid.
        /// </summary>
        private String ValidateDynamicInputs()
        {
            var stringBuilder = new StringBuilder();
            var sbsMeterCount = 0;
            var m2MMeterCount = 0;

            foreach (var dynamicInput in UserInputs.DynamicInputs)
            {
                if (dynamicInput.EndpointType == EndpointType.Cellular)
                {
                    m2MMeterCount = m2MMeterCount + dynamicInput.EndpointCount;
                }
                else if (dynamicInput.EndpointType == EndpointType.RF)
                {
                    sbsMeterCount = sbsMeterCount + dynamicInput.EndpointCount;
                }
            }

            // Totals equal to the entered count pass; only an excess is reported.
            if (m2MMeterCount > UserInputs.M2MMetersCount)
            {
                stringBuilder.AppendFormat("Total M2M meter count [{0}] 'Endpoint Details' grid must be less then/equals to 'Number of M2M Meters [{1}].", m2MMeterCount, UserInputs.M2MMetersCount);    
            }

            if (sbsMeterCount > UserInputs.SBSMetersCount)
            {
                // The line break separates the SBS message from the M2M one. When only the SBS
                // check fails, the returned text therefore starts with a line break.
                stringBuilder.AppendLine();
                stringBuilder.AppendFormat("Total SBS meter count [{0}] 'Endpoint Details' grid must be less then/equals to 'Number of SBS Meters [{1}].", sbsMeterCount, UserInputs.SBSMetersCount);
            }
            return stringBuilder.ToString();
        }
        #endregion

        #region ExecuteCommand

        /// <summary>
        /// Created on first access and then reused. The body runs the load on a thread pool thread
        /// so the UI stays responsive, and the command is enabled only on the summary page through
        /// CanExecute. Entering the progress page also starts OnExecute, so the load can be started
        /// by either route, and each start builds and performs a fresh list of activities.
        /// </summary>
        public ICommand ExecuteCommand
        {
            get
            {
                if (_executeCommand == null)
                    _executeCommand = new RelayCommand(async () =>
                    {
                        // Start's exceptions are caught inside OnExecute, so the awaited task
                        // normally completes without an exception reaching this lambda.
                        await Task.Run(() => ExecuteBulkLoader());
                    }, () => CanExecute);
                return _executeCommand;
            }
        }

        private void ExecuteBulkLoader()
        {
            OnExecute();
        }

        /// <summary>
        /// Runs on a worker thread. Any exception from Start, whether thrown while the activities
        /// are being built or by one of them mid-run, ends the run at that point. Activities
        /// already performed are not undone here; the message points the user to the delete scripts
        /// in the storage location instead. Finished is set in both outcomes.
        /// </summary>
        private void OnExecute()
        {
            // Cleared before the work begins so that a bound view can block closing the window
            // while the load runs.
            CanClose = false;
            try
            {
                Start(_userInputs);
            }
            catch (Exception ex)
            {
                var errorMessage = new StringBuilder();
                errorMessage.Append(ex.Message);
                errorMessage.AppendLine();
                errorMessage.AppendLine();
                errorMessage.Append("Please use the Delete Scripts created at 'Storage Location' to restore your database");
                // A message box must be shown from the UI thread, and this method runs on a worker
                // thread, so the call goes through DispatchService.
                DispatchService.Invoke(() => MessageBox.Show(errorMessage.ToString(), "Error: Loading Activity Aborted !!", MessageBoxButton.OK, MessageBoxImage.Error));
            }
            Finished = true;
        }

        /// <summary>
        /// Writes the six connection strings from the user's database settings into the exe
        /// configuration file, then refreshes the section. The refresh lets later
        /// ConfigurationManager.ConnectionStrings reads in this process, such as the DbKeyCC lookup
        /// in GetDatabaseCurrentStateAll, see the new values. MoveToNextPage calls this before
        /// taking the database snapshot.
        /// </summary>
        private void UpdateConnectionStringInConfig()
        {
            var connectionStr = UserInputs.DbSettings.GetAppConfigConnectionString();
            var dlmsConnectionString = UserInputs.DlmsDbSettings.GetAppConfigConnectionString();
            var m2MconnectionString = UserInputs.M2MDbSettings.GetAppConfigConnectionString();
            var sbsConnectionString = UserInputs.SBSDbSettings.GetAppConfigConnectionString();
            var keyCacheConnectionString = UserInputs.KeyCacheDbSettings.GetAppConfigConnectionString();
            var spuSimconnectionString = UserInputs.SPUSimDBsettings.GetAppConfigConnectionString();

            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var section = (ConnectionStringsSection) configuration.GetSection("connectionStrings");

            // Each named entry must already exist in the config file. The collection's name
            // indexer returns null for a missing name, so the assignment would then throw a
            // NullReferenceException.
            section.ConnectionStrings["CCCSDatabaseKey"].ConnectionString = connectionStr;
            section.ConnectionStrings["DLMSDatabaseKey"].ConnectionString = dlmsConnectionString;
            section.ConnectionStrings["M2MDatabaseKey"].ConnectionString = m2MconnectionString;
            section.ConnectionStrings["SBSDatabaseKey"].ConnectionString = sbsConnectionString;
            section.ConnectionStrings["KeyCacheDatabaseKey"].ConnectionString = keyCacheConnectionString;
            section.ConnectionStrings["SPUSimDatabaseKey"].ConnectionString = spuSimconnectionString;
            // ForceSave makes Save write the section even when the configuration system does not
            // consider it modified.
            configuration.ConnectionStrings.SectionInformation.ForceSave = true;
            configuration.Save();
            // Without the refresh, ConfigurationManager would keep serving the cached section that
            // was loaded before the save.
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        /// <summary>
        ///     Bulk Loading Activity and adapters
        /// </summary>
        public DatabaseCurrentState CurrentDbState { get; set; }

        /// <summary>
        /// Builds the complete, ordered activity list first and performs it only at the end, so a
        /// failure while building, such as a missing app setting, stops the run before anything is
        /// loaded. The order matters: the fan activity comes first, then the loading-specific
        /// normalization, interval, key cache, DLMS and adapter activities, then the SPU simulator
        /// activity. Each activity takes its start IDs from CurrentDbState and the counts rather
        /// than from results of earlier activities. The branches read the UserInputs property as
        /// well as the parameter, which are the same object when called from OnExecute.
        /// </summary>
        private void Start(UserInputs userInputs)
        {
            //Create Activities and Adapters
            var bulkLoaderActivites = new List<IBulkLoaderActivity>();

            EnumNormalization.TypeOfLoadingEnum loading = UserInputs.TypeOfLoading;
            EnumNormalization.TypeOfAdapterEnum Adapter = UserInputs.TypeOfAdapter;
            // True only for NetworkDevice loading. It is handed to SpuSimInsert and, in the
            // NetworkDevice branch, to the SBS endpoint parameters.
            Boolean repeaters = true;
            if (loading == EnumNormalization.TypeOfLoadingEnum.NetworkDevice)
                repeaters = true;
            else repeaters = false;

            //Service Location ID
            int DefaultServiceLocationID = 0;
            // Only the All and CC adapters insert a service location and use the largest service
            // location ID afterwards as the default. Every other adapter passes 0 as the default
            // to the builders.
            if (Adapter == EnumNormalization.TypeOfAdapterEnum.All || Adapter == EnumNormalization.TypeOfAdapterEnum.CC)
            {
                ConfigIdentifier.InsServiceLocation("Japan");
                DefaultServiceLocationID = ConfigIdentifier.GetMaxServiceLocationId();
            }

            // A missing DateFormat or DateTimeFormat key makes ToString throw here, before any
            // activity is built.
            var dateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"].ToString();
            var dateFormat = ConfigurationManager.AppSettings["DateFormat"].ToString();

            // Resolves the concentrator count whenever either count is positive. An explicit
            // SBSCollectors value wins; otherwise the ceiling division runs, and it can only be
            // reached with a positive SBSMetersPerSBSCollector, so it never divides by zero. For
            // example, 0 concentrators with 95 meters at 10 per concentrator gives 10.
            if (UserInputs.SBSCollectors > 0 || UserInputs.SBSMetersPerSBSCollector > 0)
            {
                numberOfSBSCollectors = UserInputs.SBSCollectors ;
                
                if (numberOfSBSCollectors < 1)
                {
                    numberOfSBSCollectors = (UserInputs.SBSMetersCount + UserInputs.SBSMetersPerSBSCollector - 1) / UserInputs.SBSMetersPerSBSCollector;
                }

                // The fan activity is added before the switch, so for the All and CC adapters it
                // runs ahead of every endpoint activity, whatever the loading type.
                if (Adapter == EnumNormalization.TypeOfAdapterEnum.All || Adapter == EnumNormalization.TypeOfAdapterEnum.CC)
                {
                    bulkLoaderActivites.Add(FanActivity(userInputs, dateTimeFormat, dateFormat));
                }
            }

            // Each case adds activities only when its own count is positive. IntervalData adds
            // nothing, and a loading type with no case also adds nothing here.
            switch (loading)
            {
                case EnumNormalization.TypeOfLoadingEnum.N:

                    // For the All and CC adapters the parameters object is created here and filled
                    // in place by CCActivityCellular, so the interval, key cache and DLMS
                    // activities that follow can read its StartingEndPointID, StartingSerialNumber
                    // and connection details.
                    if (userInputs.M2MMetersCount > 0)
                    {
                        if (Adapter == EnumNormalization.TypeOfAdapterEnum.All)
                        {
                            var normalizationParameters =
                                new EndpointNormalizationBulkLoaderActivityParameters();
                            bulkLoaderActivites.Add(CCActivityCellular(userInputs, DefaultServiceLocationID, dateTimeFormat, dateFormat, normalizationParameters));

                            // The interval data copies the database and endpoint-range settings
                            // from the normalization parameters, so the generated data covers
                            // exactly the endpoints that normalization creates, with an end date
                            // of yesterday. The fixed interval and consumption values below are
                            // the same in the RF and HV branches.
                            if (userInputs.NoOfLPDays > 0)
                            {
                                var intervalDataGenerationParameters = new IntervalDataGenerationBulkLoaderActivityParameters();
                                //Endpoint
                                intervalDataGenerationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
                                intervalDataGenerationParameters.DateFormat = dateFormat;
                                intervalDataGenerationParameters.DateTimeFormat = dateTimeFormat;
                                intervalDataGenerationParameters.DatabaseHost = normalizationParameters.DatabaseHost;
                                intervalDataGenerationParameters.DatabaseName = normalizationParameters.DatabaseName;
                                intervalDataGenerationParameters.DatabasePassword = normalizationParameters.DatabasePassword;
                                intervalDataGenerationParameters.DatabaseServiceName = normalizationParameters.DatabaseServiceName;
                                intervalDataGenerationParameters.DataEndDate = DateTime.Now.AddDays(-1);
                                intervalDataGenerationParameters.EndpointsCount = normalizationParameters.EndpointsCount;
                                intervalDataGenerationParameters.InstallationDetails = normalizationParameters.InstallationDetails;
                                intervalDataGenerationParameters.IntervalLength = 30;
                                intervalDataGenerationParameters.LoaderConnectionString = normalizationParameters.LoaderConnectionString;
                                intervalDataGenerationParameters.MaxDailyConsumption = 50;
                                intervalDataGenerationParameters.MinDailyConsumption = 10;
                                intervalDataGenerationParameters.NoOfDaysForLPData = userInputs.NoOfLPDays;
                                intervalDataGenerationParameters.NoOfLoadConsumptionProfile = 10;
                                intervalDataGenerationParameters.StartingEndpointID = normalizationParameters.StartingEndPointID;
                                intervalDataGenerationParameters.FolderPath = normalizationParameters.FolderPath;
                                var intervalDataGenerationBulkLoaderActivity =
                                   new IntervalDataGenerationBulkLoaderActivity(intervalDataGenerationParameters);
                                intervalDataGenerationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
                                intervalDataGenerationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
                                intervalDataGenerationBulkLoaderActivity.TaskStart += activity_TaskStart;
                                intervalDataGenerationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
                                intervalDataGenerationBulkLoaderActivity.TaskEnd += activity_TaskEnd;
                                bulkLoaderActivites.Add(intervalDataGenerationBulkLoaderActivity);
                            }

                            // Key cache and DLMS get the same start endpoint ID and start serial
                            // number as the normalization step, so their rows line up with the
                            // endpoints it creates.
                            bulkLoaderActivites.Add(CallKeyCache(UserInputs, normalizationParameters.StartingEndPointID,
                                UserInputs.M2MMetersCount, normalizationParameters.StartingSerialNumber));
                            bulkLoaderActivites.Add(DLMSActivity(UserInputs, normalizationParameters.StartingEndPointID,
                                userInputs.M2MMetersCount, 5, normalizationParameters.StartingSerialNumber));

                            // The M2M activity does not use the shared parameters object; it works
                            // out its own ranges from CurrentDbState and the concentrator count.
                            bulkLoaderActivites.Add(M2MActivity(userInputs, dateTimeFormat, dateFormat));
                        }
                        else if (Adapter == EnumNormalization.TypeOfAdapterEnum.CC)
                        {
                            var normalizationParameters =
                                new EndpointNormalizationBulkLoaderActivityParameters();
                            bulkLoaderActivites.Add(CCActivityCellular(userInputs, DefaultServiceLocationID, dateTimeFormat, dateFormat, normalizationParameters));
                            // The CC adapter adds the key cache activity only when SecurityMode is
                            // true, whereas the All branch above adds it unconditionally.
                            if (Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]))
                            {
                            bulkLoaderActivites.Add(CallKeyCache(UserInputs, normalizationParameters.StartingEndPointID,
                                UserInputs.M2MMetersCount, normalizationParameters.StartingSerialNumber));
                            }
                            
                        }
                        else if (Adapter == EnumNormalization.TypeOfAdapterEnum.M2M)
                        {
                            bulkLoaderActivites.Add(M2MActivity(userInputs, dateTimeFormat, dateFormat));
                        }
                    }
                    break;
                case EnumNormalization.TypeOfLoadingEnum.RF:
                    // Mirrors the cellular branch for RF meters: CCActivityRF fills the shared
                    // parameters object, and interval, key cache and DLMS activities reuse its
                    // ranges before the SBS activity.
                    if (userInputs.SBSMetersCount > 0)
                    {
                        if (Adapter == EnumNormalization.TypeOfAdapterEnum.All)
                        {
                            var normalizationParameters =
                                new EndpointNormalizationBulkLoaderActivityParameters();
                            bulkLoaderActivites.Add(CCActivityRF(userInputs, DefaultServiceLocationID, dateTimeFormat, dateFormat, normalizationParameters));


                            if (userInputs.NoOfLPDays > 0)
                            {
                                var intervalDataGenerationParameters = new IntervalDataGenerationBulkLoaderActivityParameters();
                                //Endpoint
                                intervalDataGenerationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
                                intervalDataGenerationParameters.DateFormat = dateFormat;
                                intervalDataGenerationParameters.DateTimeFormat = dateTimeFormat;
                                intervalDataGenerationParameters.DatabaseHost = normalizationParameters.DatabaseHost;
                                intervalDataGenerationParameters.DatabaseName = normalizationParameters.DatabaseName;
                                intervalDataGenerationParameters.DatabasePassword = normalizationParameters.DatabasePassword;
                                intervalDataGenerationParameters.DatabaseServiceName = normalizationParameters.DatabaseServiceName;
                                intervalDataGenerationParameters.DataEndDate = DateTime.Now.AddDays(-1);
                                intervalDataGenerationParameters.EndpointsCount = normalizationParameters.EndpointsCount;
                                intervalDataGenerationParameters.InstallationDetails = normalizationParameters.InstallationDetails;
                                intervalDataGenerationParameters.IntervalLength = 30;
                                intervalDataGenerationParameters.LoaderConnectionString = normalizationParameters.LoaderConnectionString;
                                intervalDataGenerationParameters.MaxDailyConsumption = 50;
                                intervalDataGenerationParameters.MinDailyConsumption = 10;
                                intervalDataGenerationParameters.NoOfDaysForLPData = userInputs.NoOfLPDays;
                                intervalDataGenerationParameters.NoOfLoadConsumptionProfile = 10;
                                intervalDataGenerationParameters.StartingEndpointID = normalizationParameters.StartingEndPointID;
                                intervalDataGenerationParameters.FolderPath = normalizationParameters.FolderPath;
                                var intervalDataGenerationBulkLoaderActivity =
                                   new IntervalDataGenerationBulkLoaderActivity(intervalDataGenerationParameters);
                                intervalDataGenerationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
                                intervalDataGenerationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
                                intervalDataGenerationBulkLoaderActivity.TaskStart += activity_TaskStart;
                                intervalDataGenerationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
                                intervalDataGenerationBulkLoaderActivity.TaskEnd += activity_TaskEnd;
                                bulkLoaderActivites.Add(intervalDataGenerationBulkLoaderActivity);
                            }

                            bulkLoaderActivites.Add(CallKeyCache(UserInputs, normalizationParameters.StartingEndPointID,
                                UserInputs.SBSMetersCount, normalizationParameters.StartingSerialNumber));
                            // The map ID passed here differs from the one in the cellular branch;
                            // DLMSActivity passes it through unchanged as MapId.
                            bulkLoaderActivites.Add(DLMSActivity(UserInputs, normalizationParameters.StartingEndPointID,
                                userInputs.SBSMetersCount, 4, normalizationParameters.StartingSerialNumber));


                            bulkLoaderActivites.Add(SBSActivity(userInputs, dateTimeFormat, dateFormat));
                        }
                        else if (Adapter == EnumNormalization.TypeOfAdapterEnum.CC)
                        {
                            var normalizationParameters =
                                new EndpointNormalizationBulkLoaderActivityParameters();
                            bulkLoaderActivites.Add(CCActivityRF(userInputs, DefaultServiceLocationID, dateTimeFormat, dateFormat, normalizationParameters));
                            if (Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]))
                            {
                                bulkLoaderActivites.Add(CallKeyCache(UserInputs, normalizationParameters.StartingEndPointID,
                                    UserInputs.SBSMetersCount, normalizationParameters.StartingSerialNumber));
                            }
                        }
                        // The SBS adapter builds only the SBS endpoint activity. Because Adapter
                        // holds one value, this check cannot add a second activity after the All
                        // or CC branches.
                        if (Adapter == EnumNormalization.TypeOfAdapterEnum.SBS) 
                        {
                            bulkLoaderActivites.Add(SBSActivity(userInputs, dateTimeFormat, dateFormat));
                        }
                    }
                    break;
                case EnumNormalization.TypeOfLoadingEnum.NetworkDevice:

                    // Builds a repeater normalization activity, a key cache activity and an SBS
                    // endpoint activity. Each gets installation details taken from the RF rows of
                    // the dynamic-input grid, and GetServiceLocation is called for every RF row in
                    // each of the two loops.
                    if (userInputs.RepeatersCount > 0)
                    {
                        var installationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization.RepeatersInstallationDetails>();
                        foreach (var userInput in _userInputs.DynamicInputs)
                        {
                            if (userInput.EndpointType == EndpointType.RF)
                            {
                                int serviceLocationId = GetServiceLocation(userInput.BranchCode);
                                installationDetails.Add(
                                    new PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization.
                                        RepeatersInstallationDetails()
                                    {
                                        InstallDate = userInput.InstallationDate,
                                        EndpointsCount = userInput.EndpointCount,
                                        ServiceLocationID = serviceLocationId
                                    });
                            }
                        }

                        // Repeater endpoints are numbered after the main endpoint maximum plus the
                        // M2M meter count. Their serial numbers continue from the largest existing
                        // endpoint serial number read during the snapshot.
                        var normalizationParameters = new PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization.RepeatersNormalizationBulkLoaderActivityParameters();
                            normalizationParameters.LoaderConnectionString = userInputs.DbSettings.GetConnectionString();
                            normalizationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
                            normalizationParameters.DateFormat = dateFormat;
                            normalizationParameters.DateTimeFormat = dateTimeFormat;
                            normalizationParameters.FolderPath = userInputs.StorageLocation;
                            normalizationParameters.DatabaseName = userInputs.DbSettings.UserName;
                            normalizationParameters.DatabaseServiceName = userInputs.DbSettings.ServiceName;
                            normalizationParameters.DatabasePassword = userInputs.DbSettings.Password;
                            normalizationParameters.DatabaseHost = userInputs.DbSettings.HostName;
                            normalizationParameters.EndpointsCount = userInputs.RepeatersCount;
                            normalizationParameters.GenerateCollectors = false;
                            normalizationParameters.DcwVersion = "2902.09.22"; // Meter Model Version
                            normalizationParameters.MeterModelID = 143; // Repeater Mode Model ID
                            normalizationParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdRepeater;
                            normalizationParameters.ModelFamilyGroupID = CurrentDbState.ModelFamilyGroupIDRepeaters;
                            normalizationParameters.HardwareModelGroupIDRepeaters = CurrentDbState.HardwareModelGroupIDRepeaters;
                            normalizationParameters.FirmwarePlatformRepeaters = CurrentDbState.FirmwarePlatformRepeaters;
                            normalizationParameters.SecurityConfigurationGroupID = CurrentDbState.SecurityConfigGroupId;
                            normalizationParameters.EncryptionMode = CurrentDbState.SecurityEncryptionMode;

                            normalizationParameters.EndpointModelID = 65550;
                            normalizationParameters.HWModelID = 65629; //Adapter ID
                            normalizationParameters.CollectorTypeID = 11;
                            normalizationParameters.EndpointTypeID = 9;

                            // For example, a main maximum of 1000 with 200 M2M meters gives a
                            // first repeater endpoint ID of 1201.
                            normalizationParameters.StartingEndPointID = CurrentDbState.MaxEndPointID +
                                                                                         userInputs.M2MMetersCount + 1;
                            normalizationParameters.IPAddress = userInputs.AdditionalSettings.IPV6Address;
                            normalizationParameters.MinimumCollectorID = UserInputs.MinSerialNumber;
                            normalizationParameters.MaximumCollectorID = UserInputs.MaxSerialNumber;
                            normalizationParameters.StartingSerialNumber = CurrentDbState.RepeaterSerialNumberMax + 1;
                            normalizationParameters.MeterProgramID = CurrentDbState.MeterProgramID;
                            normalizationParameters.MeterProgramFactorID = CurrentDbState.MeterProgramFactorID;
                            normalizationParameters.MeterConfigurationID = CurrentDbState.MeterConfigurationID;
                            // Event IDs start after two events per M2M meter and one per
                            // concentrator. For example, a maximum of 500 with 200 M2M meters and
                            // 5 concentrators gives 905.
                            normalizationParameters.MinimumEventID = CurrentDbState.MaxEventID + (userInputs.M2MMetersCount * 2) + numberOfSBSCollectors;
                            normalizationParameters.LoadControlBasicSettingsID = CurrentDbState.LoadControlBasicSettingsID;
                            normalizationParameters.LoadControlTemporarySettingsID = CurrentDbState.LoadControlTemporarySettingsID;
                            normalizationParameters.EnergizationStartTimeSettingsID = CurrentDbState.EnergizationStartTimeSettingsID;
                            normalizationParameters.DefaultServiceLocationID = DefaultServiceLocationID;
                            normalizationParameters.InstallationDetails = installationDetails;
                            normalizationParameters.ConnectionString = userInputs.DbSettings.GetAppConfigConnectionString();

                            // Any nonzero number of load profile days, including a negative one,
                            // turns interval data generation on.
                            if (userInputs.NoOfLPDays == 0)
                            {
                                normalizationParameters.GenerateIntervalData = false;
                            }
                            else
                                normalizationParameters.GenerateIntervalData = true;
                        var endpointNormalizationBulkLoaderActivity =
                                new PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization.RepeatersNormalizationBulkLoaderActivity(normalizationParameters);
                        endpointNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
                        endpointNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;

                        endpointNormalizationBulkLoaderActivity.TaskStart += activity_TaskStart;
                        endpointNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
                        endpointNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;

                        bulkLoaderActivites.Add(endpointNormalizationBulkLoaderActivity);

                        // The key cache covers the repeater endpoint range and serials just
                        // configured, one entry per repeater.
                        bulkLoaderActivites.Add(CallKeyCache(UserInputs, normalizationParameters.StartingEndPointID,
                            UserInputs.RepeatersCount, normalizationParameters.StartingSerialNumber));

                        var sbsInstallationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails>();
                        foreach (var userInput in _userInputs.DynamicInputs)
                        {
                            if (userInput.EndpointType == EndpointType.RF)
                            {
                                int serviceLocationId = GetServiceLocation(userInput.BranchCode);
                                sbsInstallationDetails.Add(
                                    new PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails()
                                    {
                                        InstallDate = userInput.InstallationDate,
                                        EndpointsCount = userInput.EndpointCount,
                                        ServiceLocationID = serviceLocationId
                                    });
                            }
                        }

                        // The SBS endpoint and fan device starts are both the main maximum plus
                        // one, the same start that CreateSummary reports for repeaters.
                        // RepeatersFlag is true here because this branch runs only for
                        // NetworkDevice loading.
                        var sbsEndpointNormalizationParameters = new SBSEndpointsBulkLoaderActivityParameters()
                        {
                            LoaderConnectionString = userInputs.SBSDbSettings.GetConnectionString(),
                            DatabaseName = userInputs.SBSDbSettings.UserName,
                            ActivityDateTime = DateTime.Now.AddDays(-1),
                            DateFormat = dateFormat,
                            DateTimeFormat = dateTimeFormat,
                            FolderPath = userInputs.StorageLocation,
                            EndpointsCount = userInputs.RepeatersCount,
                            EndpointTypeID = 1,
                            StartingEndPointID = CurrentDbState.MaxEndPointID + 1,
                            StartingFanDeviceEndPointID = CurrentDbState.MaxEndPointID + 1,
                            MaxLayerInfoId = CurrentDbState.MaxSBSLayerInfoID,
                            MinimumCollectorID = UserInputs.MinSerialNumber,
                            MaximumCollectorID = UserInputs.MaxSerialNumber,
                            StartingSerialNumber = CurrentDbState.RepeaterSerialNumberMax + 1,
                            GenerateCollectors = true,
                            IpAddress = userInputs.AdditionalSettings.IPV6Address,
                            InstallationDetails = sbsInstallationDetails,
                            ConnectionString = userInputs.SBSDbSettings.GetAppConfigConnectionString(),
                            DvcPrtclMapId = CurrentDbState.SBSDvcPrtclMapId,
                            RepeatersFlag=repeaters
                        };
                        var sbsEndpointNormalizationBulkLoaderActivity = new SBSEndpointsBulkLoaderActivity(sbsEndpointNormalizationParameters);
                        sbsEndpointNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
                        sbsEndpointNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
                      // TaskStart is not subscribed for SBS endpoint activities, here or in
                      // SBSActivity, so their tasks produce progress and end lines but no start
                      // line.
                      sbsEndpointNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
                        sbsEndpointNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;
                        bulkLoaderActivites.Add(sbsEndpointNormalizationBulkLoaderActivity);
                    }
                    break;
                // No activities are built for interval data loading. With the All adapter the SPU
                // simulator activity is still added below, and SpuSimInsert has no case for this
                // loading type, so it falls back to its defaults.
                case EnumNormalization.TypeOfLoadingEnum.IntervalData:
                      break;
                // Follows CCActivityCellular but uses the HV meter count and the HV configuration
                // and model family groups. It then adds optional interval data, key cache, and an
                // M2M endpoint activity that covers the same collector, endpoint and serial
                // ranges.
                case EnumNormalization.TypeOfLoadingEnum.HV:
                            
                    if (userInputs.HVMetersCount > 0)
                    {
                        var normalizationParameters =
                                            new EndpointNormalizationBulkLoaderActivityParameters();
                        normalizationParameters.LoaderConnectionString = userInputs.DbSettings.GetConnectionString();
                        normalizationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
                        normalizationParameters.DateFormat = dateFormat;
                        normalizationParameters.DateTimeFormat = dateTimeFormat;
                        normalizationParameters.FolderPath = userInputs.StorageLocation;
                        normalizationParameters.EndpointsCount = userInputs.HVMetersCount;
                        normalizationParameters.DatabaseName = userInputs.DbSettings.UserName;
                        normalizationParameters.DatabaseServiceName = userInputs.DbSettings.ServiceName;
                        normalizationParameters.DatabasePassword = userInputs.DbSettings.Password;
                        normalizationParameters.DatabaseHost = userInputs.DbSettings.HostName;

                        normalizationParameters.DcwVersion = "09.22"; // M2M Meter Model Version
                        normalizationParameters.MeterModelID = 136; // M2M Meter Mode Model ID
                        normalizationParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdHV;
                        normalizationParameters.ModelFamilyGroupID = CurrentDbState.ModelFamilyGroupIDHV;
                        normalizationParameters.SecurityConfigurationGroupID = CurrentDbState.SecurityConfigGroupId;
                        normalizationParameters.EncryptionMode = CurrentDbState.SecurityEncryptionMode;

                        normalizationParameters.EndpointModelID = 65586;
                        normalizationParameters.HWModelID = 65632; //M2M DCU Adapter ID
                        normalizationParameters.CollectorTypeID = 9;
                        normalizationParameters.EndpointTypeID = 15;
                        normalizationParameters.GenerateCollectors = true;
                        normalizationParameters.EndpointNPLType = EndpointNPLType.M2M;

                        // HV endpoints start after two IDs per concentrator, matching the HV line
                        // of CreateSummary.
                        normalizationParameters.StartingEndPointID = CurrentDbState.MaxEndPointID + 1 + (numberOfSBSCollectors*2);
                        normalizationParameters.IPAddress =  userInputs.AdditionalSettings.IPAddressOfSPUSimM2M;
                        // Collectors follow the concentrators. For example, a maximum of 40 with 3
                        // concentrators gives a first HV collector of 44, just after the fan
                        // activity's 41 - 43.
                        normalizationParameters.MinimumCollectorID = CurrentDbState.MaxCollectorID + numberOfSBSCollectors + 1;
                        // Together with the two adjustments below this is a ceiling division,
                        // giving an inclusive maximum. From a minimum of 44: 8001 meters give 44 +
                        // 1 + 1 - 1 = 45, so two collectors; 8000 meters give 44 + 1 - 1 = 44, so
                        // one collector; 100 meters give 44 + 0 + 1 - 1 = 44.
                        normalizationParameters.MaximumCollectorID = normalizationParameters.MinimumCollectorID + userInputs.HVMetersCount/numberOfEndpointsPerM2MCollector;
                        if (userInputs.HVMetersCount%numberOfEndpointsPerM2MCollector != 0)
                        {
                            normalizationParameters.MaximumCollectorID += 1;
                        }

                        normalizationParameters.MaximumCollectorID -= 1;

                        // Serial numbers skip the 2n serials starting at MinSerialNumber that
                        // precede the RF endpoint serials, and then the SBS meters. For example,
                        // 1000 with 3 concentrators and 50 SBS meters gives 1056.
                        normalizationParameters.StartingSerialNumber = UserInputs.MinSerialNumber + (numberOfSBSCollectors*2) + userInputs.SBSMetersCount;
                        normalizationParameters.MeterProgramID = CurrentDbState.MeterProgramID;
                        normalizationParameters.MeterProgramFactorID = CurrentDbState.MeterProgramFactorID;
                        normalizationParameters.MeterConfigurationID = CurrentDbState.MeterConfigurationID;
                        // HV event IDs leave room for one event per concentrator after the current
                        // maximum.
                        normalizationParameters.MinimumEventID = CurrentDbState.MaxEventID + numberOfSBSCollectors;
                        normalizationParameters.LoadControlBasicSettingsID = CurrentDbState.LoadControlBasicSettingsID;
                        normalizationParameters.LoadControlTemporarySettingsID = CurrentDbState.LoadControlTemporarySettingsID;
                        normalizationParameters.EnergizationStartTimeSettingsID = CurrentDbState.EnergizationStartTimeSettingsID;
                        normalizationParameters.DefaultServiceLocationID = DefaultServiceLocationID;
                        normalizationParameters.ConnectionString = userInputs.DbSettings.GetAppConfigConnectionString();

                        var installationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails>();
                        foreach (var userInput in _userInputs.DynamicInputs)
                        {
                            if (userInput.EndpointType == EndpointType.Cellular)
                            {
                                var serviceLocationId = GetServiceLocation(userInput.BranchCode);
                                installationDetails.Add(
                                    new PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.
                                        InstallationDetails()
                                    {
                                        InstallDate = userInput.InstallationDate,
                                        EndpointsCount = userInput.EndpointCount,
                                        ServiceLocationID = serviceLocationId
                                    });
                            }
                        }
                        normalizationParameters.InstallationDetails = installationDetails;
                        if (userInputs.NoOfLPDays == 0)
                        {
                            normalizationParameters.GenerateIntervalData = false;
                        }
                        else
                            normalizationParameters.GenerateIntervalData = true;
                        var endpointNormalizationBulkLoaderActivity =
                           new EndpointNormalizationBulkLoaderActivity(normalizationParameters);
                        endpointNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
                        endpointNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
                        endpointNormalizationBulkLoaderActivity.TaskStart += activity_TaskStart;
                        endpointNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
                        endpointNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;
                        bulkLoaderActivites.Add(endpointNormalizationBulkLoaderActivity);

                        // Created after the normalization activity so that it can copy the
                        // connection details, endpoint count, installation details and start
                        // endpoint ID that were just set.
                        if (userInputs.NoOfLPDays > 0)
                        {
                            var intervalDataGenerationParameters = new IntervalDataGenerationBulkLoaderActivityParameters();
                            //Endpoint
                            intervalDataGenerationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
                            intervalDataGenerationParameters.DateFormat = dateFormat;
                            intervalDataGenerationParameters.DateTimeFormat = dateTimeFormat;
                            intervalDataGenerationParameters.DatabaseHost = normalizationParameters.DatabaseHost;
                            intervalDataGenerationParameters.DatabaseName = normalizationParameters.DatabaseName;
                            intervalDataGenerationParameters.DatabasePassword = normalizationParameters.DatabasePassword;
                            intervalDataGenerationParameters.DatabaseServiceName = normalizationParameters.DatabaseServiceName;
                            intervalDataGenerationParameters.DataEndDate = DateTime.Now.AddDays(-1);
                            intervalDataGenerationParameters.EndpointsCount = normalizationParameters.EndpointsCount;
                            intervalDataGenerationParameters.InstallationDetails = normalizationParameters.InstallationDetails;
                            intervalDataGenerationParameters.IntervalLength = 30;
                            intervalDataGenerationParameters.LoaderConnectionString = normalizationParameters.LoaderConnectionString;
                            intervalDataGenerationParameters.MaxDailyConsumption = 50;
                            intervalDataGenerationParameters.MinDailyConsumption = 10;
                            intervalDataGenerationParameters.NoOfDaysForLPData = userInputs.NoOfLPDays;
                            intervalDataGenerationParameters.NoOfLoadConsumptionProfile = 10;
                            intervalDataGenerationParameters.StartingEndpointID = normalizationParameters.StartingEndPointID;
                            intervalDataGenerationParameters.FolderPath = normalizationParameters.FolderPath;
                            var intervalDataGenerationBulkLoaderActivity =
                               new IntervalDataGenerationBulkLoaderActivity(intervalDataGenerationParameters);
                            intervalDataGenerationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
                            intervalDataGenerationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
                            intervalDataGenerationBulkLoaderActivity.TaskStart += activity_TaskStart;
                            intervalDataGenerationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
                            intervalDataGenerationBulkLoaderActivity.TaskEnd += activity_TaskEnd;
                            bulkLoaderActivites.Add(intervalDataGenerationBulkLoaderActivity);
                        }

                        // The key cache uses the HV endpoint range and serial start just
                        // configured.
                        bulkLoaderActivites.Add(CallKeyCache(UserInputs, normalizationParameters.StartingEndPointID,
                           UserInputs.HVMetersCount, normalizationParameters.StartingSerialNumber));

                        // The collector range repeats the HV normalization's calculation;
                        // MaximumCollectorID starts from the same minimum and gets the same
                        // ceiling adjustment just below.
                        var m2mNormalizationParameters = new M2MEndpointsBulkLoaderActivityParameters()
                        {
                            LoaderConnectionString = userInputs.M2MDbSettings.GetConnectionString(),
                            DatabaseName = userInputs.M2MDbSettings.UserName,
                            ActivityDateTime = DateTime.Now.AddDays(-1),
                            DateFormat = dateFormat,
                            DateTimeFormat = dateTimeFormat,
                            SPUSimAddress = userInputs.AdditionalSettings.IPAddressOfSPUSimM2M,
                            EndpointTypeID = 1,
                            FolderPath = userInputs.StorageLocation,
                            EndpointsCount = userInputs.HVMetersCount,
                            StartingEndPointID = CurrentDbState.MaxEndPointID + 1 + (numberOfSBSCollectors*2),
                            MinimumCollectorID = CurrentDbState.MaxCollectorID + numberOfSBSCollectors + 1,
                            MaximumCollectorID = normalizationParameters.MinimumCollectorID + userInputs.HVMetersCount / numberOfEndpointsPerM2MCollector,
                            StartingSerialNumber = UserInputs.MinSerialNumber + (numberOfSBSCollectors * 2) + userInputs.SBSMetersCount,
                            GenerateCollectors = true,
                            DvcPrtclMapId = CurrentDbState.HVDvcPrtclMapId,
                            ConnectionString = userInputs.M2MDbSettings.GetAppConfigConnectionString()
            };
                          
                        if (userInputs.HVMetersCount%numberOfEndpointsPerM2MCollector != 0)
                        {
                            m2mNormalizationParameters.MaximumCollectorID += 1;
                        }
                        m2mNormalizationParameters.MaximumCollectorID -= 1;

                        // A list of its own, as the first one stays with the HV normalization.
                        installationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails>();
                        foreach (var userInput in _userInputs.DynamicInputs)
                        {
                            if (userInput.EndpointType == EndpointType.Cellular)
                            {
                                int serviceLocationId = GetServiceLocation(userInput.BranchCode);
                                installationDetails.Add(
                                    new PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.
                                        InstallationDetails()
                                    {
                                        InstallDate = userInput.InstallationDate,
                                        EndpointsCount = userInput.EndpointCount,
                                        ServiceLocationID = serviceLocationId
                                    });
                            }
                        }

                        //Call M2M Endpoint Simulator
                        m2mNormalizationParameters.InstallationDetails = installationDetails;

                        // Performed last within the HV branch, after normalization, interval data
                        // and key cache.
                        var m2mEndpointSimulatorBulkLoaderActivity = new M2MEndpointsBulkLoaderActivity(m2mNormalizationParameters);
                        m2mEndpointSimulatorBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
                        m2mEndpointSimulatorBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
                        m2mEndpointSimulatorBulkLoaderActivity.TaskStart += activity_TaskStart;
                        m2mEndpointSimulatorBulkLoaderActivity.TaskProgress += activity_TaskProgress;
                        m2mEndpointSimulatorBulkLoaderActivity.TaskEnd += activity_TaskEnd;
                        bulkLoaderActivites.Add(m2mEndpointSimulatorBulkLoaderActivity);
                    }
                    break;
            }

            // The SPU simulator activity is added only for the All adapter and goes after every
            // loading-specific activity, whatever the loading type.
            if (Adapter == EnumNormalization.TypeOfAdapterEnum.All)
            {
                var SPUSimActivity = SpuSimInsert(UserInputs,repeaters);
                bulkLoaderActivites.Add(SPUSimActivity);
            }

            // Activities are performed one after another on this worker thread. The first
            // exception stops the loop, and OnExecute reports it.
            foreach (var activity in bulkLoaderActivites)
            {
                activity.Perform();
            }
        }

        /// <summary>
        /// Fills the caller's parameters object in place and also returns the activity, so the
        /// caller can read the final StartingEndPointID and StartingSerialNumber afterwards.
        /// Installation details are built from the RF rows of the dynamic-input grid, with one
        /// GetServiceLocation call per row.
        /// </summary>
        private IBulkLoaderActivity CCActivityRF(UserInputs userInputs, int serviceLocationID, string dateTimeFormat, string dateFormat, EndpointNormalizationBulkLoaderActivityParameters normalizationParameters)
        {
            var installationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails>();
            foreach (var userInput in _userInputs.DynamicInputs)
            {
                if (userInput.EndpointType == EndpointType.RF)
                {
                    int serviceLocationId = GetServiceLocation(userInput.BranchCode);
                    installationDetails.Add(
                        new PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.
                            InstallationDetails()
                        {
                            InstallDate = userInput.InstallationDate,
                            EndpointsCount = userInput.EndpointCount,
                            ServiceLocationID = serviceLocationId
                        });
                }
            }

            normalizationParameters.LoaderConnectionString = userInputs.DbSettings.GetConnectionString();
            normalizationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
            normalizationParameters.DateFormat = dateFormat;
            normalizationParameters.DateTimeFormat = dateTimeFormat;
            normalizationParameters.FolderPath = userInputs.StorageLocation;
            normalizationParameters.DatabaseName = userInputs.DbSettings.UserName;
            normalizationParameters.DatabaseServiceName = userInputs.DbSettings.ServiceName;
            normalizationParameters.DatabasePassword = userInputs.DbSettings.Password;
            normalizationParameters.DatabaseHost = userInputs.DbSettings.HostName;
            normalizationParameters.EndpointsCount = userInputs.SBSMetersCount;
            // Collectors are not generated by this activity; FanActivity is given the same
            // starting collector ID and concentrator count.
            normalizationParameters.GenerateCollectors = false;
            normalizationParameters.DcwVersion = "09.22"; // Meter Model Version
            normalizationParameters.MeterModelID = 127; // SBS Meter Mode Model ID
            normalizationParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdSBS;
            normalizationParameters.ModelFamilyGroupID = CurrentDbState.ModelFamilyGroupIDSBS;
            normalizationParameters.SecurityConfigurationGroupID = CurrentDbState.SecurityConfigGroupId;
            normalizationParameters.EncryptionMode = CurrentDbState.SecurityEncryptionMode;

            normalizationParameters.EndpointModelID = 65546;
            normalizationParameters.HWModelID = 65601; //Adapter ID
            normalizationParameters.CollectorTypeID = 11;
            normalizationParameters.EndpointTypeID = 9;
            normalizationParameters.EndpointNPLType = EndpointNPLType.SBS;

            // RF endpoints come after the M2M meters and the two IDs per concentrator. For
            // example, a maximum of 1000 with 20 M2M meters and 3 concentrators gives 1027, one
            // past the cellular range 1007 - 1026 worked out by CCActivityCellular with the same
            // inputs.
            normalizationParameters.StartingEndPointID = CurrentDbState.MaxEndPointID + userInputs.M2MMetersCount + 1 + (numberOfSBSCollectors * 2);
            normalizationParameters.IPAddress = userInputs.AdditionalSettings.IPV6Address;
            // The inclusive range covers one collector per concentrator. A maximum of 40 with 3
            // concentrators gives 41 - 43, the same IDs that FanActivity starts at. With 0
            // concentrators the maximum ends up one below the minimum.
            normalizationParameters.MinimumCollectorID = CurrentDbState.MaxCollectorID + 1;
            normalizationParameters.MaximumCollectorID = normalizationParameters.MinimumCollectorID + numberOfSBSCollectors - 1;
            // The first 2n serials after MinSerialNumber are skipped. For example, 1000 with 3
            // concentrators starts RF serials at 1006.
            normalizationParameters.StartingSerialNumber = UserInputs.MinSerialNumber + (numberOfSBSCollectors * 2);
            normalizationParameters.MeterProgramID = CurrentDbState.MeterProgramID;
            normalizationParameters.MeterProgramFactorID = CurrentDbState.MeterProgramFactorID;
            normalizationParameters.MeterConfigurationID = CurrentDbState.MeterConfigurationID;
            // Uses the same event offset as the repeater branch of Start: two per M2M meter plus
            // one per concentrator.
            normalizationParameters.MinimumEventID = CurrentDbState.MaxEventID + (userInputs.M2MMetersCount * 2) + numberOfSBSCollectors;
            normalizationParameters.LoadControlBasicSettingsID = CurrentDbState.LoadControlBasicSettingsID;
            normalizationParameters.LoadControlTemporarySettingsID = CurrentDbState.LoadControlTemporarySettingsID;
            normalizationParameters.EnergizationStartTimeSettingsID = CurrentDbState.EnergizationStartTimeSettingsID;
            normalizationParameters.DefaultServiceLocationID = serviceLocationID;
            normalizationParameters.InstallationDetails = installationDetails;
            normalizationParameters.ConnectionString = userInputs.DbSettings.GetAppConfigConnectionString();

            if (userInputs.NoOfLPDays == 0)
            {
                normalizationParameters.GenerateIntervalData = false;
            }
            else
                normalizationParameters.GenerateIntervalData = true;
            var endpointNormalizationBulkLoaderActivity = new EndpointNormalizationBulkLoaderActivity(normalizationParameters);
            endpointNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            endpointNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;

            endpointNormalizationBulkLoaderActivity.TaskStart += activity_TaskStart;
            endpointNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            endpointNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;

            return endpointNormalizationBulkLoaderActivity;
        }

        /// <summary>
        /// Fills the caller's parameters object in place and returns the activity, so the interval,
        /// key cache and DLMS activities that Start adds afterwards can reuse its ranges. Cellular
        /// collectors and endpoints are placed after the concentrators, and cellular serials after
        /// the concentrator and SBS serials.
        /// </summary>
        private IBulkLoaderActivity CCActivityCellular(UserInputs userInputs, int serviceLocationID, string dateTimeFormat, string dateFormat, EndpointNormalizationBulkLoaderActivityParameters normalizationParameters)
        {
            normalizationParameters.LoaderConnectionString = userInputs.DbSettings.GetConnectionString();
            normalizationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
            normalizationParameters.DateFormat = dateFormat;
            normalizationParameters.DateTimeFormat = dateTimeFormat;
            normalizationParameters.FolderPath = userInputs.StorageLocation;
            normalizationParameters.EndpointsCount = userInputs.M2MMetersCount;
            normalizationParameters.DatabaseName = userInputs.DbSettings.UserName;
            normalizationParameters.DatabaseServiceName = userInputs.DbSettings.ServiceName;
            normalizationParameters.DatabasePassword = userInputs.DbSettings.Password;
            normalizationParameters.DatabaseHost = userInputs.DbSettings.HostName;
            normalizationParameters.DcwVersion = "09.22"; // M2M Meter Model Version
            normalizationParameters.MeterModelID = 127; // M2M Meter Mode Model ID
            normalizationParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdM2M;
            normalizationParameters.ModelFamilyGroupID = CurrentDbState.ModelFamilyGroupIDM2M;
            normalizationParameters.SecurityConfigurationGroupID = CurrentDbState.SecurityConfigGroupId;
            normalizationParameters.EncryptionMode = CurrentDbState.SecurityEncryptionMode;

            normalizationParameters.EndpointModelID = 65580;
            normalizationParameters.HWModelID = 65599; //M2M DCU Adapter ID
            normalizationParameters.CollectorTypeID = 9;
            normalizationParameters.EndpointTypeID = 15;
            // Unlike the RF variant, this activity generates its own collectors over the range
            // worked out below.
            normalizationParameters.GenerateCollectors = true;
            normalizationParameters.EndpointNPLType = EndpointNPLType.M2M;

            // For example, a maximum of 1000 with 3 concentrators gives a first cellular endpoint
            // ID of 1007.
            normalizationParameters.StartingEndPointID = CurrentDbState.MaxEndPointID + 1 + (numberOfSBSCollectors * 2);
            normalizationParameters.IPAddress = userInputs.AdditionalSettings.IPAddressOfSPUSimM2M;
            // For example, a maximum of 40 with 3 concentrators gives 44, just after the
            // concentrator IDs 41 - 43.
            normalizationParameters.MinimumCollectorID = CurrentDbState.MaxCollectorID + numberOfSBSCollectors + 1;
            // A ceiling division together with the two adjustments below. From a minimum of 44,
            // 20000 meters give 44 + 2 + 1 - 1 = 46, so three collectors, 44 - 46.
            normalizationParameters.MaximumCollectorID = normalizationParameters.MinimumCollectorID + userInputs.M2MMetersCount / numberOfEndpointsPerM2MCollector;
            if (userInputs.M2MMetersCount % numberOfEndpointsPerM2MCollector != 0)
            {
                normalizationParameters.MaximumCollectorID += 1;
            }

            normalizationParameters.MaximumCollectorID -= 1;

            // Serials follow the concentrator and SBS serials. For example, 1000 with 3
            // concentrators and 50 SBS meters gives 1056.
            normalizationParameters.StartingSerialNumber = UserInputs.MinSerialNumber + (numberOfSBSCollectors * 2) + userInputs.SBSMetersCount;
            normalizationParameters.MeterProgramID = CurrentDbState.MeterProgramID;
            normalizationParameters.MeterProgramFactorID = CurrentDbState.MeterProgramFactorID;
            normalizationParameters.MeterConfigurationID = CurrentDbState.MeterConfigurationID;
            normalizationParameters.MinimumEventID = CurrentDbState.MaxEventID + numberOfSBSCollectors;
            normalizationParameters.LoadControlBasicSettingsID = CurrentDbState.LoadControlBasicSettingsID;
            normalizationParameters.LoadControlTemporarySettingsID = CurrentDbState.LoadControlTemporarySettingsID;
            normalizationParameters.EnergizationStartTimeSettingsID = CurrentDbState.EnergizationStartTimeSettingsID;
            normalizationParameters.DefaultServiceLocationID = serviceLocationID;
            normalizationParameters.ConnectionString = userInputs.DbSettings.GetAppConfigConnectionString();

            // Only Cellular rows of the dynamic-input grid become installation details, each with
            // a freshly obtained service location ID.
            var installationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails>();
            foreach (var userInput in _userInputs.DynamicInputs)
            {
                if (userInput.EndpointType == EndpointType.Cellular)
                {
                    var serviceLocationId = GetServiceLocation(userInput.BranchCode);
                    installationDetails.Add(new PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails()
                    {
                        InstallDate = userInput.InstallationDate,
                        EndpointsCount = userInput.EndpointCount,
                        ServiceLocationID = serviceLocationId
                    });
                }
            }
            normalizationParameters.InstallationDetails = installationDetails;
            if (userInputs.NoOfLPDays == 0)
            {
                normalizationParameters.GenerateIntervalData = false;
            }
            else
                normalizationParameters.GenerateIntervalData = true;
            var endpointNormalizationBulkLoaderActivity = new EndpointNormalizationBulkLoaderActivity(normalizationParameters);
            endpointNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            endpointNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
            endpointNormalizationBulkLoaderActivity.TaskStart += activity_TaskStart;
            endpointNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            endpointNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;

            return endpointNormalizationBulkLoaderActivity;
        }
        /// <summary>
        /// Builds the SBS endpoint activity that generates the concentrators and their endpoints.
        /// Its ranges are based on the SBS database maxima for the SBS adapter and on the main
        /// maxima otherwise. Fan device endpoints take the first 2n IDs after the chosen base, and
        /// meter endpoints start after them.
        /// </summary>
        private IBulkLoaderActivity SBSActivity(UserInputs userInputs, string dateTimeFormat, string dateFormat)
        {
            var installationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails>();
            foreach (var userInput in _userInputs.DynamicInputs)
            {
                if (userInput.EndpointType == EndpointType.RF)
                {
                    int serviceLocationId = GetServiceLocation(userInput.BranchCode);
                    installationDetails.Add(
                        new PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails()
                        {
                            InstallDate = userInput.InstallationDate,
                            EndpointsCount = userInput.EndpointCount,
                            ServiceLocationID = serviceLocationId
                        });
                }
            }

            var sbsEndpointNormalizationParameters = new SBSEndpointsBulkLoaderActivityParameters()
            {
                LoaderConnectionString = userInputs.SBSDbSettings.GetConnectionString(),
                DatabaseName = userInputs.SBSDbSettings.UserName,
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = dateFormat,
                DateTimeFormat = dateTimeFormat,
                FolderPath = userInputs.StorageLocation,
                EndpointsCount = userInputs.SBSMetersCount,
                EndpointTypeID = 1
            };

            // For example, an SBS endpoint maximum of 500 with 3 concentrators starts fan devices
            // at 501 and meter endpoints at 507.
            if (userInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.SBS)
            {
                sbsEndpointNormalizationParameters.StartingEndPointID = CurrentDbState.MaxSBSEndPointID + 1 + (numberOfSBSCollectors*2);
                sbsEndpointNormalizationParameters.StartingFanDeviceEndPointID = CurrentDbState.MaxSBSEndPointID + 1;
                sbsEndpointNormalizationParameters.MinimumCollectorID = CurrentDbState.MaxSBSCollectorID + 1;
            }
            else
            {
                sbsEndpointNormalizationParameters.StartingEndPointID = CurrentDbState.MaxEndPointID + 1 + (numberOfSBSCollectors*2);
                sbsEndpointNormalizationParameters.StartingFanDeviceEndPointID = CurrentDbState.MaxEndPointID + 1;
                sbsEndpointNormalizationParameters.MinimumCollectorID = CurrentDbState.MaxCollectorID + 1;
            }

            sbsEndpointNormalizationParameters.MaxLayerInfoId = CurrentDbState.MaxSBSLayerInfoID;
            sbsEndpointNormalizationParameters.NMSServerId = CurrentDbState.NMSServerId;
            // Inclusive range of one collector per concentrator. With 0 concentrators the maximum
            // is one below the minimum.
            sbsEndpointNormalizationParameters.MaximumCollectorID = sbsEndpointNormalizationParameters.MinimumCollectorID + numberOfSBSCollectors -1;
            // Serials start at MinSerialNumber itself, the same start that FanActivity uses.
            sbsEndpointNormalizationParameters.StartingSerialNumber = UserInputs.MinSerialNumber;
            sbsEndpointNormalizationParameters.GenerateCollectors = true;
            sbsEndpointNormalizationParameters.IpAddress = userInputs.AdditionalSettings.IPV6Address;
            sbsEndpointNormalizationParameters.InstallationDetails = installationDetails;
            sbsEndpointNormalizationParameters.ConnectionString = userInputs.SBSDbSettings.GetAppConfigConnectionString();
            sbsEndpointNormalizationParameters.DvcPrtclMapId = CurrentDbState.SBSDvcPrtclMapId;
            sbsEndpointNormalizationParameters.RepeatersFlag = false;
            var sbsEndpointNormalizationBulkLoaderActivity = new SBSEndpointsBulkLoaderActivity(sbsEndpointNormalizationParameters);
            sbsEndpointNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            sbsEndpointNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
            sbsEndpointNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            sbsEndpointNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;

            return sbsEndpointNormalizationBulkLoaderActivity;
        }
        /// <summary>
        /// Builds the M2M endpoint activity for the cellular meters. Endpoint and collector starts
        /// come from the M2M database maxima for the M2M adapter and from the main maxima
        /// otherwise, and the collector count is rounded up by numberOfEndpointsPerM2MCollector.
        /// </summary>
        private IBulkLoaderActivity M2MActivity(UserInputs userInputs, string dateTimeFormat, string dateFormat)
        {

            var m2MEndpointNormalizationParameters = new M2MEndpointsBulkLoaderActivityParameters()
            {
                LoaderConnectionString = userInputs.M2MDbSettings.GetConnectionString(),
                DatabaseName = userInputs.M2MDbSettings.UserName,
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = dateFormat,
                DateTimeFormat = dateTimeFormat,
                SPUSimAddress = userInputs.AdditionalSettings.IPAddressOfSPUSimM2M,
                EndpointTypeID = 1,
                FolderPath = userInputs.StorageLocation,
                EndpointsCount = userInputs.M2MMetersCount
            };

            if (userInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.M2M)
            {
                m2MEndpointNormalizationParameters.StartingEndPointID = CurrentDbState.MaxM2MEndPointID + 1 + (numberOfSBSCollectors * 2);
                m2MEndpointNormalizationParameters.MinimumCollectorID = CurrentDbState.MaxM2MCollectorID + 1;
                // For example, an M2M collector maximum of 10 with 16001 meters gives 11 + 2 = 13
                // here. The remainder adds one and the later subtraction removes one, so the range
                // is 11 - 13, three collectors.
                m2MEndpointNormalizationParameters.MaximumCollectorID = m2MEndpointNormalizationParameters.MinimumCollectorID + UserInputs.M2MMetersCount / numberOfEndpointsPerM2MCollector;
            }
            else
            {
                m2MEndpointNormalizationParameters.StartingEndPointID = CurrentDbState.MaxEndPointID + 1 + (numberOfSBSCollectors*2);
                m2MEndpointNormalizationParameters.MinimumCollectorID = CurrentDbState.MaxCollectorID + 1;
                m2MEndpointNormalizationParameters.MaximumCollectorID = m2MEndpointNormalizationParameters.MinimumCollectorID + UserInputs.M2MMetersCount / numberOfEndpointsPerM2MCollector;
            }

            // The same start as chosen in the branch above: the M2M database maximum for the M2M
            // adapter, else the main database maximum that the CC meters of this run start after.
            m2MEndpointNormalizationParameters.StartingEndPointID = (userInputs.TypeOfAdapter == EnumNormalization.TypeOfAdapterEnum.M2M ? CurrentDbState.MaxM2MEndPointID : CurrentDbState.MaxEndPointID) + 1 + (numberOfSBSCollectors * 2);
            // Any remainder needs one more collector, and the subtraction that follows makes the
            // maximum inclusive.
            if (UserInputs.M2MMetersCount % numberOfEndpointsPerM2MCollector != 0)
            {
                m2MEndpointNormalizationParameters.MaximumCollectorID += 1;
            }

            // Serials follow the concentrator and SBS serials, the same start CCActivityCellular
            // uses.
            m2MEndpointNormalizationParameters.StartingSerialNumber = UserInputs.MinSerialNumber + (numberOfSBSCollectors * 2) + userInputs.SBSMetersCount;
            m2MEndpointNormalizationParameters.MaximumCollectorID -= 1;
            m2MEndpointNormalizationParameters.GenerateCollectors = true;
            m2MEndpointNormalizationParameters.DvcPrtclMapId = CurrentDbState.M2MDvcPrtclMapId;
            m2MEndpointNormalizationParameters.ConnectionString = userInputs.M2MDbSettings.GetAppConfigConnectionString();

            var installationDetails = new List<PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails>();
            foreach (var userInput in _userInputs.DynamicInputs)
            {
                if (userInput.EndpointType == EndpointType.Cellular)
                {
                    var serviceLocationId = GetServiceLocation(userInput.BranchCode);
                    installationDetails.Add( new PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails()
                    {
                        InstallDate = userInput.InstallationDate,
                        EndpointsCount = userInput.EndpointCount,
                        ServiceLocationID = serviceLocationId
                    });
                }
            }
            m2MEndpointNormalizationParameters.InstallationDetails = installationDetails;

            var m2MEndpointNormalizationBulkLoaderActivity = new M2MEndpointsBulkLoaderActivity(m2MEndpointNormalizationParameters);
            m2MEndpointNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            m2MEndpointNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
            m2MEndpointNormalizationBulkLoaderActivity.TaskStart += activity_TaskStart;
            m2MEndpointNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            m2MEndpointNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;

            return m2MEndpointNormalizationBulkLoaderActivity;
        }
        /// <summary>
        /// Builds the fan device activity that creates the concentrators. It starts right after the
        /// main endpoint, collector and event maxima and at MinSerialNumber, and creates
        /// numberOfSBSCollectors of them, so Start must set that count before calling this. The
        /// endpoint, collector and serial ranges of CCActivityRF, CCActivityCellular and
        /// SBSActivity are offset to follow what this creates.
        /// </summary>
        private IBulkLoaderActivity FanActivity(UserInputs userInputs, string dateTimeFormat, string dateFormat)
        {
            var fanDeviceBulkLoaderActivityParameters =
                                        new PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation.FanDeviceNormalizationBulkLoaderActivityParameters()
                                        {
                                            LoaderConnectionString = userInputs.DbSettings.GetConnectionString(),
                                            ActivityDateTime = DateTime.Now.AddDays(-1),
                                            DateFormat = dateFormat,
                                            DateTimeFormat = dateTimeFormat,
                                            FolderPath = userInputs.StorageLocation,
                                            DatabaseName = userInputs.DbSettings.UserName,
                                            StartingEndPointID = CurrentDbState.MaxEndPointID + 1,
                                            StartingCollectorID = CurrentDbState.MaxCollectorID + 1,
                                            NumberOfCollectors = numberOfSBSCollectors,
                                            StartingSerialNumber = UserInputs.MinSerialNumber,
                                            StartingEventID = CurrentDbState.MaxEventID + 1,
                                            SecurityConfigurationGroupID = CurrentDbState.SecurityConfigGroupId,
                                            EncryptionMode = CurrentDbState.SecurityEncryptionMode,
                                            CollectorSecurityConfigurationGroupID = CurrentDbState.CollectorSecurityConfigGroupId,
                                            CollectorEncryptionMode = CurrentDbState.CollectorSecurityEncryptionMode,
                                            LGInventoryGroupId = CurrentDbState.LGInventoryGroupId,
                                            CollectorApplicationModelGroupId = CurrentDbState.CollectorApplicationModelGroupId,
                                            ConnectionString = userInputs.DbSettings.GetAppConfigConnectionString()

                                        };
            var fanDeviceBulkLoaderActivity = new PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation.FanDeviceNormalizationBulkLoaderActivity(fanDeviceBulkLoaderActivityParameters);
            fanDeviceBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            fanDeviceBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
            fanDeviceBulkLoaderActivity.TaskStart += activity_TaskStart;
            fanDeviceBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            fanDeviceBulkLoaderActivity.TaskEnd += activity_TaskEnd;
            return fanDeviceBulkLoaderActivity;
        }
        /// <summary>
        /// Builds the DLMS normalization activity over the endpoint range and serial start that the
        /// caller passes in. When the snapshot found no DLMS meters, it first calls the pre-setting
        /// load and then stores the DLMS configurations and maximum meter config ID in
        /// CurrentDbState, so this method changes the shared snapshot.
        /// </summary>
        private IBulkLoaderActivity DLMSActivity(UserInputs userInputs, int startingEndpointID, int endpointsCount, int mapID, int startingSerialNumber)
        {
            var dlmsNormalizationParameters = new DLMSNormalizationActivityParameters();
            dlmsNormalizationParameters.LoaderConnectionString = userInputs.DlmsDbSettings.GetConnectionString();
            dlmsNormalizationParameters.ActivityDateTime = DateTime.Now.AddDays(-1);

            dlmsNormalizationParameters.DateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"].ToString();
            dlmsNormalizationParameters.DateFormat = ConfigurationManager.AppSettings["DateFormat"].ToString();
            dlmsNormalizationParameters.FolderPath = userInputs.StorageLocation;
            dlmsNormalizationParameters.DatabaseName = userInputs.DlmsDbSettings.UserName;
            // The pre-setting is given a start of 1 plus two per concentrator, since the maximum
            // is 0 inside this block.
            if (CurrentDbState.MaxDLMSMeterId == 0)
            {
                ConfigIdentifier.DLMSPreSettingLoading(CurrentDbState.MaxDLMSMeterId + 1 + (numberOfSBSCollectors*2),
                _userInputs.DlmsDbSettings.GetAppConfigConnectionString());

                CurrentDbState.DLMSConfigurations = ConfigIdentifier.GetDLMSConfiguration(_userInputs.DlmsDbSettings.GetAppConfigConnectionString());
                CurrentDbState.MaxDLMSMeterConfigId = ConfigIdentifier.GetDLMSMaxMeterConfig();
            }

            dlmsNormalizationParameters.StartingEndPointID = startingEndpointID;
            dlmsNormalizationParameters.EndpointsCount = endpointsCount;
            dlmsNormalizationParameters.StartingSerialNumber = startingSerialNumber;
            dlmsNormalizationParameters.DLMSMaxConfigId = CurrentDbState.MaxDLMSMeterConfigId;
            dlmsNormalizationParameters.MapId = mapID;
            // Convert.ToInt32 throws FormatException for a non-numeric DlmsMeterModel value, and a
            // missing key makes ToString throw first.
            dlmsNormalizationParameters.MeterModelId = Convert.ToInt32(ConfigurationManager.AppSettings["DlmsMeterModel"].ToString());
            // The package ID comes from the first configuration row. If the table has no rows, the
            // indexer throws and OnExecute reports the error.
            dlmsNormalizationParameters.DLMSPackageId = Convert.ToInt32(CurrentDbState.DLMSConfigurations.Rows[0]["packageid"]);
            dlmsNormalizationParameters.ConnectionString = userInputs.DlmsDbSettings.GetAppConfigConnectionString();

            var dlmsNormalizationBulkLoaderActivity = new DLMSNormalizationActivity(dlmsNormalizationParameters);
            dlmsNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            dlmsNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
            dlmsNormalizationBulkLoaderActivity.TaskStart += activity_TaskStart;
            dlmsNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            dlmsNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;

            return dlmsNormalizationBulkLoaderActivity;
        }
        private IBulkLoaderActivity CallKeyCache(UserInputs userInputs, int startingEndpointID, int endpointsCount, int startingSerialNumber)
        {
            var activities = new List<IBulkLoaderActivity>();

            // KekID comes from MaxKekKeyId, which the All and CC snapshots fill only when
            // SecurityMode is true; otherwise it keeps its default. The date formats are read
            // again from the app settings rather than taken from Start.
            var keyCacheBulkLoaderActivity = new KeyCacheNormalizationBulkLoaderActivity(new KeyCacheNormalizationBulkLoaderActivityParameters()
            {
                LoaderConnectionString = userInputs.KeyCacheDbSettings.GetConnectionString(),
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"].ToString(),
                DateFormat = ConfigurationManager.AppSettings["DateFormat"].ToString(),
                FolderPath = userInputs.StorageLocation,
                DatabaseName = userInputs.KeyCacheDbSettings.UserName,
                StartingEndPointID = startingEndpointID,
                EndpointsCount = endpointsCount,
                StartingSerialNumber = startingSerialNumber,
                KeyTypeIdForKeys = 1,
                KekID = CurrentDbState.MaxKekKeyId, // Configured Kek key should present at KEK_KEYS table
                KeyTypeIdForKeyDrvntKey = 3
            });

            keyCacheBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            keyCacheBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
            keyCacheBulkLoaderActivity.TaskStart += activity_TaskStart;
            keyCacheBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            keyCacheBulkLoaderActivity.TaskEnd += activity_TaskEnd;
            activities.Add(keyCacheBulkLoaderActivity);
            return keyCacheBulkLoaderActivity;
        }
        /// <summary>
        /// Builds the SPU simulator insertion activity.
        /// </summary>
        /// <param name="userInputs"></param>
        /// <param name="repeatersFlag"></param>
        /// <returns></returns>
        private IBulkLoaderActivity SpuSimInsert(UserInputs userInputs, Boolean repeatersFlag)
        {
            // The parameters start with zeroed starts and counts; the switch sets only what each
            // loading type needs, and the fallbacks below treat a value still at 0 as unset.
            var spuSimNormalizationBulkLoaderActivityParameters = new SpuSimNormalizationBulkLoaderActivityParameters();
            // Collectors for the cellular or HV meters, rounded up. For example, 16001 meters give
            // 2 plus one for the remainder, so 3; 8000 give 1; 0 give 0.
            int m2CCcount = 0;
            switch (userInputs.TypeOfLoading)
            {

                case EnumNormalization.TypeOfLoadingEnum.N:
                    spuSimNormalizationBulkLoaderActivityParameters.HWModelID = 65599;
                    m2CCcount = (userInputs.M2MMetersCount / numberOfEndpointsPerM2MCollector);
                    if (userInputs.M2MMetersCount % numberOfEndpointsPerM2MCollector != 0)
                    {
                        m2CCcount++;
                    }
                    spuSimNormalizationBulkLoaderActivityParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdM2M;
                    spuSimNormalizationBulkLoaderActivityParameters.MeterModelID = 127;
                    break;
                case EnumNormalization.TypeOfLoadingEnum.RF:
                    spuSimNormalizationBulkLoaderActivityParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdSBS;
                    spuSimNormalizationBulkLoaderActivityParameters.HWModelID = 65601;
                    // The concentrator count that Start works out from either field, as the
                    // concentrator and endpoint ranges use it.
                    spuSimNormalizationBulkLoaderActivityParameters.SBSCollectorsCount = numberOfSBSCollectors; 
                    spuSimNormalizationBulkLoaderActivityParameters.MeterModelID = 127;
                    break;
                // Repeaters set their own collector and endpoint starts and endpoint count here,
                // so the fallbacks below leave them untouched unless these values are 0. The
                // concentrator count comes straight from SBSCollectors rather than from
                // numberOfSBSCollectors.
                case EnumNormalization.TypeOfLoadingEnum.NetworkDevice:
                    spuSimNormalizationBulkLoaderActivityParameters.StartingCollectorID = userInputs.MinSerialNumber;
                    spuSimNormalizationBulkLoaderActivityParameters.HWModelID = 65629;// Repeater HW Model ID;
                    spuSimNormalizationBulkLoaderActivityParameters.MeterModelID = 143; // Repeater Meter Model ID
                    spuSimNormalizationBulkLoaderActivityParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdRepeater;
                    spuSimNormalizationBulkLoaderActivityParameters.SBSCollectorsCount = userInputs.SBSCollectors;
                    spuSimNormalizationBulkLoaderActivityParameters.StartingEndPointID = CurrentDbState.RepeaterSerialNumberMax + 1;
                    spuSimNormalizationBulkLoaderActivityParameters.SBSEndpointsCount = userInputs.RepeatersCount; 
                    break;
                case EnumNormalization.TypeOfLoadingEnum.HV:
                    spuSimNormalizationBulkLoaderActivityParameters.MeterModelID = 136; // for M2M Meter Mode Model ID
                    spuSimNormalizationBulkLoaderActivityParameters.ConfigurationGroupID = CurrentDbState.ConfigGroupIdHV;
                    m2CCcount = (userInputs.HVMetersCount / numberOfEndpointsPerM2MCollector);
                    spuSimNormalizationBulkLoaderActivityParameters.HWModelID = 65632;
                    if (userInputs.HVMetersCount % numberOfEndpointsPerM2MCollector != 0)
                    {
                        m2CCcount++;
                    }
                    break;
            }
            spuSimNormalizationBulkLoaderActivityParameters.M2MCollectorsCount = m2CCcount;
            // Every loading type except NetworkDevice falls back to the collector after the main
            // maximum. For example, with a maximum of 40 the collectors start at 41, the fan
            // activity's first concentrator. For NetworkDevice, a MinSerialNumber of 0 also
            // triggers this fallback.
            spuSimNormalizationBulkLoaderActivityParameters.StartingCollectorID = spuSimNormalizationBulkLoaderActivityParameters.StartingCollectorID == 0 ? CurrentDbState.MaxCollectorID + 1 : spuSimNormalizationBulkLoaderActivityParameters.StartingCollectorID ;
            // The fallback start equals the RF serial start in CCActivityRF. For example, 1000
            // with 3 concentrators gives 1006.
            spuSimNormalizationBulkLoaderActivityParameters.StartingEndPointID = spuSimNormalizationBulkLoaderActivityParameters.StartingEndPointID == 0 ? userInputs.MinSerialNumber+ (numberOfSBSCollectors*2) : spuSimNormalizationBulkLoaderActivityParameters.StartingEndPointID;
            
            spuSimNormalizationBulkLoaderActivityParameters.ActivityDateTime = DateTime.Now.AddDays(-1);
            spuSimNormalizationBulkLoaderActivityParameters.DateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"].ToString();
            spuSimNormalizationBulkLoaderActivityParameters.DateFormat = ConfigurationManager.AppSettings["DateFormat"].ToString();
            spuSimNormalizationBulkLoaderActivityParameters.FolderPath = userInputs.StorageLocation;
            // Keeps the repeater count set for NetworkDevice loading and otherwise uses the SBS
            // meter count; a repeater count of 0 also falls back.
            spuSimNormalizationBulkLoaderActivityParameters.SBSEndpointsCount = spuSimNormalizationBulkLoaderActivityParameters.SBSEndpointsCount == 0 ? userInputs.SBSMetersCount : spuSimNormalizationBulkLoaderActivityParameters.SBSEndpointsCount; ;
            spuSimNormalizationBulkLoaderActivityParameters.M2MEndpointsCount = userInputs.M2MMetersCount;
            spuSimNormalizationBulkLoaderActivityParameters.HVEndpointsCount = userInputs.HVMetersCount;
            spuSimNormalizationBulkLoaderActivityParameters.DatabaseName = userInputs.DbSettings.UserName;
            // Both ports must be numeric app settings; Convert.ToInt32 throws FormatException
            // otherwise, and a missing key makes ToString throw first.
            spuSimNormalizationBulkLoaderActivityParameters.SBSPort=Convert.ToInt32(ConfigurationManager.AppSettings["NetSimPort"].ToString());
            spuSimNormalizationBulkLoaderActivityParameters.SBSComIpAddress = userInputs.AdditionalSettings.IPAddressOfNetSimulator;
            spuSimNormalizationBulkLoaderActivityParameters.M2MPort= Convert.ToInt32(ConfigurationManager.AppSettings["M2MPort"].ToString());
            spuSimNormalizationBulkLoaderActivityParameters.M2MComIpAddress = userInputs.AdditionalSettings.IPAddressOfM2M;
            spuSimNormalizationBulkLoaderActivityParameters.RepeatersFlag = repeatersFlag;

            var spuSimNormalizationBulkLoaderActivity = new SpuSimNormalizationBulkLoaderActivity(spuSimNormalizationBulkLoaderActivityParameters);
            spuSimNormalizationBulkLoaderActivity.ActivityStart += Activity_ActivityStart;
            spuSimNormalizationBulkLoaderActivity.ActivityEnd += Activity_ActivityEnd;
            spuSimNormalizationBulkLoaderActivity.TaskStart += activity_TaskStart;
            spuSimNormalizationBulkLoaderActivity.TaskProgress += activity_TaskProgress;
            spuSimNormalizationBulkLoaderActivity.TaskEnd += activity_TaskEnd;

            return spuSimNormalizationBulkLoaderActivity;
        }

        /// <summary>
        /// Raised by the activities during Perform, so it runs on the worker thread. Like the start
        /// and progress handlers, it formats one line with the current local time and hands it to
        /// UpdateUi; only activity start and end are also written to the tracker file.
        /// </summary>
        private void activity_TaskEnd(TaskEndEventArgs eventArgs)
        {
            var progressStr = string.Format("\tTask '{0}' Completed at {1}. Time Took - {2} ms", eventArgs.TaskName,
                DateTime.Now.ToString(), eventArgs.TimeTook);
            UpdateUi(progressStr);
        }

        private void activity_TaskProgress(TaskProgessEventArgs eventArgs)
        {
            var progressStr = string.Format("\t\tTask '{0}' Progress at {1} - '{2}", eventArgs.TaskName,
                DateTime.Now.ToString(), eventArgs.ProgressMessage);
            UpdateUi(progressStr);
        }

        private void activity_TaskStart(TaskStartEventArgs eventArgs)
        {
            var progressStr = string.Format("\tTask '{0}' Starting at {1}", eventArgs.TaskName, DateTime.Now.ToString());
            UpdateUi(progressStr);
        }

        /// <summary>
        /// Snapshot for the All adapter. It reads the main database maxima and the configuration
        /// group IDs named in the app settings, stores the IDs returned by the meter program, meter
        /// configuration and load control helper calls, and adds the SBS, M2M, DLMS, key and HV
        /// values depending on the loading type and SecurityMode. Every app settings key read here
        /// must exist, or ToString throws before the snapshot is stored.
        /// </summary>
        private DatabaseCurrentState GetDatabaseCurrentStateAll()
        {
            var databaseCurrentState = new DatabaseCurrentState();

            databaseCurrentState.MaxEndPointID = ConfigIdentifier.GetMaxEndpointId();
            databaseCurrentState.MaxCollectorID = ConfigIdentifier.GetMaxCollectorId();

            databaseCurrentState.MeterProgramID = ConfigIdentifier.InsMeterProgram();
            databaseCurrentState.MeterProgramFactorID = ConfigIdentifier.InsertMeterProgramFactor();
            databaseCurrentState.MeterConfigurationID =  ConfigIdentifier.InsertMeterConfiguration(_userInputs.DbSettings.GetAppConfigConnectionString());
            databaseCurrentState.MaxEventID = ConfigIdentifier.GetMaxEventlog();
            databaseCurrentState.LoadControlBasicSettingsID = LoadSettings.InsertLcsBasicSetting();
            databaseCurrentState.LoadControlTemporarySettingsID = LoadSettings.InsertLcsTempSetting();
            databaseCurrentState.EnergizationStartTimeSettingsID = LoadSettings.InsertEnrgyztnStrtTimeStng();
            
            databaseCurrentState.SecurityConfigGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["SecurityConfigGroupNm"].ToString());
            databaseCurrentState.SecurityEncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(databaseCurrentState.SecurityConfigGroupId);

            databaseCurrentState.CollectorSecurityConfigGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["CollectorSecurityConfigGroupNm"].ToString());
            databaseCurrentState.CollectorSecurityEncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(databaseCurrentState.CollectorSecurityConfigGroupId);
            databaseCurrentState.LGInventoryGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["LGInventoryGroupNm"].ToString());
            databaseCurrentState.CollectorApplicationModelGroupId =
                ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["CollectorApplicationModelGroupNm"].ToString());

            
            databaseCurrentState.ConfigGroupIdSBS = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmSBS"].ToString());
            databaseCurrentState.ModelFamilyGroupIDSBS = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ModelGroupFamilyNmSBS"].ToString());
            
            databaseCurrentState.ConfigGroupIdM2M = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmM2M"].ToString());
            databaseCurrentState.ModelFamilyGroupIDM2M = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ModelGroupFamilyNmM2M"].ToString());
            
            databaseCurrentState.ConfigGroupIdRepeater = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmRepeaters"].ToString());
            databaseCurrentState.ModelFamilyGroupIDRepeaters = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ModelGroupFamilyNmRepeaters"].ToString());
            databaseCurrentState.HardwareModelGroupIDRepeaters = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["HardwareModelNmRepeaters"].ToString());
            databaseCurrentState.FirmwarePlatformRepeaters = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["FirmwarePlatformNmRepeaters"].ToString());
            // Repeater serial numbers continue from this value in the NetworkDevice branch of
            // Start and in SpuSimInsert.
            databaseCurrentState.RepeaterSerialNumberMax = ConfigIdentifier.GetMaxEndpointSerialNumber();
            if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.RF)
            {
                databaseCurrentState.MaxSBSLayerInfoID = ConfigIdentifier.GetMaxLayerInfoSBS();
                databaseCurrentState.MaxSBSEndPointID = ConfigIdentifier.GetMaxEndpointIdSBS();
                databaseCurrentState.MaxSBSCollectorID = ConfigIdentifier.GetMaxCollectorIdSBS();
                databaseCurrentState.SBSDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapSBS(ConfigurationManager.AppSettings["DvcPrtclSrcIdSBS"].ToString(), ConfigurationManager.AppSettings["DvcPrtclSvcNm"].ToString());
                databaseCurrentState.NMSServerId = ConfigIdentifier.InsNMSServerDetails(UserInputs.AdditionalSettings.IPAddressOfNMSServer, UserInputs.AdditionalSettings.IPV6Address);
                // When the SBS database has used higher endpoint IDs than the main one, its
                // maximum is passed to UpdateSequence for three main database sequences and the
                // main maximum is read again. The CC endpoint ranges worked out from MaxEndPointID
                // then take the updated value into account.
                if (databaseCurrentState.MaxSBSEndPointID > databaseCurrentState.MaxEndPointID)
                {
                    // The main database connection string is looked up by the key name stored in
                    // the DbKeyCC setting. It sees the values written by
                    // UpdateConnectionStringInConfig, which MoveToNextPage calls just before this
                    // method.
                    var CCConString = ConfigurationManager.AppSettings["DbKeyCC"].ToString();
                    var tempConnectionString = ConfigurationManager.ConnectionStrings[CCConString].ConnectionString;
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxSBSEndPointID,"METERS_METERID_SEQ", tempConnectionString);
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxSBSEndPointID,"ENDPOINTS_ENDPOINTID_SEQ", tempConnectionString);
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxSBSEndPointID,"RSSDEVICES_RSSDEVICEID_SEQ", tempConnectionString);
                    databaseCurrentState.MaxEndPointID = ConfigIdentifier.GetMaxEndpointId();
                }
            }

            if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.N)
            {
                databaseCurrentState.MaxM2MCollectorID = ConfigIdentifier.GetMaxCollectorIdM2M();
                databaseCurrentState.M2MDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapM2M(ConfigurationManager.AppSettings["DvcPrtclSrcIdM2M"].ToString(), ConfigurationManager.AppSettings["DvcPrtclSvcNm"].ToString());
                databaseCurrentState.MaxM2MEndPointID = ConfigIdentifier.GetMaxEndpointIdM2M();
                if (databaseCurrentState.MaxM2MEndPointID > databaseCurrentState.MaxEndPointID)
                {
                    var CCConString = ConfigurationManager.AppSettings["DbKeyCC"].ToString();
                    var tempConnectionString = ConfigurationManager.ConnectionStrings[CCConString].ConnectionString;
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxM2MEndPointID, "METERS_METERID_SEQ", tempConnectionString);
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxM2MEndPointID, "ENDPOINTS_ENDPOINTID_SEQ", tempConnectionString);
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxM2MEndPointID, "RSSDEVICES_RSSDEVICEID_SEQ", tempConnectionString);
                    databaseCurrentState.MaxEndPointID = ConfigIdentifier.GetMaxEndpointId();
                }
            }
            // DLMS state is not read for HV loading. When no DLMS meter exists, the configurations
            // are left for DLMSActivity to load after its pre-setting step.
            if (UserInputs.TypeOfLoading != EnumNormalization.TypeOfLoadingEnum.HV)
            {
                    databaseCurrentState.MaxDLMSMeterId = ConfigIdentifier.GetDLMSMaxMeterId();
                    if (databaseCurrentState.MaxDLMSMeterId != 0)
                    {
                        databaseCurrentState.DLMSConfigurations = ConfigIdentifier.GetDLMSConfiguration(_userInputs.DlmsDbSettings.GetAppConfigConnectionString());
                        databaseCurrentState.MaxDLMSMeterConfigId = ConfigIdentifier.GetDLMSMaxMeterConfig();
                    }
            }
            // This local shadows the field of the same name and rereads SecurityMode from the app
            // settings.
            var isSecurityEnabled = Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]);
            if (isSecurityEnabled)
            {
                databaseCurrentState.MaxKeyId = ConfigIdentifier.GetBulkLoaderMaxKeySerialNumber();
                databaseCurrentState.MaxKekKeyId = ConfigIdentifier.GetBulkLoaderMaxKekId();
            }

            // Requirenment for HV in adapter all
            if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.HV)
            {
                // The HV values are read only for HV loading, and the same M2M-over-main endpoint
                // check as above runs against the M2M database maximum.
                databaseCurrentState.HVDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapM2M(ConfigurationManager.AppSettings["DvcPrtclSrcIdHV"].ToString(), ConfigurationManager.AppSettings["DvcPrtclSvcHV"].ToString());
                databaseCurrentState.ConfigGroupIdHV = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmHV"].ToString());
                databaseCurrentState.ModelFamilyGroupIDHV = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ModelGroupFamilyNmHV"].ToString());
                databaseCurrentState.MaxM2MEndPointID = ConfigIdentifier.GetMaxEndpointIdM2M();
                if (databaseCurrentState.MaxM2MEndPointID > databaseCurrentState.MaxEndPointID)
                {
                    var CCConString = ConfigurationManager.AppSettings["DbKeyCC"].ToString();
                    var tempConnectionString = ConfigurationManager.ConnectionStrings[CCConString].ConnectionString;
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxM2MEndPointID, "METERS_METERID_SEQ", tempConnectionString);
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxM2MEndPointID, "ENDPOINTS_ENDPOINTID_SEQ", tempConnectionString);
                    ConfigIdentifier.UpdateSequence(databaseCurrentState.MaxM2MEndPointID, "RSSDEVICES_RSSDEVICEID_SEQ", tempConnectionString);
                    databaseCurrentState.MaxEndPointID = ConfigIdentifier.GetMaxEndpointId();
                }

            }
            return databaseCurrentState;
        }
        /// <summary>
        /// Snapshot for the SBS adapter. It reads only SBS database values, and only for RF
        /// loading, so the main database maxima and group IDs keep their defaults. The ranges built
        /// for the SBS adapter use the SBS maxima instead.
        /// </summary>
        private DatabaseCurrentState GetDatabaseCurrentStateSBS()
        {
            var databaseCurrentState = new DatabaseCurrentState();

            if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.RF)
            {
                databaseCurrentState.MaxSBSLayerInfoID = ConfigIdentifier.GetMaxLayerInfoSBS();
                databaseCurrentState.MaxSBSEndPointID = ConfigIdentifier.GetMaxEndpointIdSBS();
                databaseCurrentState.MaxSBSCollectorID = ConfigIdentifier.GetMaxCollectorIdSBS();
                databaseCurrentState.SBSDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapSBS(ConfigurationManager.AppSettings["DvcPrtclSrcIdSBS"].ToString(), ConfigurationManager.AppSettings["DvcPrtclSvcNm"].ToString());
                // The second value passed is the net simulator address, where the All snapshot
                // passes the IPv6 address.
                databaseCurrentState.NMSServerId = ConfigIdentifier.InsNMSServerDetails(UserInputs.AdditionalSettings.IPAddressOfNMSServer, UserInputs.AdditionalSettings.IPAddressOfNetSimulator);
            }
            return databaseCurrentState;
        }
        /// <summary>
        /// Snapshot for the CC adapter. It reads the main database maxima, stored IDs,
        /// configuration groups, repeater values and, with SecurityMode on, the key maxima. No SBS,
        /// M2M, DLMS or HV values are read, and no sequences are updated.
        /// </summary>
        private DatabaseCurrentState GetDatabaseCurrentStateCC()
        {
            var databaseCurrentState = new DatabaseCurrentState();


            databaseCurrentState.MaxEndPointID = ConfigIdentifier.GetMaxEndpointId();
            databaseCurrentState.MaxCollectorID = ConfigIdentifier.GetMaxCollectorId();

            databaseCurrentState.MeterProgramID = ConfigIdentifier.InsMeterProgram();
            databaseCurrentState.MeterProgramFactorID = ConfigIdentifier.InsertMeterProgramFactor();
            databaseCurrentState.MeterConfigurationID = ConfigIdentifier.InsertMeterConfiguration(_userInputs.DbSettings.GetAppConfigConnectionString());
            databaseCurrentState.MaxEventID = ConfigIdentifier.GetMaxEventlog();
            databaseCurrentState.LoadControlBasicSettingsID = LoadSettings.InsertLcsBasicSetting();
            databaseCurrentState.LoadControlTemporarySettingsID = LoadSettings.InsertLcsTempSetting();
            databaseCurrentState.EnergizationStartTimeSettingsID = LoadSettings.InsertEnrgyztnStrtTimeStng();
            databaseCurrentState.SecurityConfigGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["SecurityConfigGroupNm"].ToString());
            databaseCurrentState.SecurityEncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(databaseCurrentState.SecurityConfigGroupId);

            databaseCurrentState.CollectorSecurityConfigGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["CollectorSecurityConfigGroupNm"].ToString());
            databaseCurrentState.CollectorSecurityEncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(databaseCurrentState.CollectorSecurityConfigGroupId);
            databaseCurrentState.LGInventoryGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["LGInventoryGroupNm"].ToString());
            databaseCurrentState.CollectorApplicationModelGroupId =
                ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["CollectorApplicationModelGroupNm"].ToString());

            databaseCurrentState.ConfigGroupIdSBS = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmSBS"].ToString());
            databaseCurrentState.ModelFamilyGroupIDSBS = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ModelGroupFamilyNmSBS"].ToString());

            databaseCurrentState.ConfigGroupIdM2M = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmM2M"].ToString());
            databaseCurrentState.ModelFamilyGroupIDM2M = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ModelGroupFamilyNmM2M"].ToString());

            var isSecurityEnabled = Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]);
            if (isSecurityEnabled)
            {
                databaseCurrentState.MaxKeyId = ConfigIdentifier.GetBulkLoaderMaxKeySerialNumber();
                databaseCurrentState.MaxKekKeyId = ConfigIdentifier.GetBulkLoaderMaxKekId();
            }
            databaseCurrentState.ConfigGroupIdRepeater = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmRepeaters"].ToString());
            databaseCurrentState.ModelFamilyGroupIDRepeaters = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ModelGroupFamilyNmRepeaters"].ToString());
            databaseCurrentState.HardwareModelGroupIDRepeaters = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["HardwareModelNmRepeaters"].ToString());
            databaseCurrentState.FirmwarePlatformRepeaters = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["FirmwarePlatformNmRepeaters"].ToString());
            databaseCurrentState.RepeaterSerialNumberMax = ConfigIdentifier.GetMaxEndpointSerialNumber();
            return databaseCurrentState;
        }
        /// <summary>
        /// Snapshot for the M2M adapter. Only for N loading does it read the M2M collector and
        /// endpoint maxima and store the device protocol map ID; every other field keeps its
        /// default.
        /// </summary>
        private DatabaseCurrentState GetDatabaseCurrentStateM2M()
        {
            var databaseCurrentState = new DatabaseCurrentState();
            if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.N)
            {
                databaseCurrentState.MaxM2MCollectorID = ConfigIdentifier.GetMaxCollectorIdM2M();
                databaseCurrentState.M2MDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapM2M(ConfigurationManager.AppSettings["DvcPrtclSrcIdM2M"].ToString(), ConfigurationManager.AppSettings["DvcPrtclSvcNm"].ToString());
                databaseCurrentState.MaxM2MEndPointID = ConfigIdentifier.GetMaxEndpointIdM2M();
            }
            return databaseCurrentState;
        }
        /// <summary>
        /// Snapshot for the DLMS adapter, reading the same DLMS fields as the All snapshot and
        /// nothing else.
        /// </summary>
        private DatabaseCurrentState GetDatabaseCurrentStateDLMS()
        {
            var databaseCurrentState = new DatabaseCurrentState();
            if (UserInputs.TypeOfLoading != EnumNormalization.TypeOfLoadingEnum.HV)
            {
                databaseCurrentState.MaxDLMSMeterId = ConfigIdentifier.GetDLMSMaxMeterId();
                if (databaseCurrentState.MaxDLMSMeterId != 0)
                {
                    databaseCurrentState.DLMSConfigurations = ConfigIdentifier.GetDLMSConfiguration(_userInputs.DlmsDbSettings.GetAppConfigConnectionString());
                    databaseCurrentState.MaxDLMSMeterConfigId = ConfigIdentifier.GetDLMSMaxMeterConfig();
                }
            }
            return databaseCurrentState;
        }

        /// <summary>
        /// Calls the insert for the branch code, then returns the largest service location ID,
        /// treating it as the ID of that row. Each call performs an insert, so every grid row that
        /// is processed leads to one call, even when branch codes repeat.
        /// </summary>
        private int GetServiceLocation(string branchCode)
        {
                ConfigIdentifier.InsServiceLocation(branchCode);
            return ConfigIdentifier.GetMaxServiceLocationId(); 
        }

        #endregion

        #region CancelCommand

        /// <summary>
        /// Always enabled. It only raises RequestClose and has no link to the activity loop in
        /// Start.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new RelayCommand(() => CancelBulkLoader());
                return _cancelCommand;
            }
        }

        private void CancelBulkLoader()
        {
            OnRequestClose();
        }

        #endregion CancelCommand

        /// <summary>
        /// The completion text goes only to the progress list; the tracker file receives just a
        /// line break. The file is opened for appending under the storage location, and
        /// StreamWriter throws if that folder does not exist.
        /// </summary>
        private void Activity_ActivityEnd(ActivityEndEventArgs eventArgs)
        {
            var activityEnd = string.Format("Activity - {0} - Completed at {1}", eventArgs.ActivityName, DateTime.Now.ToString());
            TextWriter tw = new StreamWriter(_userInputs.StorageLocation + "\\ProgressTracker.txt", true);
            UpdateUi(activityEnd);
            tw.WriteLine();
            tw.Close();

        }

        /// <summary>
        /// Shared with the progress page from CreatePages. It is changed only through UpdateUi, so
        /// that every change happens on the UI thread.
        /// </summary>
        public ObservableCollection<string> ProgressText { get; set; }

        /// <summary>
        /// Writes the start line to both the progress list and ProgressTracker.txt, opening the
        /// file for appending on each event and closing it immediately after.
        /// </summary>
        private void Activity_ActivityStart(ActivityStartEventArgs eventArgs)
        {
            
            var activityStart = string.Format("Activity - {0} - Started at {1}", eventArgs.ActivityName, DateTime.Now.ToString());
            TextWriter tw = new StreamWriter( _userInputs.StorageLocation+ "\\ProgressTracker.txt", true);
            UpdateUi(activityStart);
            tw.Write(activityStart);
            tw.WriteLine();
            tw.Close();
        }

        /// <summary>
        /// Activity events arrive on the worker thread, while the bound ObservableCollection must
        /// be changed on the UI thread, so the append is dispatched there.
        /// </summary>
        private void UpdateUi(string progressText)
        {
            DispatchService.Invoke(() => UpdateProgressText(progressText));
            
        }

        private void UpdateProgressText(string progressText)
        {
            ProgressText.Add(progressText);
        }

        #region MovePreviousCommand

        /// <summary>
        /// Enabled only after the first page and only before a load has started, through
        /// CanMoveToPreviousPage.
        /// </summary>
        public ICommand MovePreviousCommand
        {
            get
            {
                if (_movePreviousCommand == null)
                    _movePreviousCommand = new RelayCommand(() => MoveToPreviousPage(), () => CanMoveToPreviousPage);
                return _movePreviousCommand;
            }
        }

        private bool CanMoveToPreviousPage
        {
            get { return 0 < CurrentPageIndex && !(ExecutionInprogress); } 
        }

        /// <summary>
        /// The guard is checked again because the method can be reached while the command's cached
        /// enabled state is stale.
        /// </summary>
        private void MoveToPreviousPage()
        {
            if (CanMoveToPreviousPage)
                CurrentPage = Pages[CurrentPageIndex - 1];
        }

        #endregion // MovePreviousCommand

        #region LoadSettingsCommand

        /// <summary>
        /// Loads inputs from the same relative file that SaveSettingsCommand writes, so the two
        /// round-trip only when the current directory has not changed.
        /// </summary>
        public ICommand LoadSettingsCommand
        {
            get
            {
                if (_loadSettingsCommand == null)
                    _loadSettingsCommand = new RelayCommand(() => LoadUserSettings());
                return _loadSettingsCommand;
            }
        }

        private void LoadUserSettings()
        {
            // This is a fixed relative path, so it resolves against the current directory. On
            // null, the wizard and its pages keep their previous inputs.
            UserInputs = SerializationHelper.Deserialize<UserInputs>("Resources\\UserSettings.blsettings") ?? UserInputs;
            // Every page is handed the new reference, so that their bindings edit the object that
            // Start will read.
            if (UserInputs != null)
                foreach (var page in _pages)
                {
                    page.UserInputs = UserInputs;
                }
        }

        #endregion // LoadSettingsCommand

        #region OpenSettingsCommand
        
        public ICommand OpenSettingsCommand
        {
            get
            {
                if (_openSettingsCommand == null)
                    _openSettingsCommand = new RelayCommand(() => OpenUserSettings());
                return _openSettingsCommand;
            }
        }

        /// <summary>
        /// Shows the open-file dialog on the UI thread through DispatchService and then
        /// deserializes the chosen file on the calling thread. The filename is captured by the
        /// closure and stays empty when nothing is chosen.
        /// </summary>
        private void OpenUserSettings()
        {
            string filename = string.Empty;
            DispatchService.Invoke(() =>
            {
                filename = FileOperationHelper.OpenFile("User Settings files (*.blsettings)|*.blsettings");

            });
            // A cancelled dialog or an unreadable file keeps the previous inputs.
            UserInputs = SerializationHelper.Deserialize<UserInputs>(filename) ?? UserInputs;
            if (UserInputs != null)
                foreach (var page in _pages)
                {
                    page.UserInputs = UserInputs;
                }

        }

        #endregion // OpenSettingsCommand

        #region SaveSettingsCommand

        /// <summary>
        /// Writes the current inputs to the fixed relative settings file read by
        /// LoadSettingsCommand.
        /// </summary>
        public ICommand SaveSettingsCommand
        {
            get
            {
                if (_saveSettingsCommand == null)
                    _saveSettingsCommand = new RelayCommand(() => FileOperationHelper.Save(_userInputs, "Resources\\UserSettings.blsettings"));
                return _saveSettingsCommand;
            }
        }

        #endregion // SaveSettingsCommand

        #region SaveAsSettingsCommand

        /// <summary>
        /// Lets the user choose the target file, using the same .blsettings filter as
        /// OpenSettingsCommand.
        /// </summary>
        public ICommand SaveAsSettingsCommand
        {
            get
            {
                if (_saveAsSettingsCommand == null)
                    _saveAsSettingsCommand = new RelayCommand(() => FileOperationHelper.SaveAs(_userInputs, "User Settings files (*.blsettings)|*.blsettings"));
                return _saveAsSettingsCommand;
            }
        }

        #endregion // SaveAsSettingsCommand

        #region MoveNextCommand

        /// <summary>
        /// Enabled whenever the current page reports that its inputs are valid.
        /// </summary>
        public ICommand MoveNextCommand
        {
            get
            {
                if (_moveNextCommand == null)
                    _moveNextCommand = new RelayCommand(() => MoveToNextPage(), () => CanMoveToNextPage);
                return _moveNextCommand;
            }
        }

        private bool CanMoveToNextPage
        {
            get { return CurrentPage != null && CurrentPage.IsValid(); }
        }

        /// <summary>
        /// Moves forward one page and then performs side effects keyed on the type of the page that
        /// is current afterwards. Those steps also run when the guard fails and the page does not
        /// change. From the last page it raises RequestClose instead. Entering the inputs page
        /// writes the connection strings; entering the summary page writes them again, takes the
        /// database snapshot, builds the summary and validates the grid; entering the progress page
        /// starts the load.
        /// </summary>
        private void MoveToNextPage()
        {
            if (CanMoveToNextPage)
            {
                // CurrentPageIndex is read again on every access, so it reflects the page before
                // the move.
                if (CurrentPageIndex < Pages.Count - 1)
                    CurrentPage = Pages[CurrentPageIndex + 1];
                else
                {
                    OnRequestClose();
                    return;
                }
            }

            //Setting connection string
            if (CurrentPage is InputsViewModel)
            {
                // Connection strings are written as soon as the inputs page is reached, so that
                // anything reading the config from here on sees the settings entered on the
                // earlier pages.
                UpdateConnectionStringInConfig();
            }
            //Setting DB communication
            if (CurrentPage is AdditionalSettingsViewModel)
            {
                // Interval data loading skips the inputs step by recursing once. The inner call
                // moves to the inputs page and writes the connection strings there, and the outer
                // call then finds no further page type to handle. Moving back does not skip, so
                // MovePreviousCommand from the inputs page lands on this page.
                if (UserInputs.TypeOfLoading == EnumNormalization.TypeOfLoadingEnum.IntervalData)
                {
                    MoveToNextPage();
                }
            }

            // Reached on every forward arrival at the summary page. Going back and forward again
            // therefore rewrites the config, takes a new snapshot and rebuilds the summary.
            if (CurrentPage is SummaryViewModel)
            {
                // Written again in case the inputs page changed the settings after they were first
                // saved.
                UpdateConnectionStringInConfig();
                // Each adapter reads its own subset of the database state. An adapter value with
                // no case keeps the previous snapshot.
                switch (UserInputs.TypeOfAdapter)
                {
                    case EnumNormalization.TypeOfAdapterEnum.All:
                        CurrentDbState = GetDatabaseCurrentStateAll();
                        break;
                    case EnumNormalization.TypeOfAdapterEnum.SBS:
                        CurrentDbState = GetDatabaseCurrentStateSBS();
                        break;
                    case EnumNormalization.TypeOfAdapterEnum.M2M:
                        CurrentDbState = GetDatabaseCurrentStateM2M();
                        break;
                    case EnumNormalization.TypeOfAdapterEnum.DLMS:
                        CurrentDbState = GetDatabaseCurrentStateDLMS();
                        break;
                    case EnumNormalization.TypeOfAdapterEnum.CC:
                        CurrentDbState = GetDatabaseCurrentStateCC();
                        break;
                }
                // Needs CurrentDbState from the switch above. The text is then copied onto the
                // summary page, which has its own SummaryText.
                CreateSummary();
                    ((SummaryViewModel)CurrentPage).SummaryText = SummaryText;
                    // An empty result marks the input valid and clears the error; anything else is
                    // shown with an ERROR prefix and marks the input invalid.
                    string IsValidDynamicInput = ValidateDynamicInputs();
                    if (String.IsNullOrEmpty(IsValidDynamicInput))
                    {
                        ((SummaryViewModel) CurrentPage).IsValidInput = true;
                        ((SummaryViewModel) CurrentPage).ErrorText = String.Empty;
                    }
                    else
                    {
                        ((SummaryViewModel) CurrentPage).IsValidInput = false;
                        ((SummaryViewModel) CurrentPage).ErrorText = "ERROR: " + IsValidDynamicInput;
                    }
            }
            else if (CurrentPage is ProgressViewModel)
            {
                // Set before the load starts so that moving back is disabled for the rest of the
                // run. The load runs on a thread pool task that is not awaited, and OnExecute
                // catches and reports Start's exceptions itself.
                ExecutionInprogress = true;
                OnPropertyChanged("CanMoveToPreviousPage");
                //Setting here to prevent move to previous 
                Task.Run(() => OnExecute());
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Raised by OnPropertyChanged for the wizard's own properties, which the view binds to.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // Events

        #region Base Property Change

        /// <summary>
        /// Property names are passed as literal strings, so a renamed property needs its string
        /// updated too, or bindings stop refreshing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
