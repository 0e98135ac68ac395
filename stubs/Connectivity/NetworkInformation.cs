// Stand-in for the WinRT namespace Windows.Networking.Connectivity, which exists only on Windows.
// It reports this machine's network interfaces through System.Net.NetworkInformation, and the saved
// networks of the Wi-Fi adapter stand-in (stubs/native/wlanapi.c), whose state file
// $WLAN_STATE_FILE both read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Windows.Networking.Connectivity
{
    public enum NetworkConnectivityLevel
    {
        None,
        LocalAccess,
        ConstrainedInternetAccess,
        InternetAccess
    }

    public class NetworkAdapter
    {
        /// <summary>
        /// IANA interface type: 6 Ethernet, 71 Wi-Fi.
        /// </summary>
        public uint IanaInterfaceType { get; internal set; }

        public Guid NetworkAdapterId { get; internal set; }
    }

    public class ConnectionProfile
    {
        private readonly NetworkConnectivityLevel mLevel;

        internal ConnectionProfile(string name, NetworkInterfaceType type, Guid adapter, NetworkConnectivityLevel level)
        {
            ProfileName = name;
            NetworkAdapter = new NetworkAdapter { IanaInterfaceType = (uint)type, NetworkAdapterId = adapter };
            mLevel = level;
        }

        public string ProfileName { get; }

        public NetworkAdapter NetworkAdapter { get; }

        public NetworkConnectivityLevel GetNetworkConnectivityLevel()
        {
            return mLevel;
        }
    }

    public static class NetworkInformation
    {
        /// <summary>
        /// The Wi-Fi adapter stand-in's id; stubs/native/wlanapi.c answers to the same.
        /// </summary>
        private static readonly Guid WifiAdapterId = new Guid("d3e1f7a0-5c2b-4b8e-9f61-2a7c4e0b9d15");

        /// <summary>
        /// One profile per network interface but loopback, named after it: connected when it is up,
        /// with internet access when it has a gateway. Then one profile per saved Wi-Fi network, the
        /// connected one with internet access while the radio is on.
        /// </summary>
        public static IReadOnlyList<ConnectionProfile> GetConnectionProfiles()
        {
            List<ConnectionProfile> profiles = new List<ConnectionProfile>();
            foreach (NetworkInterface iface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (iface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }

                NetworkConnectivityLevel level = NetworkConnectivityLevel.None;
                if (iface.OperationalStatus == OperationalStatus.Up)
                {
                    level = iface.GetIPProperties().GatewayAddresses.Count > 0
                        ? NetworkConnectivityLevel.InternetAccess
                        : NetworkConnectivityLevel.LocalAccess;
                }

                profiles.Add(new ConnectionProfile(iface.Name, iface.NetworkInterfaceType, AdapterId(iface.Name), level));
            }

            string stateFile = Environment.GetEnvironmentVariable("WLAN_STATE_FILE");
            if (!string.IsNullOrEmpty(stateFile) && File.Exists(stateFile))
            {
                string[] state = File.ReadAllLines(stateFile);
                bool radioOn = state.Contains("radio on");
                foreach (string line in state.Where(l => l.StartsWith("profile ")))
                {
                    string name = line.Substring("profile ".Length);
                    bool connected = radioOn && state.Contains("connected " + name);
                    profiles.Add(new ConnectionProfile(name, NetworkInterfaceType.Wireless80211, WifiAdapterId,
                        connected ? NetworkConnectivityLevel.InternetAccess : NetworkConnectivityLevel.None));
                }
            }

            return profiles;
        }

        /// <summary>
        /// A stable id for an interface, which has a name but no GUID here.
        /// </summary>
        private static Guid AdapterId(string name)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }
    }
}
