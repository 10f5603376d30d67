using System;
using System.Text;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;


namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class RouteBIDsTableDataFormatterParameters : TableFormatterParameters
    {
        public TypeOfLoadingEnum TypeOfLoading { get; set; }
    }

    /// <summary>
    /// This class will be used to create data file for routebids table.
    /// </summary>
    public class RouteBIDsTableDataFormatter : TableDataFormatter
    {
        #region private Data Members
        string format = "{0},{1},{2},{3},6/5/2013,SYSTEM,,,";
        TypeOfLoadingEnum typeOfLoading;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets / sets the table column and format.
        /// </summary>

        protected override string TableDataFormat
        {
            get { return format; }

        }

        /// <summary>
        /// Gets Row size
        /// </summary>
        protected override int RecordSize { get { return format.Length + (SpecifierLength * 3) - 6 + NewLineSize; } }

        /// <summary>
        /// Gets the table name
        /// </summary>
        protected override string TableName
        {
            get { return "routebids"; }
        }

        protected override int NoOfEndpointPerFileChunk { get { return 1000000; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Unique constructor for this class.
        /// </summary>
        /// <param name="parameters">Parameters required to execute this activity</param>
        public RouteBIDsTableDataFormatter(RouteBIDsTableDataFormatterParameters parameters)
            : base(parameters)
        {
            typeOfLoading = parameters.TypeOfLoading;
        }
        #endregion

        /// <summary>
        /// Method required to generate record data
        /// </summary>
        protected override string GetEndpointRecord(Int32 endpointID, Int32 serialNumber)
        {
            string EdptRouteBid = "";
            if (typeOfLoading == TypeOfLoadingEnum.HV)
            {
                EdptRouteBid = "T7" + DateTime.Now.Year.ToString();
            }
            else
            {
                EdptRouteBid = "T1" + DateTime.Now.Year.ToString();
            }

            string HexaString = serialNumber.ToString("X");
            string newserialnumberRouteBid = EdptRouteBid+HexaString.PadLeft(8,'0');

            string strbase64FormattedDecimalRouteBIDWithSecurity = Convert.ToBase64String(BitConverter.GetBytes(serialNumber));
            string base64FormattedPassword = Convert.ToBase64String(BitConverter.GetBytes(serialNumber));

            return string.Format(TableDataFormat, newserialnumberRouteBid, serialNumber , strbase64FormattedDecimalRouteBIDWithSecurity
                , base64FormattedPassword);
        }

        /// <summary>
        /// Get appropriate table columns
        /// </summary>
        /// <returns></returns>
        protected override string GetTableColumns()
        {
            string tableColumns = "CUID,SERIALNUMBER,ROUTEBID,PASSWORD,LASTUPDATEDATE  DATE 'MM/DD/YYYY',LASTUPDATEUSER,ACTVTNSTATUSCODEID,ACTVTNUTCDTM,LASTACTVTNCMDMSGID";
            return tableColumns;
        }
    }
}
