/*
 * Maps message keys to localized text from the ErrorStrings resource manager. The one-argument
 * GetMessage looks keys up in the invariant culture, and the constants name keys expected in that
 * resource.
 */
using System.Globalization;

namespace LocationAwareness.LocationAwarenessLib.Resources
{
    public class LaResources
    {
        #region resources from ErrorStrings.resx
        public const string POPUP_LPD_VERSION_TITLE = "POPUP_LPD_VERSION_TITLE";
        public const string POPUP_LPD_VERSION = "POPUP_LPD_VERSION";
        #endregion

        #region message getting code
        public string GetMessage(string key)
        {
            return GetMessage(key, CultureInfo.InvariantCulture);
        }

        public string GetMessage(string key, CultureInfo cinfo)
        {
            return ErrorStrings.ResourceManager.GetString(key, cinfo);
        }
        #endregion
    }
}
