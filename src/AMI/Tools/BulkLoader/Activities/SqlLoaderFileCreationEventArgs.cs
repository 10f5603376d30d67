/*
 * Describes one generated load file: its target table, file name and path.
 */
using System;
namespace PrireVik.AMI.Tools.BulkLoader.Activities
{
    public class SqlLoaderFileCreationEventArgs
    {
        public String TargetTable { get; set; }

        public String FileGenerated { get; set; }

        public String FilePath { get; set; }
    }
}
