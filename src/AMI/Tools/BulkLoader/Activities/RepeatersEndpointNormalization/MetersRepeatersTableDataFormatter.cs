/*
 * Writes one Meters row per endpoint, using the endpoint ID as the meter ID and putting the serial
 * number into the meter number. The constructor fixes the service location ID and the date in the
 * template, leaving only the two per-record placeholders.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{

	public class MetersRepeatersTableDataFormatter : TableDataFormatter

	{   

		#region Private Members

		/// <summary>
		/// Per record, METERNO becomes T9 followed by the serial number, so serial 12345 gives
		/// T912345. SERVICELOCATIONID and LASTMETERPRGDTM take the constructor's values.
		/// </summary>
		string format = "{0},1,T9{3},,,,0,,,,1,,,,,,,{2},T9F0145A5A5A00,201407,,,,,06.30lease_Focus,543133310031333631,{1},,,0";
        
		#endregion 


		#region Protected Properties

		protected override string TableDataFormat
		{
			get
			{
				return format;
			}
		}

		

		protected override int RecordSize
		{
			get
			{
                return format.Length + SpecifierLength * 3 - 9 + NewLineSize;
			}
		}

		protected override string TableName
		{
			get
			{
				return "Meters";
			}
		}

		protected override int NoOfEndpointPerFileChunk
		{
			get
			{
				return 1000000;
			}        
		}

		#endregion

		#region Constructor

		public MetersRepeatersTableDataFormatter(
			TableFormatterParameters parameters) : 
			base(parameters)
		{
            // Sets the inherited BufferSize to 800 for this table.
            BufferSize = 800; 

			// Requires the meters subtype; otherwise this is null, and reading ServiceLocationID
			// below throws NullReferenceException.
			MetersRepeatersTableFormatterParameters meterParameters = parameters as MetersRepeatersTableFormatterParameters;

			// Uses ActivityDateTime.Date, so the time part is midnight. The template's {3} is
			// renumbered to {1} to take the serial number.
			format = string.Format(format, "{0}", parameters.ActivityDateTime.Date.ToString(parameters.DateTimeFormat), meterParameters.ServiceLocationID, "{1}");
		}

		#endregion 

		#region Protected Methods
		protected override string GetEndpointRecord(int endpointID, int serialNumber)
		{
			return string.Format(TableDataFormat, endpointID, serialNumber);
		}

		protected override string GetTableColumns()
		{
			string columns =
                "METERID,ORGANIZATIONID,"
                         + "METERNO,SERIALNUMBER,"
                         + "SEALNUMBER,SEALNUMBER2,"
                         + "ARCHIVE,BILLINGCYCLEID,"
                         + "MAPLOCATIONID,MSOBJECTID,"
                         + "METERTYPEID,MULTIPLIER,"
                         + "DEMANDMULTIPLIER,CONNECTIVITYCHANGEDDATE,"
                         + "CUSTOMEROUTAGEDATE,SUBSTATIONCODEID,"
                         + "CUSTOMERID,SERVICELOCATIONID,CUSTOM1,"
                         + "CUSTOM2,LINESECTIONID,"
                         + "FORM,BASE,CLASS,FIRMWAREVERSION,"
                         + "ANSIIDNTYCD,LASTMETERPRGDTM DATE 'MM/DD/YYYY HH24:MI',"
                         + "UNITOFMEASURE,GASMTRCNSTNTRT,METERPGMCD";

			return columns;
		}

		#endregion 

	}


	
}
