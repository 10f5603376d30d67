using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PrireVik.AMI.Tools.BulkLoader.Activities;


namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    /// <summary>
    /// Formats simulated interval readings as three fixed-width lines per interval (channels 0, 1
    /// and 2) and writes the matching loader control file at construction.
    /// </summary>
    public class IntervalDataTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Shared by all instances and never reseeded, so generated profiles differ on every run.
        /// </summary>
        private static readonly Random random = new Random();
        /// <summary>
        /// One per formatter, as its profiles and dates are its own; holds each finished day text with "{0}" still unfilled, so
        /// one cached text can serve many endpoints.
        /// </summary>
        private Hashtable EndpointsDataCache = new Hashtable();
        #region Properties

        
        private int recordSize = 0;
        private int noOfEndpointPerFileChunk = 0;
        private IntervalDataTableFormatterParameters taskSpecificParameters;
        /// <summary>
        /// Task specific Parameters
        /// </summary>
        public IntervalDataTableFormatterParameters TaskSpecificParameters
        {
            get { return taskSpecificParameters; }
            set { taskSpecificParameters = value; }
        }

        private FileCreationTaskResult result;
        /// <summary>
        /// Returns File Generation result
        /// </summary>
        public FileCreationTaskResult Result
        {
            get { return result; }
            private set { result = value; }
        }

   
        private string recordNumberRecordFormat;

        private string RecordNumberRecordFormat
        {
            get { return recordNumberRecordFormat; }
            set { recordNumberRecordFormat = value; }
        }

        private string kWhPositiveRecordFormat;

        private string KWhPositiveRecordFormat
        {
            get { return kWhPositiveRecordFormat; }
            set { kWhPositiveRecordFormat = value; }
        }


        private string kWhNegativeRecordFormat;

        private string KWhNegativeRecordFormat
        {
            get { return kWhNegativeRecordFormat; }
            set { kWhNegativeRecordFormat = value; }
        }


        private string dateTimeFormat;

        private string DateTimeFormat
        {
            get { return dateTimeFormat; }
            set { dateTimeFormat = value; }
        }

        protected override string TableName
        {
            get { return "IntervalData"; }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return noOfEndpointPerFileChunk; }
        }

        protected override int RecordSize
        {
            get { return recordSize; }
        }

        protected override string TableDataFormat
        {
            get { return format; }
        }

        private double[][] consumptionVariants;

        private double[][] ConsumptionVariants
        {
            get { return consumptionVariants; }
            set { consumptionVariants = value; }
        }

        /// <summary>
        /// Escaping is doubled because this text goes through string.Format twice: once to fix the
        /// digit widths, then once per interval, leaving "{0}" for the endpoint id. Initialize
        /// replaces this value.
        /// </summary>
        private string format = "{{{{0:d{0}}}}} {{{{0:d{0}}}}} 0 {{0}} {{1:d{1}}} {{2}} 5514\r\n                          {{{{0:d{0}}}}} {{{{0:d{0}}}}} 1 {{0}} {{1:{1}.0000}} {{2}} 0001\r\n                          {{{{0:d{0}}}}} {{{{0:d{0}}}}} 2 {{0}} 0 {{1}} 0613";

        #endregion

        /// <summary>
        /// Create the IntervalDataTableDataFormatter with the specific parameters
        /// </summary>
        /// <param name="parameters"></param>
        public IntervalDataTableDataFormatter(IntervalDataTableFormatterParameters parameters) : base(parameters)
        {
            TaskSpecificParameters = parameters;

            #region Initialization of the Template
            // Initialize must run before ReWriteControlFile and before any record is made, because
            // format and the widths depend on the task parameters.
            Initialize();
            #endregion

            ReWriteControlFile();
        }

        private void Initialize()
        {
            // Padding the reading to MaxKWhDigits + 5 digits keeps every line the same width. For
            // example, with MaxKWhDigits 3 this gives "{3:d8}".
            RecordNumberRecordFormat = string.Format("{{{{0:d{0}}}}} {{{{0:d{0}}}}} 0 {{1}} {{3:d{1}}} {{2}} 5514", TaskSpecificParameters.MaxEndpointIDDigits, TaskSpecificParameters.MaxKWhDigits + 5);
            string kWh = string.Empty;
            for (int i = 0; i < TaskSpecificParameters.MaxKWhDigits; i++)
            {
                kWh += "0";
            }

            // Builds a "0" mask of MaxKWhDigits places plus four decimals. For example, 3 places
            // gives "000.0000", 8 characters wide, the same as the channel 0 field.
            KWhPositiveRecordFormat = string.Format("{{{{0:d{0}}}}} {{{{0:d{0}}}}} 1 {{1}} {{4:{1}.0000}} {{2}} 0001", TaskSpecificParameters.MaxEndpointIDDigits, kWh);

            // Channel 2 always writes a zero of fixed width. It is MaxKWhDigits + 5 zeros, so it
            // stays aligned with the other two channels.
            KWhNegativeRecordFormat = string.Format("{{{{0:d{0}}}}} {{{{0:d{0}}}}} 2 {{1}} {1} {{2}} 0613", TaskSpecificParameters.MaxEndpointIDDigits, kWh + "00000");

            DateTimeFormat = "MM/dd/yyyy HH:mm";

            StringBuilder sb = new StringBuilder();

            sb.Append(RecordNumberRecordFormat);
            sb.AppendLine();

            sb.Append(KWhPositiveRecordFormat);
            sb.AppendLine();

            sb.Append(KWhNegativeRecordFormat);
            format = sb.ToString();

            // Estimates the byte length of one three-line record. The 28, 23 and 22 remove the
            // placeholder text of each template, and the fixed digit widths and two 16-character
            // dates are then added back per line. If a template changes, these constants must
            // change with it.
            recordSize = RecordNumberRecordFormat.Length - 28 + TaskSpecificParameters.MaxEndpointIDDigits + TaskSpecificParameters.MaxEndpointIDDigits + 16 + 16 + TaskSpecificParameters.MaxRecordNumberDigits
                       + KWhPositiveRecordFormat.Length - 23 + TaskSpecificParameters.MaxEndpointIDDigits + TaskSpecificParameters.MaxEndpointIDDigits + 16 + 16
                       + KWhNegativeRecordFormat.Length - 22 + TaskSpecificParameters.MaxEndpointIDDigits + TaskSpecificParameters.MaxEndpointIDDigits + 16 + 16;

            //Create daily consumption profiles
            ConsumptionVariants = CreateDailyConsumptionPatterns(TaskSpecificParameters.MinDailyConsumption, TaskSpecificParameters.MaxDailyConsumption, TaskSpecificParameters.NoOfLoadConsumptionProfile);

            // Number of endpoints written per file chunk by the base class.
            noOfEndpointPerFileChunk = 50;
        }

        /// <summary>
        /// Generates the specific value for the content within the File
        /// </summary>
        /// <param name="endpointId"></param>
        /// <param name="endpointInstallationDate"></param>
        /// <param name="profilesAndDailyConsumptionChoice"></param>
        /// <returns></returns>
        private StringBuilder Generate(int endpointId, DateTime endpointInstallationDate, DateTime dataStartDate, int intervalLength, int[] profilesAndDailyConsumptionChoice)
        {
            // intervalLength must divide into 1440. For example, 30 gives 48 intervals a day, as
            // many as the profiles from CreateDailyProfiles have slots.
            int intervalsInDay = (1440 / intervalLength);
            int dailyConsumptionVariants = TaskSpecificParameters.MaxDailyConsumption - TaskSpecificParameters.MinDailyConsumption + 1;
            int consumptionVariants = ConsumptionVariants.Length;



            // The same variant index is used to choose the meter constant, and it also goes into
            // the cache key.
            int initConsumption = endpointId % consumptionVariants % dailyConsumptionVariants;
            int recordNumber = GetInitiatingRecordNumber(endpointInstallationDate, dataStartDate, intervalsInDay) + 1;
            int meterConstant = initConsumption + TaskSpecificParameters.MinDailyConsumption;
            // Whole days between installation and data start, used as the starting cumulative
            // reading. For example, 10 days at constant 20 starts at 200.
            int startingConsumptionFromDay = (int)dataStartDate.Subtract(endpointInstallationDate).TotalDays;

            StringBuilder textData = new StringBuilder();

            // Each endpoint's text is formatted from this key, so endpoints of this formatter that
            // share the profile variant, installation date and digit width get the same readings
            // and differ only in their endpoint id.
            string hKey = (endpointId % consumptionVariants).ToString() + "_" + endpointInstallationDate.ToString()+TaskSpecificParameters.MaxEndpointIDDigits;

            // Double-checked lock: it skips the lock once an entry exists and re-tests the entry
            // inside the lock, so it is filled only once.
            if (EndpointsDataCache[hKey] == null)
            {
                lock (EndpointsDataCache)
                {
                    if (EndpointsDataCache[hKey] == null)
                    {
                        for (int chrono = 0; chrono < profilesAndDailyConsumptionChoice.Length; chrono++)
                        {
                            double[] consumptionProfile = ConsumptionVariants[profilesAndDailyConsumptionChoice[chrono]];
                            // A cumulative register. Each day starts from all prior days times
                            // meterConstant, and the day's profile adds to that.
                            int consumptionSinceLastNDays = (startingConsumptionFromDay + chrono) * meterConstant;

                            string dayIntervalsText = GenerateDayIntervalsText(endpointId, consumptionSinceLastNDays, consumptionProfile, recordNumber + (chrono * intervalsInDay), dataStartDate.AddDays(chrono), intervalLength).ToString();
                            textData.Append(dayIntervalsText);
                        }
                        EndpointsDataCache[hKey] = textData;
                    }
                }
            }
            // Read by every caller, also one that found the entry filled inside the lock. Copied,
            // so the later format cannot change the cached text.
            textData = new StringBuilder(EndpointsDataCache[hKey].ToString());
            //Adjust EndpointId again for every Endpoint
            textData = new StringBuilder(string.Format(textData.ToString(), endpointId));

            return textData;
        }

        /// <summary>
        /// Generates Interval Data text for an End Point for One Full Day
        /// </summary>
        /// <param name="endpointID"></param>
        /// <param name="consumptionUntilYesterday"></param>
        /// <param name="consumptionProfile"></param>
        /// <param name="startingRecordNumber"></param>
        /// <param name="readingDay"></param>
        /// <returns></returns>
        private StringBuilder GenerateDayIntervalsText(long endpointID, long consumptionUntilYesterday, double[] consumptionProfile, int startingRecordNumber, DateTime readingDay, int intervalLengthInMins)
        {
            string endTime = null;
            string toTime = null;
            // Offset of 0 to 25 minutes from the endpoint id, added to the 4 minutes so log times
            // are spread out.
            int randomTime = ((int)endpointID % 26);
            StringBuilder data = new StringBuilder();

            for (int i = 0; i < consumptionProfile.Length; i++)
            {

                endTime = (readingDay.Date.AddMinutes(i * intervalLengthInMins)).ToString(DateTimeFormat);

                // Converted to UTC while the interval start is not, so the gap between the two
                // depends on the machine's time zone.
                toTime = (readingDay.Date.AddMinutes(i * intervalLengthInMins + 4 + randomTime)).ToUniversalTime().ToString(DateTimeFormat);

                // Passes "{0}" as argument 0 so the endpoint id placeholder survives this format
                // and is filled later in Generate.
                data.AppendFormat(format, "{0}", endTime, toTime, startingRecordNumber + i, consumptionUntilYesterday + consumptionProfile[i]);
                data.AppendLine();
            }

            return data;
        }

        /// <summary>
        /// Creates the interval wise Profiles which will be applied on end points serially
        /// </summary>
        /// <param name="profilesCount"></param>
        /// <returns></returns>
        private List<double[]> CreateDailyProfiles(int profilesCount)
        {
            // One slot per interval of the day, e.g. 48 for 30-minute intervals.
            int noOfIntervals = 1440 / TaskSpecificParameters.IntervalLength;
            List<double[]> profiles = new List<double[]>(profilesCount);

            for (int i = 1; i <= profilesCount; i++)
            {
                profiles.Add(GenerateProfiles(noOfIntervals));
            }
            return profiles;
        }

        /// <summary>
        /// Generates a random interval wise profile whose intervals add up to one
        /// </summary>
        /// <param name="noOfIntervals"></param>
        /// <returns></returns>
        private static double[] GenerateProfiles(int noOfIntervals)
        {
            double[] profile = new double[noOfIntervals];
            double total = 0d;

            for (int i = 0; i < profile.Length; i++)
            {
                profile[i] = random.NextDouble();
                total += profile[i];
            }

            for (int i = 0; i < profile.Length; i++)
            {
                profile[i] /= total;
            }
            return profile;
        }

        /// <summary>
        /// Generates the choice of load which the end point will get for each day
        /// </summary>
        /// <param name="endpointID"></param>
        /// <param name="noOfDays"></param>
        /// <param name="consumptionVariants"></param>
        /// <returns></returns>
        private int[] GetProfilesAndDailyConsumptionChoiceForEndPoint(int endpointID, int noOfDays, int consumptionVariants)
        {
            int[] choice = new int[noOfDays];
            for (int i = 0; i < noOfDays; i++)
            {
                // Every day gets the same variant, so an endpoint's pattern does not change from
                // day to day.
                choice[i] = endpointID % consumptionVariants;
            }
            return choice;
        }

        /// <summary>
        /// Generate the Daily Consumption Profiles followed by whole days intervalwise profile with Corresponding their daily consumption
        /// </summary>
        /// <param name="minLoad"></param>
        /// <param name="maxLoad"></param>
        /// <param name="profileCount"></param>
        /// <returns></returns>
        private double[][] CreateDailyConsumptionPatterns(int minLoad, int maxLoad, int profileCount)
        {
            List<double[]> profiles = CreateDailyProfiles(profileCount);

            // This only sets the starting capacity. The list really receives profileCount ×
            // (maxLoad − minLoad + 1) items.
            List<double[]> patterns = new List<double[]>(profileCount * ((maxLoad - minLoad) > 0 ? (maxLoad - minLoad) : 1));

            foreach (double[] profile in profiles)
            {
                // minLoad and maxLoad are inclusive. Each profile yields one running-total pattern
                // per whole daily load, so index / (maxLoad − minLoad + 1) gives the profile.
                for (int i = minLoad; i <= maxLoad; i++)
                {
                    double[] pattern = new double[profile.Length];
                    pattern[0] = profile[0] * i;

                    for (int k = 1; k < profile.Length; k++)
                    {
                        // Cumulative within the day, so the last slot equals the daily load i.
                        pattern[k] = pattern[k - 1] + (profile[k] * i);
                    }
                    patterns.Add(pattern);
                }
            }

            return patterns.ToArray();
        }


        // Get the actual file contents with data for one end point
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            int consumptionVariants = ConsumptionVariants.Length;

            StringBuilder sb = Generate(endpointID, TaskSpecificParameters.InstallationDate, TaskSpecificParameters.DataStartDate, TaskSpecificParameters.IntervalLength,
                          GetProfilesAndDailyConsumptionChoiceForEndPoint(endpointID, TaskSpecificParameters.NoOfDaysForLPData.Value, consumptionVariants));

            return sb.ToString();
        }

        /// <summary>
        /// Find out the initiating record number, till when no interval data should be generated, because that would be the initial state
        /// </summary>
        /// <param name="endpointInstallationDate"></param>
        /// <param name="dataStartDate"></param>
        /// <param name="totalIntervalsPerDay"></param>
        /// <returns></returns>
        private int GetInitiatingRecordNumber(DateTime endpointInstallationDate, DateTime dataStartDate, int totalIntervalsPerDay)
        {
            // Number of intervals already elapsed before data start. For example, 2 days at 48 per
            // day gives 96, and the first record is then 97.
            return (int)(dataStartDate.Subtract(endpointInstallationDate).TotalDays * totalIntervalsPerDay);
        }

        /// <summary>
        /// To translate the changed control content after correcting for end point id length
        /// </summary>
        private void ReWriteControlFile()
        {
            // Overwrites any earlier control file with one that matches the current digit widths.
            string newControlFileName = string.Format("{0}.ctl", TableName);
            TextWriter newControlFile = new StreamWriter(Path.Combine(TargetDirectory, newControlFileName), false);
            newControlFile.Write(GetControlFileContent());
            newControlFile.Close();

        }

        /// <summary>
        /// This would be the actual control content which would be applicable for this task specific data generation
        /// </summary>
        /// <returns></returns>
        private string GetControlFileContent()
        {
            // Fields start at column 1. Each field takes "end + 2" as the next start, which skips
            // the one-space separator. Here end points at the last column of the current field.
            int endpoint = TaskSpecificParameters.MaxEndpointIDDigits;
            // The 16-character "MM/dd/yyyy HH:mm" covers start..start+15.
            int dateTime = 15;
            int channel = 3;
            int constant = 2;

            int end;
            StringBuilder strb = new StringBuilder();

            end = endpoint;
            strb.Append(string.Format("ENDPOINTID POSITION(1:{0}) INTEGER EXTERNAL,", end));
            endpoint = end + constant;
            end = endpoint + TaskSpecificParameters.MaxEndpointIDDigits - 1;
            strb.Append(string.Format("METERID POSITION({0}:{1}) INTEGER EXTERNAL,", endpoint, end));
            endpoint = end + constant;
            end = endpoint;
            strb.Append(string.Format("INTERVALCHANNELNO POSITION({0}:{0}) INTEGER EXTERNAL,", end));
            endpoint = end + constant;
            end = endpoint + dateTime;
            strb.Append(string.Format("INTERVALSTARTDATE POSITION ({0}:{1})DATE 'MM/DD/YYYY HH24:MI',", endpoint, end));
            endpoint = end + constant;
            // The reading has MaxKWhDigits + 5 characters, so it spans
            // start..start+MaxKWhDigits+4.
            end = endpoint + TaskSpecificParameters.MaxKWhDigits + 4;
            strb.Append(string.Format("INTERVALVALUE POSITION({0}:{1}) DECIMAL EXTERNAL,", endpoint, end));
            endpoint = end + constant;
            end = endpoint + dateTime;
            strb.Append(string.Format("LOGTIME POSITION ({0}:{1})DATE 'MM/DD/YYYY HH24:MI',", endpoint, end));
            endpoint = end + constant;
            // A 4-digit trailing code spans start..start+3.
            end = endpoint + channel;
            strb.Append(string.Format("DATADEFINITIONID POSITION ({0}:{1}) INTEGER EXTERNAL,", endpoint, end));
            strb.Append("INTERVALTYPEID CONSTANT 9,PACKETTYPEID CONSTANT 8,OINTERVALSTARTDATE CONSTANT 540,COMMONINTERVALSTATUSFLAGID CONSTANT 0,INTERVALSTATUSID CONSTANT 0");

            string controlContentFormat = "\r\nLOAD DATA\r\nAPPEND INTO TABLE {0}.{1}\r\nFIELDS TERMINATED BY ','\r\nTRAILING NULLCOLS\r\n(\r\n{2}\r\n)";
            return string.Format(controlContentFormat, Parameters.DatabaseName, TableName, strb.ToString());
        }



        /// <summary>
        /// This is where the column level details of the table is modified with it's correct length as per the data of endpoint id digits
        /// </summary>
        /// <returns></returns>
        protected override string GetTableColumns()
        {
            // Fixed column layout that assumes 7-digit ids and a 7-character value. It does not
            // follow the parameters, unlike GetControlFileContent.
            string controlContent = "ENDPOINTID POSITION(1:7) INTEGER EXTERNAL,METERID POSITION(9:15) INTEGER EXTERNAL,INTERVALCHANNELNO POSITION(17:17) INTEGER EXTERNAL,INTERVALSTARTDATE POSITION (19:34)DATE 'MM/DD/YYYY HH24:MI',INTERVALVALUE POSITION(36:42) DECIMAL EXTERNAL,LOGTIME POSITION (44:59)DATE 'MM/DD/YYYY HH24:MI',DATADEFINITIONID POSITION (61:64) INTEGER EXTERNAL,INTERVALTYPEID CONSTANT 9,PACKETTYPEID CONSTANT 8,OINTERVALSTARTDATE CONSTANT 540,COMMONINTERVALSTATUSFLAGID CONSTANT 0,INTERVALSTATUSID CONSTANT 0";
            return controlContent;
        }

        public override bool GenerateLoaderFiles()
        {
            bool fileCreated;

            fileCreated = base.GenerateLoaderFiles();

            int startingPoint = Parameters.StartingEndPointID;
            // The range is inclusive. For example, a start of 100 and a count of 50 gives the file
            // name IntervalData_100_149.dat.
            int endPoint = (startingPoint + Parameters.EndpointsCount) - 1;
            string fileName = string.Format("{0}_{1}_{2}.dat", TableName, startingPoint, endPoint);

            FileCreationTaskResult result = new FileCreationTaskResult();
            result.FileCreated = fileName;
            result.Folder = TargetDirectory;
            result.FileFullName = Path.Combine(TargetDirectory, result.FileCreated);
            Result = result;

            return fileCreated;
        }

    }
}
