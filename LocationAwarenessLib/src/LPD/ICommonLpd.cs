namespace LocationAwareness.LocationAwarenessLib.LPD
{
    /// <summary>
    /// Settings are read per named location profile, plus values shared across profiles such as the
    /// gateway and service version.
    /// </summary>
    public interface ICommonLpd
    {
        /// <summary>
        /// Check that the schema version is supported.
        /// </summary>
        /// <returns>true when when the version is compatible. False when the version is not compatible.</returns>
        bool VersionCheck();
        /// <summary>
        /// Get the status of the FPS setting in the location profile.
        /// </summary>
        /// <returns>true when FPS is enabled. False otherwise.</returns>
        bool GetFPS(string profilename);
        /// <summary>
        /// Get the status of the ICS setting in the location profile.
        /// </summary>
        /// <returns>true when ICS is enabled. False otherwise.</returns>
        bool GetICS(string profilename);
        /// <summary>
        /// Get the status of the IWF setting in the location profile.
        /// </summary>
        /// <returns>true when IWF is enabled. False otherwise.</returns>
        bool GetIWF(string profilename);
        /// <summary>
        /// Get the status of the Override setting in the common section.
        /// </summary>
        /// <returns>true when Override is enabled. False otherwise.</returns>
        bool GetOverride(string profilename);
        /// <summary>
        /// Get the status of the AutoDisconnect setting in the common section.
        /// </summary>
        /// <returns>true when Autodisconnect is enabled. False otherwise.</returns>
        bool GetAutoDisconnect(string profilename);
        /// <summary>
        /// Get the current gateway.
        /// </summary>
        /// <returns>current gateway mac address</returns>
        string GetCurrentGateway();
        /// <summary>
        /// Set the current gateway
        /// </summary>
        /// <param name="gateway">current gateway mac address</param>
        void SetCurrentGateway(string gateway);
        /// <summary>
        /// Get the current version of the LPD schema in use by the common executables.
        /// </summary>
        /// <returns>a string containing the current version of the LPD schema in use by the common executables,</returns>
        string GetServiceVersion();
        /// <summary>
        /// Set the current version of the LPD schema in use by the common executables.
        /// </summary>
        /// <param name="version">the current version of the LPD schema in use by the common executables</param>
        void SetServiceVersion(string version);
        /// <summary>
        /// Returns true when the named profile exists in the location profile data.
        /// </summary>
        bool IsProfilePresent(string profilename);
    }
}
