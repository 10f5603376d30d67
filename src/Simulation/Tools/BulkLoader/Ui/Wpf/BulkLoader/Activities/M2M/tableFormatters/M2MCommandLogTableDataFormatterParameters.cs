namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;

    /// <summary>
    /// Additional Parameters for the Command Log Table Formatter
    /// </summary>
    public class M2MCommandLogTableDataFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Gets or sets the CommandLogID
        /// </summary>
        public int CommandLogID { get; set; }
    }
}
