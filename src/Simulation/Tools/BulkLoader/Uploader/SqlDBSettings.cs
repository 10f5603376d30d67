/*
 * Builds a SQL Server connection string from the user, password, catalog and server, using "." as
 * Data Source only when Server is null.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Uploader
{
    public class SqlDbSettings
    {
        public string UserId { get; set; }

        public string Password { get; set; }

        public string DatabaseName { get; set; }

        internal string GetAppConfigConnectionString()
        {
            return string.Format("User ID={0};Pwd={1};Initial Catalog={2};Data Source={3}", UserId, Password, DatabaseName, Server ?? ".");
        }


        public string Server { get; set; }
    }
}
