/*
 * Holds the settings the interval data formatters read on top of the base formatter settings:
 * interval length, data window, consumption range, profile count and install date.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities;
using System;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    public class IntervalDataTableFormatterParameters : TableFormatterParameters
    {
        public int IntervalLength { get; set; }   // 15, 30, 60 minutes
        public DateTime DataStartDate { get; set; }
        public DateTime? DataEndDate { get; set; }
        public int? NoOfDaysForLPData { get; set; }
        public short MinDailyConsumption { get; set; }
        public short MaxDailyConsumption { get; set; }
        public short NoOfLoadConsumptionProfile { get; set; }
        /// <summary>
        /// The latest-values formatter counts days and intervals from this date.
        /// </summary>
        public DateTime InstallationDate { get; set; }
        public int MaxKWhDigits { get; set; }
        public int MaxEndpointIDDigits { get; set; }
        public int MaxRecordNumberDigits { get; set; }     
    }
}
