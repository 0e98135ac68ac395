using LocationAwareness.LocationAwarenessLib.Metrics;

namespace LocationAwareness.LocationAwarenessLib.LPD
{
    /// <summary>
    /// Locates the settings package's data.
    /// </summary>
    public class PackageFinder
    {
        /// <summary>
        /// The settings package's LocalState folder, relative to the user folder.
        /// </summary>
        public static string GetPackageFolder()
        {
            return "Packages\\" + Constants.STR_PACKAGENAME + "\\LocalState";
        }
    }
}
