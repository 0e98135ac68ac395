using System;

namespace LocationAwareness.LocationAwarenessLib.LPD
{
    /// <summary>
    /// Reads settings for the current user's active location profile; no method takes a profile
    /// name.
    /// </summary>
    public interface IUserLpd
    {
        /// <summary>
        /// Check that the schema version is supported.
        /// </summary>
        /// <returns>true when when the version is compatible. False when the version is not compatible.</returns>
        bool VersionCheck();
        /// <summary>
        /// Get the value of the default printer from the Predictive location configuration file.
        /// </summary>
        /// <returns>String that contains the default printer.</returns>
        string GetDefaultPrinter();
        /// <summary>
        /// Get the value of the VPN Settings from an xml document containing the location profile for a user.
        /// </summary>
        /// <returns>VPN settings</returns>
        VpnParams GetVpnSettings();
        /// <summary>
        /// Get the value of the homepage from the Predictive Location configuration file.
        /// </summary>
        /// <returns>String that contains the homepage.</returns>
        string GetHomepage();
        /// <summary>
        /// Get the value of the current profilename from the Predictive Location configuration file.
        /// </summary>
        /// <returns>String that contains the profile name.</returns>
        string GetCurrentProfile();
        /// <summary>
        /// Get the status of the Disconnect at Startup setting from the Predictive Location configuration file.
        /// </summary>
        /// <returns>true when Disconnect at Startup is enabled. False otherwise.</returns>
        bool GetAutoDisconnect();
        /// <summary>
        /// Check that current profile is present on system for this user.
        /// </summary>
        /// <returns>true when profile is present for this user. False when the profile is not there and Predictive Location is being disabled for this user login session.</returns>
        bool IsProfilePresent();
        /// <summary>
        /// Get the name of location profile from Predictive Location configuration file.
        /// </summary>
        /// <returns>String that contains the name.</returns>
        string GetName();
        /// <summary>
        /// Get the IWF mode from Predictive Location configuration file.
        /// </summary>
        /// <returns>true when enabled (normal mode) False otherwise (requested mode)</returns>
        bool OptimizePaperDisplay();
        /// <summary>
        /// Returns the manual mode used when OptimizePaperDisplay reports false.
        /// </summary>
        string SelectedManualPaperDisplayMode();
    }
}
