using System;

namespace LocationAwareness.LocationAwarenessLib.DllInterface
{
    /// <summary>
    /// Class used to control the laptop built in Firewall.
    /// </summary>
    internal class FirewallLibInterface
    {
        /// <summary>
        /// Constant value for false flag.
        /// </summary>
        private const int FALSE = 0;

        /// <summary>
        /// Constant value for true flag.
        /// </summary>
        private const int TRUE = 1;

        /// <summary>
        /// This object is used for lock.
        /// </summary>
        private static object lockobj = new object();

        /// <summary>
        /// Enables or disables the Firewall
        /// </summary>
        /// <param name="enable">TRUE = enable, FALSE = disable</param>
        /// <param name="mask">mask combination of the ProfileMask Enum</param>
        public static void SetFirewall(bool enable, int mask)
        {
            // One lock covers both set and get, so calls into the native library never overlap.
            lock (lockobj)
            {
                int statusval = enable ? TRUE : FALSE;
                // The mask may combine several ProfileMask flags; a nonzero return is a failure
                // code and is passed on inside the exception message.
                int rval = LaNative.FirewallLib.SetFirewallStatus(statusval, mask);
                if (rval != 0)
                {
                    throw new DllException("Failed to set firewall status, mask = " + mask + " ErrorCode = " + rval);
                }
            }
        }

        /// <summary>
        /// Gets the status of the Firewall
        /// </summary>
        /// <param name="mask">Only one ProfileMask flag value can be passed to this.</param>
        /// <returns>If mask is set , it returns status of the respective field.
        /// If mask is 0, it returns true only when all the profiles are ON.</returns>
        public static unsafe bool GetFirewall(int mask)
        {
            bool retval;
            lock (lockobj)
            {
                // Seeded with TRUE and overwritten through the pointer by the native call; a
                // status of 0 or 1 is accepted only after rval reports success.
                int status = TRUE;
                // The address of a local is passed in, so the method must be unsafe; the pointer
                // is only used during this call.
                int rval = LaNative.FirewallLib.GetFirewallStatus(mask, &status);

                if (rval != 0)
                {
                    throw new DllException("Failed to get firewall status. " + mask + " ERROR = " + rval);
                }

                // Only 0 and 1 are valid; any other value the library writes throws instead of
                // being read as true.
                if (status == FALSE)
                {
                    retval = false;
                }
                else if (status == TRUE)
                {
                    retval = true;
                }
                else
                {
                    throw new DllException("Invalid status value: " + status);
                }
            }

            return retval;
        }

        /// <summary>
        /// Exception raised when the firewall library reports a failure.
        /// </summary>
        [Serializable]
        public class DllException : Exception
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DllException"/> class.
            /// </summary>
            /// <param name="msg">Error message.</param>
            public DllException(string msg)
                : base(msg)
            {
            }
        }

        /// <summary>
        /// Available Firewall Profiles
        /// </summary>
        public enum ProfileMask
        {
            /// <summary>
            /// No Profiles are available
            /// </summary>
            NONE = 0x00,

            /// <summary>
            /// Public Network Profile
            /// </summary>
            PUBLIC = 0x01,

            /// <summary>
            /// Private Network Profile
            /// </summary>
            PRIVATE = 0x02,

            /// <summary>
            /// Domain Network Profile
            /// </summary>
            DOMAIN = 0x04
        }
    }
}
