/*
 * Settings for interval data generation, extending the common bulk loader parameters. The activity
 * and its tasks share one instance and change FolderPath and DataEndDate on it.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using System;
using System.Collections.Generic;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    public class IntervalDataGenerationBulkLoaderActivityParameters : BulkLoaderActivityParameters
    {
        public Int32 IntervalLength { get; set; }

        public DateTime? DataEndDate { get; set; }
        public Int32 StartingEndpointID { get; set; }
        public Int32 EndpointsCount { get; set; }
        /// <summary>
        /// Nullable, but every use shown reads .Value, so it must be set before the file creation
        /// task is constructed.
        /// </summary>
        public Int32? NoOfDaysForLPData { get; set; }



        public Int16 MinDailyConsumption { get; set; }
        public Int16 MaxDailyConsumption { get; set; }

        public Int16 NoOfLoadConsumptionProfile { get; set; }

        public String LoaderConnectionString { get; set; }

        /// <summary>
        /// Optional. When null, every endpoint gets the fresh default data window.
        /// </summary>
        public List<InstallationDetails> InstallationDetails {get;set;}
       
    }
}
