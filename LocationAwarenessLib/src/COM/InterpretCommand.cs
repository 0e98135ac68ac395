using System.Security.Principal;
using LocationAwareness.LocationAwarenessLib.Evritra_SysInfo;
using LocationAwareness.LocationAwarenessLib.Logging;

namespace LocationAwareness.LocationAwarenessLib.COM
{
    /// <summary>
    /// Reads a command string and runs the command its first word names.
    /// </summary>
    public class InterpretCommand
    {
        /// <summary>
        /// Asks whether the agent runs with administrator rights.
        /// </summary>
        public const string CHECK_ADMIN = "CHECK_ADMIN";

        /// <summary>
        /// Runs a command.
        /// </summary>
        /// <param name="command">Command name, then its arguments, separated by spaces.</param>
        /// <returns>The command's result; false for an unknown command.</returns>
        public bool ReadCommand(string command)
        {
            LOG.Debug("ReadCommand: " + command);
            switch (command.Split(' ')[0])
            {
                case CHECK_ADMIN:
                    return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                case LocationAwarePrinting.CMD:
                    return new LocationAwarePrinting().Interpret(command);
                default:
                    LOG.Warning("Unknown command: " + command);
                    return false;
            }
        }

        /// <summary>
        /// Version of the service, stamped into the common LPD.
        /// </summary>
        /// <returns>This library's file version.</returns>
        public static string GetLTMVersion()
        {
            return RegistryInterface.GetAppVersion();
        }
    }
}
