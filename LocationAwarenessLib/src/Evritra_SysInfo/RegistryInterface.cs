/*
 * Reads machine details for the host: the executing assembly's file version, the BIOS product name
 * and family from the local machine registry, the current region and language, and a debug-logging
 * flag. GetMachineType and GetSystemFamily both go through GetString, which turns any failure into
 * an empty string. GetBrand and GetSubBrand derive their results from the family string.
 * EvritraBrand and its base IEnumClass give a fixed set of named string values, which are matched
 * against the family text by substring.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace LocationAwareness.LocationAwarenessLib.Evritra_SysInfo
{
    public class IEnumClass
    {
        public string Value { get; private set; }
        /// <summary>
        /// Sets Value after construction, which the new() constraint and the private setter allow
        /// only from here, so each instance of a derived type carries a name fixed at creation.
        /// </summary>
        public static T Create<T>(string val) where T: IEnumClass, new()
        {
            T e = new T();
            e.Value = val;
            return e;
        }
        public override string ToString()
        {
            return this.Value;
        }
    }

    public class RegistryInterface
    {
        public sealed class EvritraBrand : IEnumClass
        {
            public static readonly EvritraBrand Think = Create<EvritraBrand>("Think");
            public static readonly EvritraBrand Idea = Create<EvritraBrand>("Idea");
            public static readonly EvritraBrand Evritra = Create<EvritraBrand>("Evritra");
            public static readonly EvritraBrand Unknown = Create<EvritraBrand>("Unknown");

            /// <summary>
            /// Matches case-insensitively by substring and tests Think, then Idea, then Evritra, so
            /// the first hit wins: "idea think" yields Think. Null, empty or unmatched input yields
            /// Unknown.
            /// </summary>
            public static EvritraBrand Parse(string input)
            {
                if (string.IsNullOrEmpty(input))
                    return EvritraBrand.Unknown;

                if (input.IndexOf(EvritraBrand.Think.ToString(), StringComparison.OrdinalIgnoreCase) != -1)
                    return EvritraBrand.Think;
                if (input.IndexOf(EvritraBrand.Idea.ToString(), StringComparison.OrdinalIgnoreCase) != -1)
                    return EvritraBrand.Idea;
                if (input.IndexOf(EvritraBrand.Evritra.ToString(), StringComparison.OrdinalIgnoreCase) != -1)
                    return EvritraBrand.Evritra;

                return EvritraBrand.Unknown;
            }
        }

        private const string VERSION_DEFAULT = "2.40.0.0";
        private const string SUBKEY_BIOS = @"HARDWARE\DESCRIPTION\System\BIOS";
        private const string VALUE_MACHINETYPE = "SystemProductName";
        private const string VALUE_FAMILY = "SystemFamily";
        public static string LOGGERKEY = @"SOFTWARE\EVRITRA\LocationAware";
        public static string VALUENAME_DEBUGLOGS = "DebugLogs";

        public static string GetAppVersion()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Any exception while locating the assembly or reading its FileVersion returns
                // VERSION_DEFAULT instead.
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assembly.Location);
                return fvi.FileVersion.ToString();
            }
            catch (Exception )
            {
                return VERSION_DEFAULT;
            }
        }

        public static string GetMachineType()
        {
            return GetString(Registry.LocalMachine, SUBKEY_BIOS, VALUE_MACHINETYPE);
         }

        public static EvritraBrand GetBrand()
        {
            return EvritraBrand.Parse(GetSystemFamily());
        }

        public static string GetSubBrand()
        {
            // Takes the first space-separated word of the family, so "Alpha Beta" gives "Alpha".
            // An empty family gives an empty string, because Split still returns one element.
            string[] splitFamily = GetSystemFamily().Split(new char[] { ' ' });
            return splitFamily[0];
        }

        public static string GetCountry()
        {
            return RegionInfo.CurrentRegion.Name;
        }

        public static string GetLocale()
        {
            return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        public static string GetSystemFamily()
        {
            return GetString(Registry.LocalMachine, SUBKEY_BIOS, VALUE_FAMILY);
        }

        /// <summary>
        /// Returns the value only when it is stored as a string. A missing value, a value of
        /// another type, or any exception (including an absent subkey) gives an empty string.
        /// </summary>
        private static string GetString(RegistryKey regkey, string key, string valueKey)
        {
            try
            {
                if (regkey == null)
                {
                    return string.Empty;
                }
                else
                {
                    RegistryKey subkey = regkey.OpenSubKey(key);
                    object valueObj = subkey.GetValue(valueKey);
                    subkey.Close();
                    if (valueObj != null && valueObj.GetType() == typeof(string))
                    {
                        return Convert.ToString(valueObj);
                    }
                }
            }
            catch (Exception )
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks logging level in registry. Return true if logging set to DEBUG else return false. 
        /// </summary>
        public static bool IsDebugEnabled()
        {
            RegistryKey subkey = Registry.LocalMachine.OpenSubKey(LOGGERKEY);
            if (subkey == null)
            {
                return false;
            }
            // A missing value defaults to an empty string. Only the exact, case-sensitive text
            // "true" enables debug logging, so "True" gives false.
            string debugLogs = (string)subkey.GetValue(VALUENAME_DEBUGLOGS, "");
            subkey.Close();

            if (debugLogs == "true")
            {
                return true;
            }

            return false;
        }
    }
}
