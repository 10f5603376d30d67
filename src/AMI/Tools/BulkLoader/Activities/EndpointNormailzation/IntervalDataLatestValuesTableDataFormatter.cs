/*
 * Writes three IntervalDataLatestValues rows per endpoint, for interval channels 0, 1 and 2. Each
 * row carries the same type value and the activity date as LASTUPDATEUTCTIME. The constructor
 * bakes the date in, so each record needs only the endpoint ID.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class IntervalDataLatestValuesTableDataFormatter : TableDataFormatter
    {
        protected override string TableDataFormat
        {
            get
            {
                return this.format;
            }
        }

        protected override int RecordSize
        {
            get
            {
                // Three {0} placeholders remain, one per row, and each is counted as
                // SpecifierLength characters instead of three.
                return this.format.Length + SpecifierLength * 3 - 9 + NewLineSize;
            }
        }

        protected override string TableName
        {
            get
            {
                return "IntervalDataLatestValues";
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }

        /// <summary>
        /// The rows are joined by \r\n inside the template, so one record spans three lines.
        /// </summary>
        private string format= "{0},0,,,9,{1}\r\n" +
"{0},1,,,9,{1}\r\n" +
"{0},2,,,9,{1}";
        public IntervalDataLatestValuesTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            format = string.Format(format,"{0}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            return string.Format(this.TableDataFormat, endpointID);
        }

        protected override string GetTableColumns()
        {
            return "ENDPOINTID,INTERVALCHANNELNO,INTERVALSTARTDATE,INTERVALVALUE,INTERVALTYPEID,LASTUPDATEUTCTIME  DATE 'MM/DD/YYYY HH24:MI'";
        }
    }
}
