namespace PrireVik.Simulation.Tools.BulkLoader.Uploader
{
    public class DbSettings
    {
        /// <summary>
        /// User name for to connect to the database
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password to connect to the database
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Port to connect to the database server.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Service Name of the database to connect.
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Host Name of the database server.
        /// </summary>
        public string HostName { get; set; }


        /// <summary>
        /// Builds an Oracle connect string with an inline DESCRIPTION. The password is wrapped in
        /// escaped double quotes, so it can hold characters that are otherwise special.
        /// </summary>
        internal string GetConnectionString()
        {
            return string.Format("userid='{0}/\\\"{1}\\\"@(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={2})(PORT={3}))(CONNECT_DATA=(SERVICE_NAME={4})))'", UserName, Password, HostName, Port, ServiceName);
        }

        internal string GetAppConfigConnectionString()
        {
            // This uses the ADO.NET key=value format. enlist=false keeps connections out of
            // ambient System.Transactions transactions.
            return string.Format("user id={0};password={1};data source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={2})(PORT={3}))(CONNECT_DATA=(SERVICE_NAME={4})));enlist=false", UserName, Password, HostName, Port, ServiceName);
        }


        /// <summary>
        /// This property is not used by either connection-string builder above.
        /// </summary>
        public string Server { get; set; }
    }
}
