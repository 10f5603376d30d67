namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    /// <summary>
    /// Represents a base class for all Data formatter used for repeaters activities
    /// </summary>
    public abstract class BaseTableDataFormatterForRepeaters : TableDataFormatter
    {
        /// <summary>
        /// Reference to the parameters used by the concrete Repeaters activity
        /// </summary>
        private RepeatersNormalizationActivityTableFormatterParameters specificParameters;

        /// <summary>
        /// Property indicates parameters used by the concrete Repeaters table data formatter
        /// </summary>
        protected RepeatersNormalizationActivityTableFormatterParameters SpecificParameters
        {
            get { return this.specificParameters; }
            set { this.specificParameters = value; }
        }

        /// <summary>
        /// Constructor, initializes base class data and initializes itself
        /// </summary>
        /// <param name="parameters"></param>
        public BaseTableDataFormatterForRepeaters(RepeatersNormalizationActivityTableFormatterParameters parameters)
            : base(parameters)
        {
            // The same object is also passed to the base class, so both references see the same
            // values.
            this.SpecificParameters = parameters;
        }
    }
}
