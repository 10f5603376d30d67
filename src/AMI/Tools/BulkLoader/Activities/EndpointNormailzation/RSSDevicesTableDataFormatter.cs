/*
 * Produces one RSSDevices row per endpoint, using the endpoint ID as both RSSDEVICEID and
 * ENDPOINTID. A fixed status code and the activity date, as LASTSTATUSCHANGED, are baked in by the
 * constructor.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class RSSDevicesTableDataFormatter : TableDataFormatter
    {
        private string format = @"{0},{0},0,,27,{1},0,0,,,,";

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
                // Two {0} placeholders remain after construction, and each is counted as
                // SpecifierLength characters rather than three.
                return this.format.Length + SpecifierLength * 2 - 6 + NewLineSize;
            }
        }

        protected override string TableName
        {
            get
            {
                return "RSSDevices";
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }
               
        public RSSDevicesTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            format = string.Format(format,"{0}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // One argument is enough because both {0} slots take the same value.
            return string.Format(this.TableDataFormat, endpointID);
        }

        protected override string GetTableColumns()
        {
            return "RSSDEVICEID,ENDPOINTID,PENDINGCOMMAND,COMMANDLOGID,STATUSCODEID,LASTSTATUSCHANGED DATE 'MM/DD/YYYY HH24:MI',ARMED,TRANSMITAFTERDISCONNECT,ARMOPTIONS,VTENABLED,CTENABLED";
        }

        
    }
}
