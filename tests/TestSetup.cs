/*
 * Runs once for the whole test assembly. It makes sure the current user's Printers\Defaults key
 * exists, remembering whether it had to create it, and adds an in-memory logger and a file logger
 * to LOG. Cleanup deletes the key only when this run created it, then removes the log file.
 */
using System.IO;
using LocationAwareness.LocationAwarenessLib.Logging;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// What the library's host sets up once: its loggers, and the printer defaults key Windows has.
    /// </summary>
    [TestClass]
    public class TestSetup
    {
        private const string PrinterDefaults = @"Printers\Defaults";

        public static readonly MemLogger Logs = new MemLogger();
        /// <summary>
        /// The process id in the name keeps the log files of test runs in separate processes apart.
        /// </summary>
        public static readonly string LogFile = Path.Combine(Path.GetTempPath(), "Tests-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".log");

        private static bool createdPrinterDefaults;

        [AssemblyInitialize]
        public static void Initialize(TestContext context)
        {
            // This is checked before CreateSubKey, which also opens a key that already exists, so
            // a key that was there beforehand survives cleanup.
            createdPrinterDefaults = Registry.CurrentUser.OpenSubKey(PrinterDefaults) == null;
            Registry.CurrentUser.CreateSubKey(PrinterDefaults).Close();
            LOG.AddLogger(Logs);
            LOG.AddLogger(new StreamLogger(LogFile));
        }

        [AssemblyCleanup]
        public static void Cleanup()
        {
            if (createdPrinterDefaults)
            {
                Registry.CurrentUser.DeleteSubKeyTree(PrinterDefaults);
            }

            File.Delete(LogFile);
        }
    }
}
