/*
 * Checks that LOG sends each message, tagged with its kind, to the test logger and the log file,
 * and that the localized strings resolve and are not empty.
 */
using System.IO;
using System.Linq;
using LocationAwareness.LocationAwarenessLib.Logging;
using LocationAwareness.LocationAwarenessLib.Resources;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: LOG to its loggers, and the localized messages.
    /// </summary>
    [TestClass]
    public class LoggingTest
    {
        [TestMethod]
        public void MessagesReachEveryLoggerWithTheirKind()
        {
            TestSetup.Logs.Clear();

            LOG.Error("disk full");
            LOG.Debug("step one");

            string error = TestSetup.Logs.GetLogs(LogType.Error).Single();
            // The error line names the calling method in parentheses and carries ERROR before the
            // text.
            StringAssert.Contains(error, "(MessagesReachEveryLoggerWithTheirKind()): ERROR disk full");
            StringAssert.EndsWith(TestSetup.Logs.GetLogs(LogType.Debug).Single(), "): step one");
            string[] lines = File.ReadAllLines(TestSetup.LogFile);
            // The debug line was written last, so the error must be the file's next-to-last line.
            StringAssert.EndsWith(lines[lines.Length - 2], " " + error);
        }

        [TestMethod]
        public void MessagesComeFromTheResources()
        {
            // GetMessage with a key gives the same text as the resource property.
            Assert.AreEqual(ErrorStrings.POPUP_LPD_VERSION_TITLE, new LaResources().GetMessage(LaResources.POPUP_LPD_VERSION_TITLE));
            Assert.IsFalse(string.IsNullOrEmpty(ErrorStrings.POPUP_LPD_VERSION_TITLE));
            Assert.IsFalse(string.IsNullOrEmpty(WarningStrings.SYNC_LPD_EMPTY));
            Assert.IsFalse(string.IsNullOrEmpty(DebugStrings.LPD_USER_CONSTRUCTOR));
        }
    }
}
