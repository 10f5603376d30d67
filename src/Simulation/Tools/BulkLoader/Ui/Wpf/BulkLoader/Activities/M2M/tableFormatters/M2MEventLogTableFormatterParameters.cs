namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;

    /// <summary>
    /// Additional Parameters for the Event Log Table Formatter
    /// </summary>
    public class M2MEventLogTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Gets or sets the MaxEventID
        /// </summary>
        public int MaxEventID { get; set; }
    }
}
