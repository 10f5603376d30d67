/*
 * Produces IntervalDataLatestValues rows, three lines per endpoint for channels 0, 1 and 2, each
 * sharing the endpoint ID, a local start time, interval type 9 and a UTC time. It overrides the
 * base formatter's hooks for table name, record format and size, chunk size and column list, and
 * builds each endpoint's text.
 */
using System.Text;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    public class IntrvlDataLatestValuesTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Channel 0 carries the interval count {3}, channel 1 the consumption total {4} and
        /// channel 2 zero.
        /// </summary>
        private string format = "{0},0,{2},{3},9,{1}\r\n{0},1,{2},{4},9,{1}\r\n{0},2,{2},0,9,{1}";

        public IntervalDataTableFormatterParameters ActivitySpecificParameters { get; set; }
        public FileCreationTaskResult Result { get; private set; }

        protected override int RecordSize
        {
            get { return format.Length + SpecifierLength * 3 - 9 + NewLineSize; }
        }

        protected override string TableName
        {
            get { return "IntervalDataLatestValues"; }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return 1000000; }
        }

        protected override string TableDataFormat
        {
            get { return format; }
        }

        public IntrvlDataLatestValuesTableDataFormatter(IntervalDataTableFormatterParameters parameters) : base(parameters)
        {
            ActivitySpecificParameters = parameters;
            Initialize();
        }

        /// <summary>
        /// Both times are 30 minutes before the day after the activity time, and days from
        /// InstallationDate are truncated; 10 days of 15-minute intervals give 10 × 96 = 960, and a
        /// daily value of 12 gives 120 on channel 1.
        /// </summary>
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            var intervalDateTime = ActivitySpecificParameters.ActivityDateTime.AddDays(1);
            var actualNoOfDays = (int)intervalDateTime.Subtract(ActivitySpecificParameters.InstallationDate).TotalDays;
            var totalNoOfIntervals = actualNoOfDays * (1440 / ActivitySpecificParameters.IntervalLength);

            var record = new StringBuilder(string.Format(format, endpointID,
                                                                  intervalDateTime.ToUniversalTime().AddMinutes(-30).ToString(ActivitySpecificParameters.DateTimeFormat),
                                                                  intervalDateTime.AddMinutes(-30).ToString(ActivitySpecificParameters.DateTimeFormat),
                                                                  totalNoOfIntervals,
                                                                  GetEndpointDailyConsumption(endpointID)*actualNoOfDays
                                                                  ));

            return record.ToString();
        }

        /// <summary>
        /// With min 10, max 14 and 3 profiles, rangeSize is 5 and the first modulus 15; endpoint
        /// 1007 gives 1007 % 15 = 2, then 2 % 5 = 2, so 12.
        /// </summary>
        private int GetEndpointDailyConsumption(int endpointID)
        {
            int max = ActivitySpecificParameters.MaxDailyConsumption - ActivitySpecificParameters.MinDailyConsumption;
            int rangeSize = max + 1;
            int loadConsumptionProfileRange = ActivitySpecificParameters.NoOfLoadConsumptionProfile * rangeSize;
            int modValueForProfile = endpointID % loadConsumptionProfileRange % rangeSize;
            int dailyConsumptionValue = modValueForProfile + ActivitySpecificParameters.MinDailyConsumption;
            return dailyConsumptionValue;
        }

        /// <summary>
        /// Fills a missing DataEndDate on the passed parameters object with yesterday's date.
        /// </summary>
        private void Initialize()
        {
            if (!ActivitySpecificParameters.DataEndDate.HasValue)
                ActivitySpecificParameters.DataEndDate = System.DateTime.Now.AddDays(-1).Date;
        }

        /// <summary>
        /// The loader parses the formatted times with these masks, so DateTimeFormat must yield
        /// that shape.
        /// </summary>
        protected override string GetTableColumns()
        {
           string tableColumns = "ENDPOINTID,INTERVALCHANNELNO,INTERVALSTARTDATE DATE 'MM/DD/YYYY HH24:MI',INTERVALVALUE,INTERVALTYPEID,LASTUPDATEUTCTIME"+
                                  "  DATE 'MM/DD/YYYY HH24:MI'";
           return tableColumns;
        }

    }
}
