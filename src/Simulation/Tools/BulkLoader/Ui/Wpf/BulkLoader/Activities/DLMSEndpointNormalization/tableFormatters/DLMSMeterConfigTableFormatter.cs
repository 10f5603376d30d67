/*
 * Writes MeterConfig rows, one per endpoint, each with a new config ID counting up from
 * DLMSMaxMeterConfigId + 1, the endpoint ID, the package ID and fixed remaining values. Data files
 * hold up to 1,000,000 endpoints.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities;
using System;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization.tableFormatters
{
    public class DLMSMeterConfigTableFormatterParameters : TableFormatterParameters
    {
        public int DLMSPackageId { get; set; }
        public int DLMSMaxMeterConfigId { get; set; }
    }

    public class DLMSMeterConfigTableFormatter : TableDataFormatter
    {
        private DLMSMeterConfigTableFormatterParameters ActivitySpecificParameters { get; set; }
        private int CurrentMeterConfig { get; set; }

        private string format = "{1},{0},{2},30,1.4,Gridstream,DLMSLITEADAPTER,10/09/2014  5:55:28,0";

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }


        protected override int RecordSize
        {
            get
            {
                // At base construction the template is still unformatted at 67 characters. That
                // gives 67 + 7 - 3 + 2 = 73 and a BufferSize of 85000 / 73 - 10 = 1154.
                return format.Length + SpecifierLength -3 + NewLineSize;
            }
        }

        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        protected override string TableName
        {
            get
            {
                return "MeterConfig";
            }
        }       

        public DLMSMeterConfigTableFormatter(TableFormatterParameters parameters) : base(parameters) 
        {
            this.ActivitySpecificParameters = parameters as DLMSMeterConfigTableFormatterParameters;
            CurrentMeterConfig = ActivitySpecificParameters.DLMSMaxMeterConfigId;

            // Swaps the first two placeholders and fixes the package ID. The template becomes
            // "{0},{1},<package>,...", with the config ID first and the endpoint ID second,
            // matching the column order.
            format = String.Format(format, "{1}", "{0}", ActivitySpecificParameters.DLMSPackageId);
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // With DLMSMaxMeterConfigId 500, the first endpoint gets 501 and the next 502. The
            // counter runs on across the batches and files of this instance, and the serial number
            // is unused.
            string record = String.Format(TableDataFormat, CurrentMeterConfig+1, endpointID);
            CurrentMeterConfig++;

            return record;
        }

        protected override string GetTableColumns()
        {
            string tableColumns = "METERCONFIGID,METERID,PACKAGEID,LPINTERVALLENGTH,PDUVERSION,PDUNAME,LASTUPDATEDBY,LASTUPDATEDDATE,ISINCONFIGSTATE";

            return tableColumns;
        }
    }
}
