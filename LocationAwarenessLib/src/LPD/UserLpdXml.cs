/*
 * Loads a user location-profile XML file once, at construction, and answers questions about the
 * one profile that matches the SSID given then. The constructor checks that the file exists and
 * deserializes it through XmlTool into mXml. Each getter then looks the profile up again with
 * SearchProfile(mssid). Some getters catch any exception and return null or false, while others
 * let it reach the caller. VpnParams carries the VPN type and connection name that GetVpnSettings
 * builds.
 */
namespace LocationAwareness.LocationAwarenessLib.LPD
{
    #region using directives

    using System;
    using System.IO;

    using LocationAwareness.LaXml;
    using LocationAwareness.LocationAwarenessLib.Logging;
    using LocationAwareness.LocationAwarenessLib.Resources;

    #endregion

    /// <summary>
    /// User LPD XML class.
    /// </summary>
    public class UserLpdXml : IUserLpd
    {
        #region Fields

        /// <summary>
        /// Fixed at construction; it selects which profile every getter reads.
        /// </summary>
        private string mssid;
        /// <summary>
        /// Assigned only in the constructor; if deserialization fails, no instance is created.
        /// </summary>
        private LaXml.UserLpdXml mXml;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserLpdXml"/> class.
        /// </summary>
        /// <param name="filepath">
        /// The filepath.
        /// </param>
        /// <param name="ssid">
        /// The SSID
        /// </param>
        /// <exception cref="FileNotFoundException">
        /// XML file is missing
        /// </exception>
        public UserLpdXml(string filepath, string ssid)
        {
            LOG.LogEntry();
            LOG.Debug("UserLPD SSID = " + ssid);
            mssid = ssid;

            LOG.Debug(DebugStrings.LPD_USER_CONSTRUCTOR + " " + filepath);

            // Checked first so that a missing file raises FileNotFoundException with the path in
            // its message, rather than whatever the deserializer would throw.
            if (!File.Exists(filepath))
            {
                string excpmsg = ErrorStrings.ERROR_LPD_USER_MISSING + " " + filepath;
                LOG.Warning(excpmsg);
                throw new FileNotFoundException(excpmsg);
            }

            // Any deserialization failure is logged with the path and rethrown by a bare throw,
            // which keeps the original exception and stack trace.
            try
            {
                this.mXml = XmlTool.Deserialize<LaXml.UserLpdXml>(filepath);
            }
            catch (Exception)
            {
                LOG.Warning(ErrorStrings.ERROR_LPD_USER_OPEN + " " + filepath);
                throw;
            }

            LOG.LogExit();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Compares profile and reference versions.
        /// </summary>
        /// <returns>
        /// True or false
        /// </returns>
        public bool VersionCheck()
        {
            // version check
            foreach (string version in CommonLPD.VERSIONS_SUPPORTED)
            {
                // This is an exact, case-sensitive string comparison, and the first match returns
                // true; if VERSIONS_SUPPORTED is empty, the method always returns false.
                if (this.mXml.Version == version)
                {
                    return true;
                }
            }

            LOG.Warning(ErrorStrings.ERROR_LPD_USER_VERSION);
            return false;
        }

        /// <summary>
        /// Get default printer
        /// </summary>
        /// <returns>
        /// The default printer
        /// </returns>
        public string GetDefaultPrinter()
        {
            // Unlike most neighbouring getters, this has no try/catch, so an exception from the
            // lookup reaches the caller.
            return this.mXml.SearchProfile(mssid).DefaultPrinter;
        }

        /// <summary>
        /// Optimize paper display
        /// </summary>
        /// <returns>
        /// T/F
        /// </returns>
        public bool OptimizePaperDisplay()
        {
            try
            {
                var opr = this.mXml.SearchProfile(mssid).OptimizePaperDisplay;
                // Only LaXmlBoolean.True gives true; any other value, or any exception in the
                // lookup, gives false.
                return (opr == LaXmlBoolean.True);
            }
            catch (Exception ex)
            {
                LOG.Debug(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Select manual paper display mode
        /// </summary>
        /// <returns>
        /// A string with the display mode
        /// </returns>
        public string SelectedManualPaperDisplayMode()
        {
            try
            {
                // A null return covers both an unset value and a failed lookup, so callers cannot
                // tell the two apart.
                return this.mXml.SearchProfile(mssid).SelectedManualPaperDisplayMode;
            }
            catch (Exception ex)
            {
                LOG.Debug(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Gets a wrapper VPN object
        /// </summary>
        /// <returns></returns>
        public VpnParams GetVpnSettings()
        {
            var result = new VpnParams();
            // Not guarded, so exceptions from the lookup propagate.
            var profile = this.mXml.SearchProfile(mssid);

            // Only On maps to VPN_MS; every other VpnType value falls through to VPN_OFF with
            // empty Parameters.
            switch (profile.VPN)
            {
                case LaXml.UserLpdXml.Profile.VpnType.On:
                    result.Type = VpnType.VPN_MS;
                    var selectedVpn = profile.SelectedVPNConnection;
                    if (selectedVpn == null)
                    {
                        // The selectedVPNConnection should be checked for
                        // nonnull before use
                        LOG.Warning(WarningStrings.LPD_USER_VPN_CONNECTION_MISSING);
                        // The single-string ArgumentNullException constructor takes this text as
                        // the parameter name.
                        throw new ArgumentNullException(WarningStrings.LPD_USER_VPN_CONNECTION_MISSING);
                    }

                    // A null connection name was rejected above, so the name is stored unchanged;
                    // PbkFile is not set here and stays empty.
                    result.Parameters = selectedVpn;
                    LOG.Debug("vpnProgram = [" + selectedVpn + "]");
                    break;
                default:
                    result.Type = VpnType.VPN_OFF;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Get homepage
        /// </summary>
        /// <returns></returns>
        public string GetHomepage()
        {
            try
            {
                return this.mXml.SearchProfile(mssid).Homepage;
            }
            catch (Exception ex)
            {
                LOG.Debug(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Get current profile
        /// </summary>
        /// <returns>
        /// A profile name
        /// </returns>
        public string GetCurrentProfile()
        {
            try
            {
                return this.mXml.SearchProfile(mssid).ProfileName;
            }
            catch (Exception ex)
            {
                LOG.Debug(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Uses the same True-only rule as OptimizePaperDisplay, but without a catch, so lookup
        /// exceptions propagate.
        /// </summary>
        public bool GetAutoDisconnect()
        {
            var ret = this.mXml.SearchProfile(mssid).AutoDisconnectWiFi;

            if (ret != LaXmlBoolean.True)
                return false;
            
            return true;
        }

        public string GetName()
        {
            try
            {
                // Reads Name, which is separate from the ProfileName that GetCurrentProfile
                // returns; any exception yields null.
                return this.mXml.SearchProfile(mssid).Name;
            }
            catch (Exception ex)
            {
                LOG.Debug(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns true exactly when SearchProfile returns a non-null profile; exceptions from the
        /// lookup still propagate.
        /// </summary>
        public bool IsProfilePresent()
        {
            var profile = this.mXml.SearchProfile(mssid);
            if (profile != null)
            {
                return true;
            }
            return false;
        }
        #endregion
    }

    public partial class VpnParams
    {
        #region Fields
        /// <summary>
        /// Holds the enum's default value until it is assigned; GetVpnSettings assigns it on every
        /// path that returns.
        /// </summary>
        private VpnType mtype;

        public VpnType Type
        {
            get
            {
                return this.mtype;
            }
            set
            {
                this.mtype = value;
            }
        }

        /// <summary>
        /// Starts empty, and the setter maps null to empty, so Parameters never returns null.
        /// </summary>
        private string mparam = string.Empty;
        public string Parameters
        {
            get
            {
                return mparam;
            }
            set
            {
                string newvalue = value;
                if (newvalue == null)
                {
                    newvalue = String.Empty;
                }
                this.mparam = newvalue;
            }
        }

        /// <summary>
        /// Starts empty, but unlike Parameters, the setter stores null as given.
        /// </summary>
        private string mPbkFile = string.Empty;
        public string PbkFile
        {
            get
            {
                return this.mPbkFile;
            }
            set
            {
                this.mPbkFile = value;
            }
        }
        #endregion
    }
}
