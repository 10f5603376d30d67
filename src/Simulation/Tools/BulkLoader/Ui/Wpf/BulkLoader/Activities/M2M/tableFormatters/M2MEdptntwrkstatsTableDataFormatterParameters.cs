namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;

    /// <summary>
    /// Activity specific Endpoint-Network Stats Table Parameters
    /// </summary>
    public class M2MEdptntwrkstatsTableDataFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Gets or sets the loader connection string.
        /// </summary>
        /// <value>
        /// The loader connection string.
        /// </value>
        public string LoaderConnectionString { get; set; }
    }
}
