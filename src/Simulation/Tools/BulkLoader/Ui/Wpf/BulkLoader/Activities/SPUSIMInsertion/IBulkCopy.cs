using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    /// <summary>
    /// Provides an interface for the bulk copy operation.
    /// </summary>
    public interface IBulkCopy
    {
        //***********************************************************************
        #region Properties


        /// <summary>
        /// Provides the name of the destination table.
        /// </summary>
        string DestinationTableName
        {
            // The table name must be set before WriteToServer so the rows have a destination.
            get;
            set;
        }

        /// <summary>
        /// Provides the timeout value for the bulk copy operation.
        /// </summary>
        int BulkCopyTimeout
        {
            // Timeout for a single WriteToServer call.
            get;
            set;
        }


        #endregion


        //***********************************************************************
        #region Methods


        /// <summary>
        /// Saves the data within the bulk copy data table to the destination table.
        /// </summary>
        /// <param name="bulkCopyTable">Bulk copy data table.</param>
        void WriteToServer(DataTable bulkCopyTable);

        /// <summary>
        /// Resets the column mappings.
        /// </summary>
        void ClearColumnMappings();

        /// <summary>
        /// Adds a new column mapping between a source column to a destination column.
        /// </summary>
        /// <param name="sourceColumn">Source column.</param>
        /// <param name="destinationColumn">Destination column.</param>
        void AddColumnMapping(string sourceColumn, string destinationColumn);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        void Close();


        #endregion

    }


}
