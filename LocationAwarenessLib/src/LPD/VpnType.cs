/*
 * VPN modes with explicit values, so VPN_MS is 1 and VPN_3RD_PARTY is 2 despite the declaration
 * order.
 */
namespace LocationAwareness.LocationAwarenessLib.LPD
{
    public enum VpnType
    {
        VPN_OFF = 0,
        VPN_3RD_PARTY = 2,
        VPN_MS = 1
    }
}
