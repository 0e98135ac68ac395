using System.Collections.Generic;

namespace LocationAwareness.LaXml
{
    /// <summary>
    /// Schema of the common LPD file: the settings of each location profile that the service applies.
    /// </summary>
    public class CommonLpdXml
    {
        public string Version;
        public string ServiceVersion;
        public string CurrentGateway;

        public List<Profile> Profiles = new List<Profile>();

        /// <summary>
        /// The profile with this name, or null.
        /// </summary>
        public Profile SearchProfile(string profileName)
        {
            return Profiles.Find(profile => profile.ProfileName == profileName);
        }

        public class Profile
        {
            public string ProfileName;
            public LaXmlBoolean FPS;
            public LaXmlBoolean ICS;
            public LaXmlBoolean IWF;
            public LaXmlBoolean Override;
            public LaXmlBoolean AutoDisconnect;
        }
    }
}
