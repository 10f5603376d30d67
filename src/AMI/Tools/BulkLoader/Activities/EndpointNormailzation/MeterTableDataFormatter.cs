/*
 * Builds Meters rows, one per endpoint, with METERID set to the endpoint ID and a meter number
 * derived from the serial number. The constructor fixes the activity day, with its time part
 * dropped, into LASTMETERPRGDTM and the service location ID into SERVICELOCATIONID, leaving {0}
 * and {1}. For HV loading it also prepares a second template without the M prefix.
 * GetEndpointRecord picks a template by the same stored loading type.
 */
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class MetersTableFormatterParameters : TableFormatterParameters
    {
        public int ServiceLocationID { get; set; }

        public TypeOfLoadingEnum TypeOfLoading { get; set; }
    }

    public class MeterTableDataFormatter : TableDataFormatter
    {
        private TypeOfLoadingEnum typeOfLoading;
        /// <summary>
        /// METERNO is "M" plus the decimal serial number, so serial 42 gives M42. The constructor
        /// turns {3} into {1}.
        /// </summary>
        private string format = @"{0},1,M{3},,,,0,,,,1,,,,,,,{2},,,,,,,06.30lease_Focus,543133310031333631,{1},,,0";
        /// <summary>
        /// This template is formatted only when TypeOfLoading is HV and read only on that path in
        /// GetEndpointRecord, so both places must test the same stored value.
        /// </summary>
        private string formatHV = @"{0},1,{3},,,,0,,,,1,,,,,,,{2},,,,,,,06.30lease_Focus,543133310031333631,{1},,,0";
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
                return this.format.Length + SpecifierLength * 3 - 9 + NewLineSize;
            }
        }

        protected override string TableName
        {
            get
            {
                return "Meters";
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }

        public MeterTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            this.BufferSize = 800;
            MetersTableFormatterParameters meterTableFormatterParamters = parameters as MetersTableFormatterParameters;
            format = string.Format(format, "{0}",parameters.ActivityDateTime.Date.ToString(parameters.DateTimeFormat), meterTableFormatterParamters.ServiceLocationID, "{1}");
            this.typeOfLoading = meterTableFormatterParamters.TypeOfLoading;
            if(this.typeOfLoading==TypeOfLoadingEnum.HV)
                formatHV = string.Format(formatHV, "{0}", parameters.ActivityDateTime.Date.ToString(parameters.DateTimeFormat), meterTableFormatterParamters.ServiceLocationID, "{1}");
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            if(this.typeOfLoading==TypeOfLoadingEnum.HV)
            {
                // The HV meter number uses the clock's current year, not the activity date. It is
                // "T7", then the year, then the serial in uppercase hex padded to eight digits;
                // serial 255 gives T7, the year and 000000FF.
                string year = "T7" + System.DateTime.Now.Year.ToString();
                string hexMeterNo = serialNumber.ToString("X");
                hexMeterNo = hexMeterNo.PadLeft(8, '0');
                return string.Format(formatHV,
                                 endpointID, year+hexMeterNo);
            }
            else
                return string.Format(this.TableDataFormat, endpointID, serialNumber);
        }

        protected override string GetTableColumns()
        {
            return "METERID,ORGANIZATIONID,METERNO,SERIALNUMBER,SEALNUMBER,SEALNUMBER2,ARCHIVE,BILLINGCYCLEID,MAPLOCATIONID,MSOBJECTID,METERTYPEID,MULTIPLIER,DEMANDMULTIPLIER,CONNECTIVITYCHANGEDDATE,CUSTOMEROUTAGEDATE,SUBSTATIONCODEID,CUSTOMERID,SERVICELOCATIONID,CUSTOM1,CUSTOM2,LINESECTIONID,FORM,BASE,CLASS,FIRMWAREVERSION,ANSIIDNTYCD,LASTMETERPRGDTM DATE 'MM/DD/YYYY HH24:MI',UNITOFMEASURE,GASMTRCNSTNTRT,METERPGMCD";
        }
    }
}
