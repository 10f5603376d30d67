using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    /// <summary>
    /// Provides an interface for committing changes into the database.
    /// </summary>
    public interface IBulkLoad
    {
        //***********************************************************************
        #region Methods


        /// <summary>
        /// Commits a datatable into the database.
        /// </summary>
        /// <param name="bulkCopyTable">New data to insert.</param>
        void Commit(DataTable bulkCopyTable);


        #endregion

    }


}
