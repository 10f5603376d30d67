/*
 * Turns a contiguous range of collector IDs into one or more loader data files for a table, with
 * derived classes supplying the text for each collector. GenerateLoaderFiles splits the range into
 * chunks of NoOfEndpointPerFileChunk collectors, calls Generate once per chunk and raises a
 * progress event naming each file. Generate walks its chunk in batches of BufferSize, formats each
 * collector through GetEndpointRecordForCollector and hands every batch to WriteToFile. With each
 * collector ID it passes a zero-based index over the whole range, which derived classes use to
 * compute endpoint IDs and serial numbers.
 */
using System.Linq;
using System.Text;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public abstract class BaseTableDataFormatterForFANDevices : TableDataFormatter
    {
        #region Properties
        /// <summary>
        /// Same object as the base parameters, kept under its narrower type so the collector range
        /// can be read.
        /// </summary>
        protected FanDevicesNormalizationActivityTableFormatterParameters SpecificParameters { get; set; }
        #endregion
   
        #region Constructor
        public BaseTableDataFormatterForFANDevices(FanDevicesNormalizationActivityTableFormatterParameters parameters)
            : base(parameters)
        {
            SpecificParameters = parameters;
        }
        #endregion

        #region Methods
        public override bool GenerateLoaderFiles()
        {
            int startingEndpointId = SpecificParameters.StartingCollectorID;
            // Inclusive last ID: start 100 with 5 collectors gives 104.
            int untilEndpointId = SpecificParameters.StartingCollectorID + SpecificParameters.NumberOfCollectors - 1;

            int completeFileChunkCount = SpecificParameters.NumberOfCollectors / NoOfEndpointPerFileChunk;
            int incompleteFileChunckRecordCount = SpecificParameters.NumberOfCollectors % NoOfEndpointPerFileChunk;

            int collectorsSoFar = 0;

            string fileName;

            int startingcollectorId = 0;

            for (int i = 0; i < completeFileChunkCount; i++)
            {
                startingcollectorId = SpecificParameters.StartingCollectorID + (i * NoOfEndpointPerFileChunk);
                fileName = Generate(startingcollectorId, startingcollectorId + NoOfEndpointPerFileChunk - 1, collectorsSoFar);
                collectorsSoFar += NoOfEndpointPerFileChunk;
                RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs()
                {
                    FileGenerated = fileName,
                    FilePath = TargetDirectory,
                    TargetTable = TableName
                });
            }

            // Trace with start 100, 2,500,000 collectors and chunk 1,000,000: the loop wrote 100
            // to 1,000,099 and 1,000,100 to 2,000,099, so the remaining 500,000 run from 2,000,100
            // to 2,500,099 with collectorsSoFar at 2,000,000.
            if (incompleteFileChunckRecordCount > 0)
            {
                if (SpecificParameters.NumberOfCollectors > NoOfEndpointPerFileChunk)
                {
                    startingcollectorId = untilEndpointId
                        - incompleteFileChunckRecordCount + 1;
                    fileName = Generate(startingcollectorId
                            , startingcollectorId + incompleteFileChunckRecordCount - 1, collectorsSoFar);

                    RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs()
                    {
                        FileGenerated = fileName,
                        FilePath = TargetDirectory,
                        TargetTable = TableName
                    });
                }
                else
                {
                    // Fewer collectors than one chunk means no full chunk was written, so the
                    // whole range goes to one file with the index starting at 0.
                    fileName = Generate(startingEndpointId, untilEndpointId, 0);
                    RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs()
                    {
                        FileGenerated = fileName,
                        FilePath = TargetDirectory,
                        TargetTable = TableName
                    });

                }
            }

            return true;
        }



        private string Generate(int startingCollectorID, int untilCollectorID, int colllectorsSoFar)
        {
            string fileName = string.Format("{0}_For_FanDevices_{1}_{2}.dat", TableName, startingCollectorID, untilCollectorID);
            // Capacity is an estimate from the subclass's RecordSize; StringBuilder grows past it
            // if a batch is longer.
            var buffer = new StringBuilder(BufferSize * RecordSize);

            // generating file.
            for (int i = startingCollectorID; i <= untilCollectorID; i += BufferSize)
            {
                buffer.Clear();

                // The last batch may be short: with BufferSize 1000 and 2,500 IDs, batches hold
                // 1000, 1000, then 500.
                int recordsInBuffer = (untilCollectorID - i + 1) > BufferSize ? BufferSize : (untilCollectorID - i + 1);

                for (int j = 0; j < recordsInBuffer; j++)
                {
                    // The second argument is the collector's position in the whole range, so the
                    // first collector of a later file continues the numbering instead of
                    // restarting at 0.
                    buffer.Append(GetEndpointRecordForCollector(i + j, colllectorsSoFar + i + j - startingCollectorID));
                    buffer.AppendLine();
                }
                buffer.AppendLine();    // This is required so that we can operate on block read operation inside the file.
                WriteToFile(buffer, fileName);
            }

            return fileName;
        }

        /// <summary>
        /// Sealed and returning null, so FAN formatters build records only through
        /// GetEndpointRecordForCollector.
        /// </summary>
        sealed protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            return null;
        }

        abstract protected string GetEndpointRecordForCollector(int collectorID, int collectorIndex);

        #endregion

    }
}
