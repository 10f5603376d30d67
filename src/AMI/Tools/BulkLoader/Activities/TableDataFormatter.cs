/*
 * Turns an endpoint ID range into comma-separated data files and one control file for a single
 * table, all in a folder named after the table under Parameters.FolderPath. The constructor
 * creates that folder and the control file. GenerateLoaderFiles then splits the range into files
 * of NoOfEndpointPerFileChunk endpoints, writes each file in batches of BufferSize records, and
 * raises SqlLoaderFileCreation once a file is complete. Derived classes supply the table name,
 * columns, record template, size estimate, chunk size and the text of each record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PrireVik.AMI.Tools.BulkLoader.Activities
{
    public abstract class TableDataFormatter
    {
        public delegate void SqlLoaderFileCreationEventHandler(SqlLoaderFileCreationEventArgs eventArgs);

        /// <summary>
        /// Raised synchronously after every record of a data file has been written, and carries the
        /// file name, folder and table.
        /// </summary>
        public event SqlLoaderFileCreationEventHandler SqlLoaderFileCreation;

        /// <summary>
        /// Characters a formatted ID takes in a record, used to estimate RecordSize.
        /// </summary>
        protected const int SpecifierLength = 7;

        /// <summary>
        /// Characters of the line end after each record ("\r\n").
        /// </summary>
        protected const int NewLineSize = 2;

        public TableFormatterParameters Parameters { get; private set; }

        protected int BufferSize { get; set; }

        /// <summary>
        /// Names of the data files this instance has already written; WriteToFile uses it to choose
        /// between overwriting and appending.
        /// </summary>
        private readonly HashSet<string> filesWritten = new HashSet<string>();

        protected string TargetDirectory { get; set; }

        protected virtual long ExpectedExecutionTime { get; set; }

        protected abstract string TableDataFormat { get; }

        protected abstract int RecordSize { get; }

        protected abstract string TableName { get; }

        protected abstract int NoOfEndpointPerFileChunk { get; }

        protected abstract string GetEndpointRecord(int endpointID, int serialNumber);

        protected abstract string GetTableColumns();

        public TableDataFormatter(TableFormatterParameters parameters)
        {
            this.Parameters = parameters;

            // These abstract members run before the derived constructor body. Overrides therefore
            // see derived field initializers but nothing that body assigns.
            if (RecordSize > 0)
            {
                // BufferSize is a count of records per batch: with a RecordSize of 104 it is 85000
                // / 104 - 10 = 807.
                BufferSize = 85000 / RecordSize - 10;
            }

            this.TargetDirectory = Path.Combine(this.Parameters.FolderPath, this.TableName);

            DirectoryInfo info = new DirectoryInfo(TargetDirectory);
            if (!info.Exists)
            {
                info.Create();
            }

            // An existing control file is left unchanged, so a change to the columns takes effect
            // only once that file is removed.
            GenerateControlFile();

            if (string.IsNullOrWhiteSpace(TableDataFormat))
            {
                throw new FormatException("TableDataFormat not defined for the formatter " + this.GetType().Name);
            }
        }

        public virtual bool GenerateLoaderFiles()
        {
            int totalCount = Parameters.EndpointsCount;
            int until = Parameters.StartingEndPointID + Parameters.EndpointsCount - 1;

            // Counts full files and the leftover: 2,500,000 endpoints with chunks of 1,000,000
            // give post 2 and remainder 500,000.
            int post = totalCount / NoOfEndpointPerFileChunk;
            int remainder = totalCount % NoOfEndpointPerFileChunk;

            string fileName;
            int startingEndpointID = Parameters.StartingEndPointID;
            int startingSerialNumber = Parameters.StartingSerialNumber;
            for (int i = 0; i < post; i++)
            {
                int increment = 0;
                if (i != 0)
                {
                    increment = 1;
                }

                // The first file starts at the configured IDs, and each later file moves both the
                // endpoint ID and the serial number on by one chunk. With start 1 the files cover
                // 1..1000000 and 1000001..2000000.
                startingEndpointID = startingEndpointID + increment * NoOfEndpointPerFileChunk;
                startingSerialNumber = startingSerialNumber + increment * NoOfEndpointPerFileChunk;

                fileName = Generate(startingEndpointID, startingEndpointID + NoOfEndpointPerFileChunk - 1, startingSerialNumber);

                RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs()
                {
                    FileGenerated = fileName,
                    FilePath = this.TargetDirectory,
                    TargetTable = this.TableName
                });
            }

            if (remainder > 0)
            {
                if (totalCount > NoOfEndpointPerFileChunk)
                {
                    // The leftover file ends at the last requested ID. In the example until is
                    // 2,500,000, so it covers 2,000,001..2,500,000, and its serial number starts
                    // one chunk past the last full file.
                    startingEndpointID = (until - remainder) + 1;
                    startingSerialNumber = startingSerialNumber + NoOfEndpointPerFileChunk;
                    fileName = Generate(startingEndpointID, startingEndpointID + remainder - 1, startingSerialNumber);

                    RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs()
                    {
                        FileGenerated = fileName,
                        FilePath = this.TargetDirectory,
                        TargetTable = this.TableName
                    });
                }
                else
                {
                    // Fewer endpoints than one chunk give a single file over the whole range; a
                    // count of zero gives no file and no event.
                    fileName = Generate(Parameters.StartingEndPointID, Parameters.StartingEndPointID + totalCount - 1, startingSerialNumber);

                    RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs()
                    {
                        FileGenerated = fileName,
                        FilePath = this.TargetDirectory,
                        TargetTable = this.TableName
                    });
                }
            }

            return true;
        }

        protected void RaiseProgressUpdateEvent(SqlLoaderFileCreationEventArgs eventArgs)
        {
            if (null != SqlLoaderFileCreation)
            {
                SqlLoaderFileCreation(eventArgs);
            }
        }

        protected virtual void GenerateControlFile()
        {
            string fileName = string.Format("{0}.ctl", TableName);
            // Checked again under a lock on the concrete type, so two formatters of the same type
            // cannot both write the file. The lock does not cover formatters of other types.
            if (!File.Exists(Path.Combine(TargetDirectory, fileName)))
            {
                lock (this.GetType())
                {
                    if (!File.Exists(Path.Combine(TargetDirectory, fileName)))
                    {
                        TextWriter writer = new StreamWriter(Path.Combine(TargetDirectory, fileName), false);
                        writer.Write(GetControlFileContent(GetTableColumns()));
                        writer.Close();
                    }
                }
            }
        }

        private string GetControlFileContent(string tableColumns)
        {
            // Records are loaded into DatabaseName.TableName, split on commas, with fields matched
            // to the column list in order.
            string controlString = "\r\nLOAD DATA\r\nAPPEND INTO TABLE {0}.{1}\r\nFIELDS TERMINATED BY ','\r\nTRAILING NULLCOLS\r\n(\r\n{2}\r\n)";
            return string.Format(controlString, Parameters.DatabaseName, TableName, tableColumns);
        }

        private string Generate(int startingEndpointID, int untilEndpointID, int startingSerialNumber)
        {
            // The file name carries its range, e.g. Meter_1_1000000.dat, so running the same range
            // again writes to the same file.
            string fileName = String.Format("{0}_{1}_{2}.dat", TableName, startingEndpointID, untilEndpointID);
            if (BufferSize == 0)
            {
                // Recomputed here when the constructor saw no positive RecordSize; by this point
                // the derived constructor has run.
                BufferSize = 85000 / RecordSize - 10;
            }
            StringBuilder buffer = new StringBuilder(BufferSize * RecordSize);
            for (int startingID = startingEndpointID; startingID <= untilEndpointID; startingID+=BufferSize)
            {
                buffer.Clear();
                // Each batch takes up to BufferSize records: a range of 2000 IDs with a BufferSize
                // of 807 is written as 807, 807 and 386.
                var loopCount = ((untilEndpointID - startingID + 1) > BufferSize) ? BufferSize : untilEndpointID - startingID + 1;

                for (int subEndpointID = 0; subEndpointID < loopCount; subEndpointID++)
                {
                    buffer.Append(GetEndpointRecord(startingID + subEndpointID, startingSerialNumber + subEndpointID));
                    buffer.AppendLine();
                }
                // Advancing by BufferSize keeps each serial number at the same offset from its
                // endpoint ID as in the first batch.
                startingSerialNumber += BufferSize;

                // This extra line end follows every batch, so the file holds an empty line after
                // each batch of records.
                buffer.AppendLine();

                WriteToFile(buffer, fileName);
            }
            return fileName;
        }

        protected virtual bool WriteToFile(StringBuilder content, string fileName)
        {
            // The first write of a file replaces a .dat file left from an earlier run with the same
            // name and range; the later batches are appended to it.
            TextWriter writer = new StreamWriter(Path.Combine(TargetDirectory, fileName), !filesWritten.Add(fileName));
            writer.Write(content.ToString());
            writer.Close();
            return true;
        }
    }
}
