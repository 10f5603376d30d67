/*
 * Holds addresses and ports for network endpoints. Four of the address setters run IPAddress.Parse
 * before storing. An invalid string throws FormatException and null throws ArgumentNullException,
 * and in both cases the previous value is kept. IPV6Address and both ports are stored unchecked.
 */
using System.Net;
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model
{
    public class AdditionalSettings
    {
        #region Private Declarations
        private string _ipAddressOfM2M;
        private string _ipAddressOfNetSimulator;
        private string _ipv6Address;
        private string _ipAddressOfSPUSimM2M;
        private string _ipAddressOfNMSServer;
        #endregion Private Declarations

        #region Public Properties
        public string IPAddressOfM2M
        {
            get { return _ipAddressOfM2M; }
            set
            {
                IPAddress ip = IPAddress.Parse(value); // Will throw exception if invalid Ip Address is provided
                _ipAddressOfM2M = value;
            }
        }

        public string IPAddressOfNetSimulator
        {
            get { return _ipAddressOfNetSimulator; }
            set
            {
                IPAddress ip = IPAddress.Parse(value); // Will throw exception if invalid Ip Address is provided
                _ipAddressOfNetSimulator = value;
            }
        }

        public string IPV6Address
        {
            get { return _ipv6Address; }
            set
            {
                _ipv6Address = value;
            }
        }
        public string IPAddressOfSPUSimM2M
        {
            get { return _ipAddressOfSPUSimM2M; }
            set
            {
                try
                {
                    IPAddress ip = IPAddress.Parse(value); // Will throw exception if invalid Ip Address is provided
                }
                catch (System.Exception ex)
                {
                    // Rethrows the parse error before the assignment below, so the field never
                    // takes a rejected value.
                    throw ex;
                }
                _ipAddressOfSPUSimM2M = value;
            }
        }
        public string IPAddressOfNMSServer
        {
            get { return _ipAddressOfNMSServer; }
            set
            {
                try
                {
                    IPAddress ip = IPAddress.Parse(value); // Will throw exception if invalid Ip Address is provided
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                _ipAddressOfNMSServer = value;
            }
        }
        /// <summary>
        /// Ports are not range-checked: any int, including 0 or a value above 65535, is stored.
        /// </summary>
        public int M2MPort { get; set; }
        public int SBSPort { get; set; }
        #endregion
    }
}
