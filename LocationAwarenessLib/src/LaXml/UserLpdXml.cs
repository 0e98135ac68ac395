using System.Collections.Generic;

namespace LocationAwareness.LaXml
{
    /// <summary>
    /// Schema of a user's LPD file: one location profile per network.
    /// </summary>
    public class UserLpdXml
    {
        public string Version;

        public List<Profile> Profiles = new List<Profile>();

        /// <summary>
        /// The profile of the network with this SSID, or null.
        /// </summary>
        public Profile SearchProfile(string ssid)
        {
            return Profiles.Find(profile => profile.SSID == ssid);
        }

        public class Profile
        {
            public enum VpnType
            {
                Off,
                On
            }

            public string ProfileName;
            public string Name;
            /// <summary>
            /// The network the profile belongs to: a Wi-Fi SSID, or an Ethernet name with its gateway MAC.
            /// </summary>
            public string SSID;
            public string DefaultPrinter;
            public string Homepage;
            public VpnType VPN;
            public string SelectedVPNConnection;
            public LaXmlBoolean AutoDisconnectWiFi;
            public LaXmlBoolean OptimizePaperDisplay;
            public string SelectedManualPaperDisplayMode;
        }
    }
}
