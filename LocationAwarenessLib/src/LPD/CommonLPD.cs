using LocationAwareness.LocationAwarenessLib.Logging;

namespace LocationAwareness.LocationAwarenessLib.LPD
{
    /// <summary>
    /// Where the service keeps its mirror of the common LPD, and the LPD versions it reads.
    /// </summary>
    public class CommonLPD
    {
        public static readonly string[] VERSIONS_SUPPORTED = { "1.0" };

        public static string XML_FOLDER
        {
            get
            {
                return LOG.FOLDER_LOCATION_AWARENESS;
            }
        }

        public static string XML_PATH
        {
            get
            {
                return XML_FOLDER + @"\common_lpd.xml";
            }
        }
    }
}
