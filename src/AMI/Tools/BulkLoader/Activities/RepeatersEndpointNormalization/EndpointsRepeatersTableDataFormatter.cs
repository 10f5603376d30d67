/*
 * Builds Endpoints table rows for repeater endpoints. The constructor formats the per-activity
 * constants (date, configuration group, endpoint model, hardware model, endpoint type) into the
 * long template once and renumbers the per-row placeholders to {0} through {4}. Each
 * GetEndpointRecord call then fills in the endpoint ID and serial number. It also fills a
 * collector ID taken in rotation from the configured range and IP values that depend on
 * EndpointNPLType. The rotation counter lives on the instance, so the collector a row gets depends
 * on how many rows this formatter has already produced.
 */
using System;


using System.Linq;




namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class EndpointsRepeatersTableDataFormatter : TableDataFormatter
    {   
        #region Private Members
        /// <summary>
        /// After both formatting passes, the first six fields are ENDPOINTID, SERIALNUMBER,
        /// ENDPOINTTYPEID, METERID, STATUSCODEID and SPUID. So the endpoint ID is written both as
        /// endpoint and as meter ID, and the collector ID lands in SPUID.
        /// </summary>
        string format = "{0},{8},{7},{0},8,{6},,,0,0,7.2,0,6,6/5/2013,{1},0,,,1,{2},0,0,{1},0,,,,,,,,{3},,0,,-1,{2},,0,0,0,0,0,0,,,0,0,,,,1/1/2004,0,{4},,0,0,0,1,0,0,0,0,0,0,1,09.255-08.59,,0,,{1},0,0,0,0,0,0,,1002,,,,0,0,0,0,0,{9},,,,{5},,";

        private EndpointsActivityRepeatersTableFormatterParameters ActivitySpecificParameters { get; set; }

        private int TotalCollectors { get; set; }

        /// <summary>
        /// Number of records produced so far; it drives the collector rotation.
        /// </summary>
        private int CollectorsCount { get; set; }

        #endregion 

        #region Protected Properties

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
                return format.Length + 32 - 12 + NewLineSize;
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
                return "Endpoints";
            }
        }

        #endregion

        #region Constructor

        public EndpointsRepeatersTableDataFormatter(TableFormatterParameters parameters) :
            base(parameters)
        {
            // Requires the endpoints subtype; any other parameters type leaves this null, and the
            // next line throws NullReferenceException.
            ActivitySpecificParameters = parameters as EndpointsActivityRepeatersTableFormatterParameters;
            
            // An inclusive count: Min 100 and Max 102 give 3, so rows get collectors 100, 101,
            // 102, 100 and so on. If Max is one below Min this is 0, and GetEndpointRecord throws
            // DivideByZeroException.
            TotalCollectors = ActivitySpecificParameters.MaximumCollectorID - ActivitySpecificParameters.MinimumCollectorID + 1;

            // Constants are written now, while the template's {0}, {5}, {6}, {8} and {9} become
            // {0}, {1}, {2}, {3} and {4}. GetEndpointRecord fills those with the endpoint ID, IPv6
            // text, collector ID, serial number and numeric IPv4 value.
            format = string.Format(format,
                                   "{0}",
                                   ActivitySpecificParameters.ActivityDateTime.ToString(parameters.DateTimeFormat),
                                   ActivitySpecificParameters.ConfigurationGroupID,
                                   ActivitySpecificParameters.EndpointModelID,
                                   ActivitySpecificParameters.HWModelID,
                                   "{1}",
                                   "{2}",
                                   ActivitySpecificParameters.EndpointTypeID,
                                   "{3}",
                                   "{4}");
        }

        #endregion

        #region Protected Methods
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // Each call takes the next collector ID starting at MinimumCollectorID, so the first
            // row gets Minimum, the second Minimum + 1, and so on, wrapping back to Minimum after
            // TotalCollectors rows.
            int collectorID = CollectorsCount % TotalCollectors + ActivitySpecificParameters.MinimumCollectorID;
            
            CollectorsCount++;

            // Only M2M endpoints get a numeric IPv4 value. For other types this is null, which
            // string.Format writes as an empty field.
            string ipAddress = ActivitySpecificParameters.EndpointNPLType == EndpointNPLType.M2M ? GetIPAddrNum(ActivitySpecificParameters.IPAddress).ToString() : null;

            // M2M endpoints reuse the configured address text unchanged. Other types get an
            // address from the helper, based on the configured address, the serial number and this
            // row's collector ID.
            string ipV6Address = ActivitySpecificParameters.EndpointNPLType == EndpointNPLType.M2M ?
                ActivitySpecificParameters.IPAddress : 
                PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper.IpAddressHelper.GetIPV6Address(ActivitySpecificParameters.IPAddress, serialNumber, collectorID);

            return string.Format(TableDataFormat, endpointID, ipV6Address, collectorID, serialNumber, ipAddress);
        }

        public static long GetIPAddrNum(string ipAddr)
        {
            
            System.Net.IPAddress ipv4Address;

            if (System.Net.IPAddress.TryParse(ipAddr, out ipv4Address))
            {
                if (ipv4Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    byte[] addressBytes = ipv4Address.GetAddressBytes();

                    Array.Reverse(addressBytes);       // flip big-endian(network order) to little-endian

                    return BitConverter.ToUInt32(addressBytes, 0);

                }
            }

            return 0;
        }

        protected override string GetTableColumns()
        {
            // Fields are positional, so this order must follow the template's field order.
            string columns =
                "ENDPOINTID,SERIALNUMBER,ENDPOINTTYPEID,METERID,"
                         + "STATUSCODEID,SPUID,PREVSPUID,FIRMWAREID,INPUTSELECT,"
                         + "CHANNEL,KH,INITIALKWH,NUMDIGITS,FIRSTPROGRAMDATE DATE 'MM/DD/YYYY',"
                         + "LASTPROGRAMDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "RECONFIGMASK,"
                         + "RECONFIGDATE,"
                         + "NOTES,ORGANIZATIONID,"
                         + "CONFIGURATIONGROUPID,ARCHIVE, "
                         + "RECONFIGRETRIES,LASTSTATUSCHANGED  DATE 'MM/DD/YYYY HH24:MI',"
                         + "GOODPACKETCOUNT,LASTGOODPACKET,DEMANDRESET,"
                         + "LASTRESETDAY,METERGROUPCRC,LOWSIGNALSTART,"
                         + "LASTBILLABLEREAD,USAGEVIOLATIONDATE,ENDPOINTMODELID,"
                         + "HEALTHSTART,CONFIGURATIONENABLED,FOUNDDATE,FINDTARGET,LASTCONFIRMEDCNFGGROUPID,"
                         + "RECONFIGCOMMANDSSENTDATE,"
                         + "NEEDRECONFIGURATION,RECONFIGTYPEID,"
                         + "FREQASSIGNSENDCOUNT,SKIPFINDDETECTION,"
                         + "NEEDSINITIALASYNCREQUEST,"
                         + "DEMANDRESETPENDING,ASYNCREADINGDATE,"
                         + "ASYNCREQUESTPACKETDEFINITIONID,DETENT,"
                         + "SETMUSERIALNUMBERS,ZEROUSAGEDATE,DEMANDRESETFAILURE,"
                         + "DEMANDRESETGROUPID,NOTLOGGINGEXCLUSIONDATE  DATE 'MM/DD/YYYY',"



                         + "SERIALNUMBERINVALID,HWMODELID,SUSPECTOUTAGEDATE,NETMETERINGENABLED,ROLLINGKWENABLED,"
                         + "SENDPEAKSETTINGS,SERIALNUMBERGROUPID,NEEDSTOU12INITIALASYNCREQUEST,NEEDSTOU34INITIALASYNCREQUEST,FINDPRIORITY,"
                         + "NEEDSZMETARIFFINITIALASYNCREQ,TOUMODECONFIRMATIONPENDING,SENDINTERVALDATA,SENDSETGROUPS,FIRMWAREVERSION,ZIGBEEFIRMWAREVERSION,"
                         + "NEEDSINITIALREADASYNCREQUEST,FAILEDWORKFLOWTYPEID,LASTPACKETRECEIVED DATE 'MM/DD/YYYY HH24:MI',SENDSETSEQUENCEBP,SENDSETCALENDAR,"
                         + "SENDSETINTERVALCONFIG,SECNEEDCONFIGURATION,SECCONFIGURATIONENABLED,SECCONFIGRETRIES,SECRECONFIGCOMMANDSSENTDATE,"
                         + "LASTEVENTTYPEID,SECURITYSTATUSCODEID,SECURITYCNFGRETRYQT,DEMANDRESETBILLINGCYCLEID,"
                         + "SENDSETLCOTIMES,SENDSETSDOCONFIG,SENDSWITCHCONFIGCMD,SENDSETSEQUENCEHAN,HANENABLED,IPADDR,SCHDDRSTATE,SCHDDRRTRYCNT,SCHDDRCMDSNDDTM,"
                         + "IPADDRV6,NUMDIGITSCHNLTWO";

            

            return columns;
        }

        #endregion 
    }


    
}
