using System;
using System.Diagnostics;

namespace LocationAwareness.LocationAwarenessLib.Logging
{
    /// <summary>
    /// Implementies logging onto Event Log
    /// </summary>
    public class EventLogger : ILogger
    {
        /// <summary>
        /// Event Log SRC name of Location Task Manager
        /// </summary>
        public const string SRC_LOCTASKMGR = "Location Task Manager";

        /// <summary>
        /// Event Log src name of LPD Agent
        /// </summary>
        public const string SRC_LPDAGENT = "LPD Agent";

        /// <summary>
        /// Event Log's Name
        /// </summary>
        private const string LOGNAME = "Application";

        /// <summary>
        /// Wrapper to call Error
        /// </summary>
        /// <param name="msg">Message to write to the log</param>
        internal static void LogError(string msg)
        {
            LogError(SRC_LOCTASKMGR, msg);
        }

        /// <summary>
        /// Writes Error log to the Event Log
        /// </summary>
        /// <param name="source">Source Name</param>
        /// <param name="msg">Message to write to the Log</param>
        internal static void LogError(string source, string msg)
        {
            try
            {
                // CreateEventSource needs administrator rights; without them, this call or the
                // write throws and the error is swallowed below.
                CreateLog(source);
                EventLog.WriteEntry(source, msg, EventLogEntryType.Error);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wrapper for CreateLog
        /// </summary>
        public static void CreateLog()
        {
            CreateLog(SRC_LOCTASKMGR);
        }

        /// <summary>
        /// Creates Event Log file for the corresponding application
        /// </summary>
        /// <param name="source">Source Name</param>
        public static void CreateLog(string source)
        {
            // SourceExists searches every event log and can itself throw without the rights to
            // read some of them.
            if (!EventLog.SourceExists(source))
            {
                // A newly created source may not be usable until the process restarts, so the
                // first write after creating it can fail.
                EventLog.CreateEventSource(source, LOGNAME);
            }
        }

        /// <summary>
        /// Interface to implement Error log
        /// </summary>
        /// <param name="msg">MEssage to write to the log.</param>
        public void Error(string msg)
        {
            LogError(SRC_LOCTASKMGR, msg);
        }

        /// <summary>
        /// Not used in EventLog
        /// </summary>
        /// <param name="msg">Message to write to log</param>
        public void Debug(string msg)
        {
            /// Not logging EventLog for debug.
        }

        /// <summary>
        /// Not used in EventLog
        /// </summary>
        /// <param name="msg">Message to write to log</param>
        public void Warning(string msg)
        {
            /// Not logging EventLog for warning.
        }
    }
}
