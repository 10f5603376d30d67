/*
 * Holds the wizard's user settings: database settings per store, device counts, a selective-insert
 * list and the chosen loading and adapter types. Every setter for a device count or for
 * MinSerialNumber recomputes MaxSerialNumber and raises PropertyChanged for it. The result is the
 * last serial number of a block that starts at MinSerialNumber. TypeOfLoading and TypeOfAdapter
 * raise notifications for themselves. All other properties, including the count properties
 * themselves, raise none, so bound views see only those three names change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using PrireVik.Simulation.Tools.BulkLoader.Uploader;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model
{
    /// <summary>
    /// One row of per-target selections: an All flag plus one string per target; UserInputs keeps a
    /// list of these rows.
    /// </summary>
    public class SelectiveInsert
    {
        public bool All { get; set; }
        public string CC { get; set; }
        public string DLMS { get; set; }
        public string SBS { get; set; }
        public string M2M { get; set; }
        public string KeyCache { get; set; }
        public string SPUSim { get; set; }
    }
    public class UserInputs : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the properties whose setters either recompute MaxSerialNumber or
        /// raise a notification.
        /// </summary>
        private int _m2mMetersCount;
        private int _hvMetersCount;
        private int _minSerialNumber;
        private int _sbsCollectors;
        private int _sbsMetersCount;
        private int _repeatersCount;
        private EnumNormalization.TypeOfLoadingEnum _typeOfLoading;
        private EnumNormalization.TypeOfAdapterEnum _typeOfAdapter;

        public AdditionalSettings AdditionalSettings { get; set; }
        public DbSettings DbSettings { get; set; }
        public DbSettings DlmsDbSettings { get; set; }
        public int DlmsMeterModel { get; set; }
        public List<DynamicInputs> DynamicInputs { get; set; }
        public List<SelectiveInsert> SelectiveInsert { get; set; }
        public DbSettings KeyCacheDbSettings { get; set; }
        public DbSettings M2MDbSettings { get; set; }
        /// <summary>
        /// Recomputes MaxSerialNumber but raises no change event for M2MMetersCount itself; the
        /// other count setters below behave the same way.
        /// </summary>
        public int M2MMetersCount
        {
            get { return _m2mMetersCount; }
            set
            {
                _m2mMetersCount = value;
                UpdateMaxSerialNumber();
            }
        }
        public int HVMetersCount
        {
            get { return _hvMetersCount; }
            set
            {
                _hvMetersCount = value;
                UpdateMaxSerialNumber();
            }
        }
        /// <summary>
        /// Derived by UpdateMaxSerialNumber. A value assigned here directly raises no notification
        /// and is overwritten on the next change to any count or to MinSerialNumber.
        /// </summary>
        public int MaxSerialNumber { get; set; }
        public int MinSerialNumber
        {
            get { return _minSerialNumber; }
            set
            {
                _minSerialNumber = value;
                UpdateMaxSerialNumber();
            }
        }
        public int NoOfLPDays { get; set; }
        public int NoOfEndpointsInterval { get; set; }
        public int SBSCollectors
        {
            get { return _sbsCollectors; }
            set
            {
                _sbsCollectors = value;
                UpdateMaxSerialNumber();
            }
        }
        public int RepeatersCount
        {
            get { return _repeatersCount; }
            set
            {
                _repeatersCount = value;
                UpdateMaxSerialNumber();
            }
        }
        public DbSettings SBSDbSettings { get; set; }
        public int SBSMetersCount
        {
            get { return _sbsMetersCount; }
            set
            {
                _sbsMetersCount = value;
                UpdateMaxSerialNumber();
            }
        }
        public int SBSMetersPerSBSCollector { get; set; }
        public SqlDbSettings SPUSimDBsettings { get; set; }
        public string StorageLocation { get; set; }
        public EnumNormalization.TypeOfLoadingEnum TypeOfLoading
        {
            get { return _typeOfLoading; }
            set
            {
                _typeOfLoading = value;
                OnPropertyChanged("TypeOfLoading");
            }
        }
        public EnumNormalization.TypeOfAdapterEnum TypeOfAdapter
        {
            get { return _typeOfAdapter; }
            set
            {
                _typeOfAdapter = value;
                OnPropertyChanged("TypeOfAdapter");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local so an unsubscription between the null check and the call
        /// cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each SBS collector takes two serials and every other device takes one; the -1 makes the
        /// range inclusive. Example: Min 1000, SBS meters 10, collectors 2, M2M 5, repeaters 3, HV
        /// 0 gives 1000+10+4+5+3+0-1 = 1021, so 1000..1021 covers 22 serials. With every count zero
        /// the result is Min-1.
        /// </summary>
        private void UpdateMaxSerialNumber()
        {
            MaxSerialNumber = _minSerialNumber + SBSMetersCount + (SBSCollectors*2) + M2MMetersCount +
                              RepeatersCount + HVMetersCount - 1;
            OnPropertyChanged("MaxSerialNumber");
        }
    }

}
