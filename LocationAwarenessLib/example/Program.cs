/*
 * Checks the two arguments, adds a stream logger for the admin log, and mirrors the common LPD
 * from the given LocalState folder. It then loads the user LPD file for the current network's SSID
 * and prints that profile's settings. The sync object stays open until printing ends and is
 * disposed afterwards.
 */
using System;
using LocationAwareness.LocationAwarenessLib;
using LocationAwareness.LocationAwarenessLib.Logging;
using LocationAwareness.LocationAwarenessLib.LPD;

namespace LocationAwareness.Example
{
    /// <summary>
    /// A caller's part: logging, the common LPD sync on a LocalState folder, and the user's location
    /// profile for the current network.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // Exit codes are 2 for wrong usage, 1 when no usable profile exists, and 0 after
            // printing.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: LocationAwareness.Example <LocalState folder> <user LPD file>");
                return 2;
            }

            LOG.CreateDirectory();
            LOG.AddLogger(new StreamLogger(LOG.ADMINLOG));

            using (LpdXmlSync sync = new LpdXmlSync())
            {
                sync.UpdateSourceFolder(args[0]);
                Console.WriteLine("Common LPD mirrored to: " + CommonLPD.XML_PATH);

                string ssid = NetworkTools.GetCurrentSsid();
                Console.WriteLine("Network: " + ssid);

                // The constructor throws FileNotFoundException for a missing file; nothing here
                // catches it.
                UserLpdXml lpd = new UserLpdXml(args[1], ssid);
                // The checks short-circuit, so a version mismatch skips the profile lookup.
                // Passing both lets the unguarded getters below find a profile.
                if (!lpd.VersionCheck() || !lpd.IsProfilePresent())
                {
                    Console.WriteLine("No location profile for this network.");
                    return 1;
                }

                // Throws ArgumentNullException when VPN is On but the profile names no connection.
                VpnParams vpn = lpd.GetVpnSettings();
                Console.WriteLine("Profile: " + lpd.GetCurrentProfile());
                Console.WriteLine("Name: " + lpd.GetName());
                Console.WriteLine("Default printer: " + lpd.GetDefaultPrinter());
                Console.WriteLine("Homepage: " + lpd.GetHomepage());
                Console.WriteLine("VPN: " + vpn.Type + " " + vpn.Parameters);
                Console.WriteLine("Auto-disconnect Wi-Fi: " + lpd.GetAutoDisconnect());
                Console.WriteLine("Optimize paper display: " + lpd.OptimizePaperDisplay());
                Console.WriteLine("Manual paper display mode: " + lpd.SelectedManualPaperDisplayMode());
            }

            return 0;
        }
    }
}
