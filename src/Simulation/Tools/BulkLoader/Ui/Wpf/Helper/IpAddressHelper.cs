using System;
using System.Linq;
using System.Net;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper
{
    /// <summary>
    /// Helper Class for IPV6 address generation
    /// </summary>
    public class IpAddressHelper
    {
        /// <summary>
        /// Function to generate the IPV6 address
        /// </summary>
        /// <param name="subnet">Subnet prefix(eg:fdfd)</param>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="collectorId">Base Collector Id</param>
        public static string GetIPV6Address(string subnet, int serialNumber, int collectorId)
        {
            // The first 16 bits of the address come from the subnet. The next 48 bits hold the
            // collector ID, and the last 64 bits hold the serial number.
            int numBits = 16;
            var numNodes = 64 - numBits;
            UInt64 nodesMask = (1UL << numNodes) - 1;
            // Only the low 48 bits of collectorId are kept. A negative ID makes Convert.ToUInt64
            // throw OverflowException.
            var nodesValue = Convert.ToUInt64(collectorId) & nodesMask;
            // Appending "::" makes a bare prefix such as "fdfd" parse as a full IPv6 address.
            subnet += "::";
            var bytes = GetIpAddressClassBytes(subnet, numBits, nodesValue);

            var serialNumberUint = Convert.ToUInt64(serialNumber);
            // BitConverter gives little-endian bytes on Windows, so the array is reversed into
            // network (big-endian) order. For example, subnet "fdfd", collector 5 and serial 10
            // give "fdfd:0:0:5::a".
            var tempArray = BitConverter.GetBytes(serialNumberUint).Reverse().ToArray();
            Array.Copy(tempArray, 0, bytes, 8, 8);
            var ipAdd = new IPAddress(bytes);
            return ipAdd.ToString();
        }

        /// <summary>
        /// Function to generate the address
        /// </summary>
        public static byte[] GetIpAddressClassBytes(string ipAddress, int prefixBitSize, UInt64 collectorNumberVal)
        {
            var baseAddressBytes = new byte[16]; // Complete ip
            var prefixBytes = IPAddress.Parse(ipAddress).GetAddressBytes().Take(8).ToArray();
            // The bytes are reversed so the big-endian prefix reads as a numeric UInt64 on a
            // little-endian machine.
            var reversedPrefixBytes = prefixBytes.Reverse().ToArray();
            var prefixBytesVar = BitConverter.ToUInt64(reversedPrefixBytes, 0);
            // Shifting right and then back left clears everything below the top prefixBitSize
            // bits. With a size of 16, 0xFDFD1234... becomes 0xFDFD000000000000.
            prefixBytesVar >>= 64 - prefixBitSize;
            prefixBytesVar <<= 64 - prefixBitSize;

            // The OR relies on collectorNumberVal fitting below the prefix bits, which the callers
            // ensure by masking.
            var convertedBytes = prefixBytesVar | collectorNumberVal;

            var bytes = BitConverter.GetBytes(convertedBytes).Reverse().ToArray();
            // Only the first 8 bytes are filled here. The last 8 bytes are zero until a caller
            // copies in the interface ID.
            Array.Copy(bytes, baseAddressBytes, 8);
            return baseAddressBytes;
        }

        /// <summary>
        /// Function to generate the address
        /// </summary>
        /// <param name="subnet">Collector Subnet</param>
        /// <param name="collectorId">Collector Id</param>
        /// <returns>Converted string of IP address</returns>
        public static string GetIPV6AddressClass(string subnet, int collectorId)
        {
            // This builds the same upper half as GetIPV6Address but leaves the interface ID at
            // zero. For example, "fdfd" with collector 5 gives "fdfd:0:0:5::".
            int numBits = 16;
            var numNodes = 64 - numBits;
            UInt64 nodesMask = (1UL << numNodes) - 1;
            var nodesValue = Convert.ToUInt64(collectorId) & nodesMask;
            subnet += "::";
            var bytes = GetIpAddressClassBytes(subnet, numBits, nodesValue);
            var ipAdd = new IPAddress(bytes);
            return ipAdd.ToString();
        }
    }
}
