// Stand-in for the maker's native firewall library (LaNative.FirewallLib), which is not available
// here: the status of each firewall profile is kept in this process, all on at first.
namespace LaNative
{
    public static unsafe class FirewallLib
    {
        /// <summary>
        /// Public, private and domain: the ProfileMask bits.
        /// </summary>
        private const int ALL_PROFILES = 0x07;

        private static int mProfilesOn = ALL_PROFILES;

        /// <summary>
        /// Turns the profiles in mask on (status 1) or off (0); returns 0, success.
        /// </summary>
        public static int SetFirewallStatus(int status, int mask)
        {
            mProfilesOn = status != 0 ? mProfilesOn | mask : mProfilesOn & ~mask;
            return 0;
        }

        /// <summary>
        /// Writes 1 when the profile in mask is on (mask 0: when all are on), else 0; returns 0, success.
        /// </summary>
        public static int GetFirewallStatus(int mask, int* status)
        {
            int profiles = mask == 0 ? ALL_PROFILES : mask;
            *status = (mProfilesOn & profiles) == profiles ? 1 : 0;
            return 0;
        }
    }
}
