/*
 * Sets collectors.cltrappedptid from matching endpoints after the bulk load, using a single Oracle
 * MERGE over an inclusive range of endpoint IDs. Execute only calls UpdateCltrappedptId and
 * returns true. Errors from opening the connection or running the statement propagate to the
 * caller.
 */
using Oracle.DataAccess.Client;
using System;

namespace PrireVik.AMI.Tools.BulkLoader.FanDevicesNormailzation
{
    public class DatabaseUpdateTask : IBulkLoaderActivityTask
    {
        public string Name
        {
            get { return "Update Database for FAN Devices"; }
        }

        public long ExpectedExecutionTime
        {
            get { throw new NotImplementedException();}
        }

        protected string ConnectionString { get; private set; }
        protected DatabaseUpdateTaskParameters Parameters { get; private set; }
        public event TaskProgressEventHandler TaskProgress;

        public DatabaseUpdateTask(string connectionString, DatabaseUpdateTaskParameters parameters)
        {
            ConnectionString = connectionString;
            Parameters = parameters;
            
        }

        public bool Execute()
        {
            UpdateCltrappedptId();
            return true;
        }

        public void UpdateCltrappedptId()
        {
            try
            {
                using (OracleConnection conn = new OracleConnection(ConnectionString))
                {
                    conn.Open();
                    // For every endpoint in the range whose Endpointtypeid is 13, the collector
                    // whose collectorid equals that endpoint's spuid gets cltrappedptid set to the
                    // endpoint's ID. Collectors with no such endpoint are left unchanged. If two
                    // qualifying endpoints share one spuid, Oracle rejects the MERGE, because one
                    // target row would be updated twice.
                    string queryTemplate = @" MERGE
                                    INTO    collectors
                                    USING   (
                                            SELECT e.endpointid as eid, e.spuid as cid
                                     FROM endpoints e
                                     WHERE e.endpointid >= :startId and e.endpointid <= :endId and
                                           e.Endpointtypeid = 13 
                                            )
                                    ON      (collectorid = cid)
                                    WHEN MATCHED THEN
                                    UPDATE
                                    SET     cltrappedptid = eid";
                    using (OracleCommand command = new OracleCommand(queryTemplate, conn))
                    {
                        // ODP.NET binds parameters by position unless BindByName is set. These two
                        // must therefore stay in the order in which :startId and :endId appear in
                        // the statement.
                        command.Parameters.Add(new OracleParameter("startId", Parameters.StartingCltrAppEdptId));
                        command.Parameters.Add(new OracleParameter("endId", Parameters.EndingCltrAppEdptId));
                        command.ExecuteNonQuery();
                    }
                    conn.Close();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }


    }

}
