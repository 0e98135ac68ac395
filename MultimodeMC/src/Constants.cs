/*
 * Fixed strings used to build the stats client and to locate the package's local state folder.
 */
using System;

namespace MultimodeMC
{
    public class Constants
    {
        public static readonly String szMultimodeAppName = "settings_multimodeplugin";
        public static readonly String szAppKey = "YOUR_APP_KEY";
        public static readonly String szInstallFolder = "Program Files\\Lenovo\\Multimode";
        public static readonly String szPackageName = "LenovoCorporation.LenovoSettings_4642shxvsv8s2";
    }
}
