/*
 * Writes Meter rows, one per endpoint. Each row holds the endpoint ID as meter ID, "M" plus the
 * serial number as meter number, the serial number itself, the model and map IDs and the activity
 * date. Data files hold up to 1,000,000 endpoints.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities;
using System;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization.tableFormatters
{
    public class DLMSMeterTableDataFormatterParameters : TableFormatterParameters
    {
        public int MeterModelId { get; set; }
        public int MapId { get; set; }
    }

    public class DLMSMeterTableDataFormatter : TableDataFormatter
    {
        private DLMSMeterTableDataFormatterParameters ActivitySpecificParameters { get; set; }
        
        private string format = "{0},M{4},06.30lease_Focus 09.255-08.59,{2},{4},1,DLMSLITEADAPTER,10/09/2014  6:10:30,1,"
                                            +"{3},{1}";

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }


        protected override int RecordSize
        {
            // At base construction the unformatted template is 94 characters. That gives 94 + 14 -
            // 6 + 2 = 104 and a BufferSize of 807.
            get { return format.Length + SpecifierLength * 2-6 + NewLineSize; }
        }       

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "Meter"; }
        }

        public DLMSMeterTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            this.ActivitySpecificParameters = parameters as DLMSMeterTableDataFormatterParameters;

            // Fills in the date (the day part of ActivityDateTime in DateTimeFormat), the model ID
            // and the map ID once, and turns {4} into {1}. This leaves {0} for the endpoint ID and
            // {1} for the serial number.
            format = String.Format(format, "{0}", parameters.ActivityDateTime.Date.ToString(parameters.DateTimeFormat), 
                                            ActivitySpecificParameters.MeterModelId,ActivitySpecificParameters.MapId,"{1}");
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // Endpoint 7 with serial 1007 yields a row starting "7,M1007," that also holds 1007 as
            // ENDPOINTSERIALNO.
            return String.Format(TableDataFormat, endpointID, serialNumber);
        }

        protected override string GetTableColumns()
        {
            string tableColumns = "METERID,METERNO,FIRMWAREVERSION,METERMODELID,ENDPOINTSERIALNO,ISUSABLE,LASTUPDATEDBY,LASTUPDATEDDATE,ISINITPUSHRCVD,MAPID,INITPUSHDATETIME";

            return tableColumns;
        }
    }
}
