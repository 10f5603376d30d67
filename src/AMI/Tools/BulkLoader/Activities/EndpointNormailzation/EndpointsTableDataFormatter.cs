/*
 * Produces Endpoints table text, one comma-separated row per endpoint, with fields in
 * GetTableColumns order. The constructor fills every fixed slot of the template: the activity date
 * and the configuration-group, endpoint-model, HW-model and endpoint-type IDs. It also renumbers
 * the per-record slots to {0} to {4}. GetEndpointRecord then supplies the endpoint ID, IPv6 text,
 * collector ID, serial number and IPv4 number, choosing collectors round-robin by serial number.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class EndpointsTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Before construction, {0} fills ENDPOINTID and METERID, {8} SERIALNUMBER, {6} SPUID, {9}
        /// IPADDR and {5} IPADDRV6. The constructor turns these into {0}, {3}, {2}, {4} and {1}.
        /// </summary>
        private string format = @"{0},{8},{7},{0},8,{6},,,0,0,7.2,0,6,6/5/2013,{1},0,,,1,{2},0,0,{1},0,,,,,,,,{3},,0,,-1,{2},,0,0,0,0,0,0,,,0,0,,,,1/1/2004,0,{4},,0,0,0,1,0,0,0,0,0,0,1,09.255-08.59,,0,,{1},0,0,0,0,0,0,,1002,,,,0,0,0,0,0,{9},,,,{5},,,1";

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
                return this.format.Length + 32 - 12 + NewLineSize;
            }
        }

        protected override string TableDataFormat
        {
            get
            {
                return this.format;
            }
        }

        protected override string TableName
        {
            get
            {
                return "Endpoints";
            }
        }

        private EndpointsActivityTableFormatterParameters ActivitySpecificParameters { get; set; }
        /// <summary>
        /// MaximumCollectorID must be at least MinimumCollectorID. If it is one less, this is zero
        /// and the modulo in GetEndpointRecord throws DivideByZeroException.
        /// </summary>
        private int TotalCollectors { get; set; }

        public EndpointsTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            // Any other parameter type makes this null, and the next line then throws
            // NullReferenceException.
            this.ActivitySpecificParameters = parameters as EndpointsActivityTableFormatterParameters;
            this.TotalCollectors = this.ActivitySpecificParameters.MaximumCollectorID - this.ActivitySpecificParameters.MinimumCollectorID + 1;
            // Passing placeholder text as arguments writes those placeholders back, so after this
            // call only the five per-record slots remain for string.Format.
            this.format = string.Format(this.format, "{0}", ActivitySpecificParameters.ActivityDateTime.ToString(parameters.DateTimeFormat), this.ActivitySpecificParameters.ConfigurationGroupID,
                                                                                 this.ActivitySpecificParameters.EndpointModelID,
                                                                                 this.ActivitySpecificParameters.HWModelID,
                                                                                 "{1}","{2}",
                                                                                this.ActivitySpecificParameters.EndpointTypeID,"{3}","{4}");
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // Round-robin over the inclusive range: IDs 10 to 12 give three collectors, so serial
            // 7 maps to 7 % 3 + 10 = 11 and serial 9 maps to 10.
            int collectorId = (serialNumber % this.TotalCollectors) + this.ActivitySpecificParameters.MinimumCollectorID;
            // M2M endpoints put the address as a number in IPADDR and as given in IPADDRV6. Other
            // types leave IPADDR empty, since string.Format writes null as empty, and get a
            // per-endpoint IPv6 value built from the serial number and collector.
            string ipAddressV4 = this.ActivitySpecificParameters.EndpointNPLType == EndpointNPLType.M2M ? GetIPAddrNum(this.ActivitySpecificParameters.IPAddress).ToString() : null;
            string ipAddressV6 = this.ActivitySpecificParameters.EndpointNPLType == EndpointNPLType.M2M? this.ActivitySpecificParameters.IPAddress  : PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper.IpAddressHelper.GetIPV6Address(this.ActivitySpecificParameters.IPAddress, serialNumber, collectorId);

            return string.Format(this.TableDataFormat, endpointID,  ipAddressV6 , collectorId, serialNumber, ipAddressV4);
        }

        public static long GetIPAddrNum(string ipAddr)
        {
            System.Net.IPAddress ip;

            if(System.Net.IPAddress.TryParse(ipAddr,out ip) && ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                byte[] ipbytes = ip.GetAddressBytes();
                // Address bytes come in network order; reversing them lets BitConverter, which
                // reads in machine order, return the big-endian value on little-endian hosts. For
                // example, bytes 0,0,1,5 become 5,1,0,0 and read as 261. Text that does not parse,
                // or is IPv6, yields 0.
                System.Array.Reverse(ipbytes);
                return System.BitConverter.ToUInt32(ipbytes, 0);
            }
            return 0;
        }                                                                                                     

        protected override string GetTableColumns()
        {
            // Columns must be listed in the same order as the template's fields, because each
            // record maps onto them by position.
            return "ENDPOINTID,SERIALNUMBER,ENDPOINTTYPEID,METERID,STATUSCODEID,SPUID,PREVSPUID,FIRMWAREID,INPUTSELECT,CHANNEL,KH,INITIALKWH,NUMDIGITS,FIRSTPROGRAMDATE DATE 'MM/DD/YYYY',LASTPROGRAMDATE DATE 'MM/DD/YYYY HH24:MI',RECONFIGMASK,RECONFIGDATE,NOTES,ORGANIZATIONID,CONFIGURATIONGROUPID,ARCHIVE,RECONFIGRETRIES,LASTSTATUSCHANGED  DATE 'MM/DD/YYYY HH24:MI',GOODPACKETCOUNT,LASTGOODPACKET,DEMANDRESET,LASTRESETDAY,METERGROUPCRC,LOWSIGNALSTART,LASTBILLABLEREAD,USAGEVIOLATIONDATE,ENDPOINTMODELID,HEALTHSTART,CONFIGURATIONENABLED,FOUNDDATE,FINDTARGET,LASTCONFIRMEDCNFGGROUPID,RECONFIGCOMMANDSSENTDATE,NEEDRECONFIGURATION,RECONFIGTYPEID,FREQASSIGNSENDCOUNT,SKIPFINDDETECTION,NEEDSINITIALASYNCREQUEST,DEMANDRESETPENDING,ASYNCREADINGDATE,ASYNCREQUESTPACKETDEFINITIONID,DETENT,SETMUSERIALNUMBERS,ZEROUSAGEDATE,DEMANDRESETFAILURE,DEMANDRESETGROUPID,NOTLOGGINGEXCLUSIONDATE  DATE 'MM/DD/YYYY',SERIALNUMBERINVALID,HWMODELID,SUSPECTOUTAGEDATE,NETMETERINGENABLED,ROLLINGKWENABLED,SENDPEAKSETTINGS,SERIALNUMBERGROUPID,NEEDSTOU12INITIALASYNCREQUEST,NEEDSTOU34INITIALASYNCREQUEST,FINDPRIORITY,NEEDSZMETARIFFINITIALASYNCREQ,TOUMODECONFIRMATIONPENDING,SENDINTERVALDATA,SENDSETGROUPS,FIRMWAREVERSION,ZIGBEEFIRMWAREVERSION,NEEDSINITIALREADASYNCREQUEST,FAILEDWORKFLOWTYPEID,LASTPACKETRECEIVED DATE 'MM/DD/YYYY HH24:MI',SENDSETSEQUENCEBP,SENDSETCALENDAR,SENDSETINTERVALCONFIG,SECNEEDCONFIGURATION,SECCONFIGURATIONENABLED,SECCONFIGRETRIES,SECRECONFIGCOMMANDSSENTDATE,LASTEVENTTYPEID,SECURITYSTATUSCODEID,SECURITYCNFGRETRYQT,DEMANDRESETBILLINGCYCLEID,SENDSETLCOTIMES,SENDSETSDOCONFIG,SENDSWITCHCONFIGCMD,SENDSETSEQUENCEHAN,HANENABLED,IPADDR,SCHDDRSTATE,SCHDDRRTRYCNT,SCHDDRCMDSNDDTM,IPADDRV6,NUMDIGITSCHNLTWO,LASTCFGCHANGEUTCDTM,TENANTID";
        }
    }
}
