/*
 * Returns a bulk loader for a named connection string from the application configuration, and only
 * the SQL Server client provider is supported.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader
{
    using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion;
    using System.Configuration;

    public sealed class BulkCopyFactory
    {
        #region Methods

        public static IBulkLoad CreateBulkCopyObject(string connectionStringKey, string tableName, int batchSize)
        {
            IBulkLoad bulkCopyObj = null;

            // The provider is fixed here, so the switch always takes the first case.
            string providerName = "system.data.sqlclient";

            // If the key is missing from the configuration, the indexer returns null and ToString
            // throws NullReferenceException.
            string connectionString = ConfigurationManager.ConnectionStrings[connectionStringKey].ToString();

            switch (providerName.ToLower())
            {
                case "system.data.sqlclient":
                    bulkCopyObj = new SqlServer(connectionString);
                    break;

                default:
                    throw new System.Exception("Provider supplied not supported");
            }
            return bulkCopyObj;
        }

        #endregion
    }
}
