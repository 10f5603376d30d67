namespace PrireVik.AMI.Tools.BulkLoader.FanDevicesNormailzation
{
    public class DatabaseUpdateTaskParameters
    {
        private int fd;
        private int fe;

        public int StartingCltrAppEdptId { get => fd; set => fd = value; }
        public int EndingCltrAppEdptId { get => fe; set => fe = value; }

        public DatabaseUpdateTaskParameters()
        {
        }
    }
}
