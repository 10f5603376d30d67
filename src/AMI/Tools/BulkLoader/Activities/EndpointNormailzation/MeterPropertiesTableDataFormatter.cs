/*
 * Produces one MeterProperties row per endpoint; the endpoint ID in {0} is the only per-record
 * value. Everything else is fixed at construction. The loading type decides the
 * LOADCONTROLSWITCHSTATUS value, and the three setting IDs fill LCSBASICSTTNGID, LCSTEMPSTTNGID
 * and ENRGYZSTRTTIMESTTNGID.
 */
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class MeterPropertiesActivityTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Type of loading whether HV, LV
        /// </summary>
        public TypeOfLoadingEnum TypeOfLoading { get; set; }
       
        public int LoadControlBasicSettingsID { get; set; }
        
        public int LoadControlTemporarySettingsID { get; set; }
        
        public int EnergizationStartTimeSettingsID { get; set; }
    }
    public class MeterPropertiesTableDataFormatter : TableDataFormatter
    {
        private string format = @"{0},543133310031333631,TECPO Model,1,1,258,1,,LG,,16909060,16909060,16909060,258,258,258,258,1,{4},,,{1},{2},{3},,1,1,1";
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
                // Only one {0} is left after construction, so the size swaps its three characters
                // for SpecifierLength.
                return this.format.Length + SpecifierLength - 3 + NewLineSize;
            }
        }

        protected override string TableName
        {
            get
            {
                return "MeterProperties";
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }
    
        public MeterPropertiesTableDataFormatter(TableFormatterParameters parameters):base(parameters)
        {
            // Parameters of any other type make ap null, and reading TypeOfLoading then throws
            // NullReferenceException.
            MeterPropertiesActivityTableFormatterParameters ap = parameters as MeterPropertiesActivityTableFormatterParameters;
            // The first pass fills only {4}, with 255 for HV and 1 for any other loading type. It
            // writes "{0}" to "{3}" back so those slots survive into the second pass.
            if (ap.TypeOfLoading == TypeOfLoadingEnum.HV)
                format = string.Format(format, "{0}", "{1}", "{2}", "{3}", 255);
            else
                format = string.Format(format, "{0}", "{1}", "{2}", "{3}", 1);

            // The second pass fills the three setting IDs and keeps {0} once more, leaving the
            // endpoint ID as the sole placeholder.
            format = string.Format(format, "{0}", ap.LoadControlBasicSettingsID, ap.LoadControlTemporarySettingsID, ap.EnergizationStartTimeSettingsID);
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
           return string.Format(this.TableDataFormat,endpointID);
        }

        protected override string GetTableColumns()
        {
            return "ENDPOINTID,METERIDNUMBER,METERMODEL,NBRMETERDIGITS,PHASEWIRETYPE,RATEDVOLTAGE,RATEDCURRENT,METERFUNCTION,COSEMLOGICALDEVICE,HDLCSETTING,CURRENTTRANSRATIONUM,VOLTAGETRANSRATIONUM,TRANSRATIONUM,CURRENTTRANSRATIODEN,VOLTAGETRANSRATIODEN,TRANSRATIODEN,MULTFACTOR,MULTFACTORMETHOD,LOADCONTROLSWITCHSTATUS,CUSTOM1,CUSTOM2,LCSBASICSTTNGID,LCSTEMPSTTNGID,ENRGYZSTRTTIMESTTNGID,MLTENRGYZTNSTNGID,SCALARACTIVEENERGYIMP,SCALARACTIVEENERGYEXP,SWITCHSTATEREASON";
        }
    }
}
