/*
 * Holds StartingCltrAppEdptId and EndingCltrAppEdptId as a settable pair.
 */
namespace PrireVik.AMI.Tools.BulkLoader.FanDevicesNormailzation
{
    public class DatabaseUpdateTaskParameters
    {
        public int StartingCltrAppEdptId { get; set; }
        public int EndingCltrAppEdptId { get; set; }
    }
}
