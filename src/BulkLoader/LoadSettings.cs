/*
 * Makes sure three setting rows exist in the database named by the DbKeyCC app setting (basic LCS,
 * temp LCS and energization start time) and returns the highest ID for each. Each public Insert
 * method asks for its max-ID scalar. If that is zero, it runs the matching insert and then queries
 * the max ID again. The methods keep no state and read the configuration on every call.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;


using PrireVik.Simulation.Tools.BulkLoader.Data.NamedQueries;


namespace BulkLoader
{
    public static class LoadSettings
    {
        private static int MaxLcsBasicSetting()
        {
            // The DbKeyCC key must be present: if it is missing, the indexer yields null and
            // ToString throws.
            string _db = ConfigurationManager.AppSettings["DbKeyCC"].ToString();

            return Convert.ToInt32(SpuSimQueries.GetBulkLoaderLcsBasicSettingMaxIdScalar(_db));

        }

        public static int InsertLcsBasicSetting()
        {
            // A max ID of zero is taken to mean the table has no row yet, so the insert runs only
            // then.
            if (MaxLcsBasicSetting() == 0)
            {
                string _db = ConfigurationManager.AppSettings["DbKeyCC"].ToString();
                SpuSimQueries.InsBulkLoaderLcsBasicSetting(_db);
            }

            // The ID is queried again rather than kept, so the caller gets the max ID as it stands
            // after the insert.
            return MaxLcsBasicSetting();

        }

        private static  int MaxLcsTempSetting()
        {
            string _db = ConfigurationManager.AppSettings["DbKeyCC"].ToString();

            return Convert.ToInt32(SpuSimQueries.GetBulkLoaderLcsTempSettingMaxIdScalar(_db));

        }
        
        public static int InsertLcsTempSetting()
        {
            if (MaxLcsTempSetting() == 0)
            {
                string _db = ConfigurationManager.AppSettings["DbKeyCC"].ToString();
                SpuSimQueries.InsBulkLoaderLcsTempSetting(_db);
            }

            return MaxLcsTempSetting();

        }

        private static int MaxEnrgyztnStrtTimeStng()
        {
            string _db = ConfigurationManager.AppSettings["DbKeyCC"].ToString();

            return Convert.ToInt32(SpuSimQueries.GetBulkLoaderEnrgyztnStrtTimeStngMaxIdScalar(_db));

        }
        

        public static int InsertEnrgyztnStrtTimeStng()
        {
            if (MaxEnrgyztnStrtTimeStng() == 0)
            {
                string _db = ConfigurationManager.AppSettings["DbKeyCC"].ToString();
                SpuSimQueries.InsBulkLoaderEnrgyztnStrtTimeStng(_db);
            }

            return MaxEnrgyztnStrtTimeStng();

        }

    }
}
