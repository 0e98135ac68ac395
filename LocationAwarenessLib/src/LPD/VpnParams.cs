/*
 * Holds VPN settings whose defaults are Guid.Empty, VPN_OFF and an empty WorkDomainsLan set, so no
 * field starts null.
 */
using System;
using System.Collections.Generic;

namespace LocationAwareness.LocationAwarenessLib.LPD
{
    public partial class VpnParams
    {
        public Guid RasGuid = Guid.Empty;
        public VpnType VpnType = VpnType.VPN_OFF;
        public HashSet<String> WorkDomainsLan = new HashSet<String>();
    }
}
