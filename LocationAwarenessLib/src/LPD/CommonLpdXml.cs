namespace LocationAwareness.LocationAwarenessLib.LPD
{
    #region using directives

    using System;

    using LocationAwareness.LaXml;
    using LocationAwareness.LocationAwarenessLib.Logging;

    #endregion

    /// <summary>
    /// Common LPD XML class.
    /// </summary>
    public class CommonLpdXml : ICommonLpd
    {
        #region Fields

        /// <summary>
        /// Parsed file contents, set once in the constructor.
        /// </summary>
        private LaXml.CommonLpdXml mXml;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonLpdXml"/> class.
        /// </summary>
        /// <param name="filepath">
        /// The filepath.
        /// </param>
        /// <exception cref="FileNotFoundException">
        /// XML file is missing
        /// </exception>
        public CommonLpdXml(string filepath)
        {
            LOG.Debug("CommonLPD " + filepath);
            this.mXml = XmlTool.Deserialize<LaXml.CommonLpdXml>(filepath);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Writes the content to the file.
        /// </summary>
        public static void Serialize(string filepath, CommonLpdXml xml)
        {
            XmlTool.Serialize(filepath, xml.mXml);
        }

        public bool VersionCheck()
        {
            return Array.IndexOf(CommonLPD.VERSIONS_SUPPORTED, this.mXml.Version) != -1;
        }

        public bool GetFPS(string profilename)
        {
            return IsOn(profilename, profile => profile.FPS);
        }

        public bool GetICS(string profilename)
        {
            return IsOn(profilename, profile => profile.ICS);
        }

        public bool GetIWF(string profilename)
        {
            return IsOn(profilename, profile => profile.IWF);
        }

        public bool GetOverride(string profilename)
        {
            return IsOn(profilename, profile => profile.Override);
        }

        public bool GetAutoDisconnect(string profilename)
        {
            return IsOn(profilename, profile => profile.AutoDisconnect);
        }

        public string GetCurrentGateway()
        {
            return this.mXml.CurrentGateway;
        }

        public void SetCurrentGateway(string gateway)
        {
            this.mXml.CurrentGateway = gateway;
        }

        public string GetServiceVersion()
        {
            return this.mXml.ServiceVersion;
        }

        public void SetServiceVersion(string version)
        {
            this.mXml.ServiceVersion = version;
        }

        public bool IsProfilePresent(string profilename)
        {
            return this.mXml.SearchProfile(profilename) != null;
        }
        #endregion

        /// <summary>
        /// Only an explicit True in an existing profile counts as on.
        /// </summary>
        private bool IsOn(string profilename, Func<LaXml.CommonLpdXml.Profile, LaXmlBoolean> setting)
        {
            var profile = this.mXml.SearchProfile(profilename);
            return profile != null && setting(profile) == LaXmlBoolean.True;
        }
    }
}
