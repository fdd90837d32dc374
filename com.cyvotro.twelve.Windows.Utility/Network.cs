using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// network state
    /// </summary>
    public static class Network
    {
        /// <summary>
        /// tells whether any network interface is up, loopback included
        /// </summary>
        /// <remarks>
        /// The sync does not start when this is false (OfflineException). Loopback counts, so a
        /// server on the same machine can be reached without any other network. Mono reports a
        /// loopback interface as Unknown rather than Up, so for loopback anything but Down counts.
        /// When the interfaces cannot be read, true is returned and the connection attempt itself
        /// tells whether the server is reachable.
        /// </remarks>
        /// <returns></returns>
        public static bool IsNetworkAvailable()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up
                    || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down));
            }
            catch (NetworkInformationException ex)
            {
                Logger.Instance.Log(Level.Debug, "Network.IsNetworkAvailable", ex, "Network interfaces cannot be read; assuming a network.");
                return true;
            }
        }
    }
}
