// Stand-in for `rundll32.exe "<...>\LSHelperDLL.dll",RunDLL <command>@input=<args>+output=<key>`,
// the maker's settings helper that PaperDisplayTask starts, for a paper display device. Its
// capability comes from $PAPER_DISPLAY_CAPABILITY (NOT_SUPPORT, AUTO, MANUAL, BOTH_AUTO_PREFERRED or
// BOTH_MANUAL_PREFERRED; unset: NOT_SUPPORT); its manual mode is kept under HKCU\Software\PaperDisplayStandIn.
// Each answer is written as a DWORD named after the command under HKCU\<key>.
// Mono starts programs with Unix shell rules, which drop the backslashes of an unquoted argument:
// Software\Evritra\LocationAware\Command arrives as SoftwareEvritraLocationAwareCommand. The
// separators are put back by following the existing keys the text begins with, so the key's parent
// (HKCU\Software\Evritra\LocationAware, which the helper's install makes) must exist.
using System;
using System.Linq;
using Microsoft.Win32;

namespace Rundll32
{
    class Program
    {
        private const string DEVICE_KEY = @"Software\PaperDisplayStandIn";
        private static readonly string[] CAPABILITIES = { "NOT_SUPPORT", "AUTO", "MANUAL", "BOTH_AUTO_PREFERRED", "BOTH_MANUAL_PREFERRED" };

        static int Main(string[] args)
        {
            // The last argument is the helper's command line: <command>@input=<args>+output=<key>.
            string commandLine = args[args.Length - 1];
            string command = commandLine.Substring(0, commandLine.IndexOf('@'));
            string input = commandLine.Substring(commandLine.IndexOf("@input=") + "@input=".Length);
            string output = input.Substring(input.IndexOf("+output=") + "+output=".Length);
            input = input.Substring(0, input.IndexOf("+output="));

            int answer;
            using (RegistryKey device = Registry.CurrentUser.CreateSubKey(DEVICE_KEY))
            {
                switch (command)
                {
                    case "GetPaperDisplayCapability":
                        answer = Math.Max(0, Array.IndexOf(CAPABILITIES, Environment.GetEnvironmentVariable("PAPER_DISPLAY_CAPABILITY")));
                        break;
                    case "SwitchPaperDisplayMode":
                        answer = int.Parse(input);
                        device.SetValue("ManualMode", answer);
                        break;
                    case "GetCurrentManualPaperDisplayMode":
                        answer = (int)device.GetValue("ManualMode", 0);
                        break;
                    default:
                        Console.Error.WriteLine("Unknown command: " + command);
                        return 1;
                }
            }

            using (RegistryKey response = Registry.CurrentUser.CreateSubKey(RestoreKeyPath(output)))
            {
                response.SetValue(command, answer);
            }

            return 0;
        }

        /// <summary>
        /// The key path under HKCU whose separators Mono dropped: the longest existing subkey name
        /// the text begins with, level by level; what is left is one key.
        /// </summary>
        private static string RestoreKeyPath(string text)
        {
            string path = string.Empty;
            RegistryKey key = Registry.CurrentUser;
            while (text.Length > 0)
            {
                string next = key.GetSubKeyNames()
                    .Where(name => text.StartsWith(name, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(name => name.Length)
                    .FirstOrDefault();
                if (next == null)
                {
                    break;
                }

                path += next + "\\";
                text = text.Substring(next.Length).TrimStart('\\');
                key = key.OpenSubKey(next);
            }

            return (path + text).TrimEnd('\\');
        }
    }
}
