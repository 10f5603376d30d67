/*
 * Produces one EndpointDeploymentStatistics load row per endpoint: the endpoint ID followed by the
 * same activity date in all twelve date columns. The constructor writes the date into the template
 * once, so each later GetEndpointRecord call only fills in the endpoint ID.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class EndpointDeploymentStatisticsRepeatersTableDataFormatter : TableDataFormatter
    {   
        #region Private Members
        /// <summary>
        /// Holds twelve {1} fields after {0}; once the constructor has run, every {1} holds the
        /// date text and only {0} is left.
        /// </summary>
        string format = "{0},{1},{1},{1},{1},{1},{1},{1},{1},{1},{1},{1},{1}";
        #endregion 

        #region Protected Properties

        protected override int RecordSize
        {
            get
            {               
                // Reads format after the constructor has rewritten it, so the date text is
                // counted. The three characters of the one remaining {0} are swapped for
                // SpecifierLength, the width allowed for the endpoint ID.
                return format.Length + SpecifierLength - 3 + NewLineSize;
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }        

        protected override string TableName
        {
            get
            {
                return "EndpointDeploymentStatistics";
            }
        }

        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        #endregion

        #region Constructor

        public EndpointDeploymentStatisticsRepeatersTableDataFormatter(TableFormatterParameters parameters) :
            base(parameters)
        {
            // Passing "{0}" as the first argument writes that placeholder back unchanged for
            // GetEndpointRecord. Every {1} gets ActivityDateTime formatted with DateTimeFormat.
            format = string.Format(format, "{0}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        #endregion

        #region Protected Methods
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            return string.Format(TableDataFormat, endpointID);
        }

        protected override string GetTableColumns()
        {
            // ENDPOINTID plus twelve DATE columns, matching the thirteen template fields in order.
            string columns =
                "ENDPOINTID,INITIALINSTALLDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "LASTINSTALLDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "INITIALDISCOVEREDDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "LASTDISCOVEREDDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "INITIALNORMALDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "LASTNORMALDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "INITIALRFREGDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "LASTRFREGDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "INITIALINITPUSHDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "LASTINITPUSHDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "INITIALSETWANRESPONSEDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "LASTSETWANRESPONSEDATE  DATE 'MM/DD/YYYY HH24:MI'";

            return columns;
        }


        #endregion 
    }
}
