/*
 * Serializable data holders with no behaviour: SvcResponse carries a state snapshot and nests a
 * list of ClientInfo entries, while VersionInfo carries one version string.
 */
using System;
using System.Collections.Generic;

namespace AlleRel
{
    [Serializable]
    public class ClientInfo
    {
        public string Name { get; set; }

        public string IPAddress { get; set; }

        public string MacAddress { get; set; }
    }

    [Serializable]
    public class SvcResponse
    {
        public string State { get; set; }

        /// <summary>
        /// Holds DateTime.MinValue until it is set.
        /// </summary>
        public DateTime LastEvntTimeStamp { get; set; }

        public string LastEvngState { get; set; }

        public string ServiceStatus { get; set; }

        /// <summary>
        /// Stays null until a caller assigns it, because no default list is created.
        /// </summary>
        public List<ClientInfo> Clients { get; set; }

        public int ErrorCode { get; set; }

        public string SSID { get; set; }
        
        public string Key { get; set; }

        public string Adapter { get; set; }

        public bool IcsAllowed { get; set; }

        public bool CarrierInhibited { get; set; }
    }

    [Serializable]
    public class VersionInfo
    {
        public string VersionNum { get; set; }
    }
}
