/*
 * Holds fixed strings that identify the application, its install folder, its package and its
 * report suite for metrics code.
 */
namespace LocationAwareness.LocationAwarenessLib.Metrics
{
    public class Constants
    {
        public static readonly string STR_APPNAME = "settings";
        public static readonly string STR_APPID = "APP_ID_PLACEHOLDER";
        /// <summary>
        /// A verbatim string with no drive letter, so callers must combine it with a root
        /// themselves.
        /// </summary>
        public static readonly string STR_INSTALLFOLDER = @"Program Files (x86)\Lenovo\LocationAware";
        public static readonly string STR_PACKAGENAME = "EvritraCorporation.EvritraSettings_4642shxvsv8s2";
        public static readonly string STR_REPORT_SUITE = "REPORT_SUITE_PLACEHOLDER";
    }
}
