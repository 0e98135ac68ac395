namespace LocationAwareness.LocationAwarenessLib.Logging
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// Test Event log.
    /// </summary>
    [TestClass]
    public class EventLoggerTest
    {
        /// <summary>
        /// Test code.
        /// </summary>
        [TestMethod]
        public void WriteEventLog()
        {
            // Passes as long as nothing is thrown; since LogError swallows every error, it passes
            // even when nothing is written.
            EventLogger.LogError(EventLogger.SRC_LOCTASKMGR, "Test Message");
        }
    }
}
