/*
 * Writes one Collectors row per collector from a template whose constants are fixed in the
 * constructor. Only the collector ID varies: it fills COLLECTORID and, prefixed with SBS, the
 * NAME, NOTES and CONFIRMEDNAME fields.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class CollectorsTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        #region Constructor
        public CollectorsTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters) :
            base(parameters)
        {
            // Re-emits {0} for the per-record collector ID and maps the template's {2} (the
            // CLTRAPPEDPTID field) to {1}, which GetEndpointRecordForCollector fills with an empty
            // string; every other placeholder becomes a constant shared by all rows.
            format = string.Format(format, "{0}", "203.0.113.250",
                "{1}", "T1C01400FA0250", "5550100004", "A00001", "1234560005", "CAF0000000005");
        }
        #endregion

        #region Fields
        string format = "{0},1,SBS{0},SBS{0},13,0,3363960,SBS{0},11,,{1},0,4,0,,3,1200,,,{2},,0,,,07/01/2014,{3},{4},{5},{6},{7},1,";
        #endregion

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "Collectors"; }
        }

        protected override int RecordSize
        {
            get
            {
                // Estimate allowing SpecifierLength characters for each of three three-character
                // placeholders, plus the line break.
                return format.Length + SpecifierLength * 3 - 9 + NewLineSize;
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return 1000000; }
        }

        #endregion

        #region Methods
        protected override string GetEndpointRecordForCollector(int collectorID, int collectorIndex)
        {
            // Collector 102 gives a row starting "102,1,SBS102,SBS102,13".
            return String.Format(TableDataFormat, collectorID, String.Empty);
        }

        protected override string GetTableColumns()
        {
            // Column order matches the template's comma positions; DATEOFMNFCTRRDT is read with a
            // 'MM/DD/YYYY' mask.
            string columns = "COLLECTORID,ORGANIZATIONID,NAME,NOTES,STATUSCODEID,ARCHIVE,TIMEZONECODE,CONFIRMEDNAME,COLLECTORTYPEID,GPSLOCATIONID,IPADDRESS,PORT,COLLECTORCOMMANDMODELTYPEID,AUTDCOMMANDSPENDING," +
                "DIRECTIONS,COMMUNICATIONTYPEID,AUTDTIMEOUTSECONDS,ZIPCODE,SGMNTGROUPID,CLTRAPPEDPTID,CLTRSUBTYPID,ISGAP,ONBATTERYBACKUP,ONBATTERYBACKUPTIMESTAMP,DATEOFMNFCTRRDT " +
                " DATE 'MM/DD/YYYY',SECIDNTY,WANPHONENUMBER,CRBRANCHCODE,PLANNUMBER,THRDPTYSYSIDNTY,COMMODULEENABLED,LASTCFGCHANGEUTCDTM";

            return columns;
        }
        #endregion Methods
    }
}
