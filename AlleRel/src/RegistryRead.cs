using Microsoft.Win32;

namespace AlleRel
{
    /// <summary>
    /// Reads the hotspot policy key under HKLM. Both methods close the key they open.
    /// </summary>
    class RegistryRead
    {
        public bool IsEvritraIcsAllowed()
        {
            bool retVal = false;

            RegistryKey baseKey = Registry.LocalMachine;

            RegistryKey subKey = baseKey.OpenSubKey("SOFTWARE\\Policies\\Evritra\\MobileHotspot");

            // No policy key means no policy has been set, so sharing is allowed.
            if (subKey == null)
            {
                retVal = true;
                return retVal;
            }
            else
            {
                // A missing DisableSoftAP value converts to false, which leaves sharing allowed.
                retVal = System.Convert.ToBoolean(subKey.GetValue("DisableSoftAP"));
                subKey.Close();
                return (!retVal);
            }
        }

        public bool IsCarrierInhibit()
        {
            bool retVal = false;

            RegistryKey baseKey = Registry.LocalMachine;

            RegistryKey subKey = baseKey.OpenSubKey("SOFTWARE\\Policies\\Evritra\\MobileHotspot");

            // No policy key means no policy has been set, so the carrier inhibits nothing.
            if (subKey == null)
            {
                retVal = false;
                return retVal;
            }
            else
            {
                // The value name is read exactly as spelled here; a missing value converts to
                // false.
                retVal = System.Convert.ToBoolean(subKey.GetValue("InihibitSoftAPICS"));
                subKey.Close();
                return retVal;
            }
        }
    }
}
