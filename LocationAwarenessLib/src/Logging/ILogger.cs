namespace LocationAwareness.LocationAwarenessLib.Logging
{
    /// <summary>
    /// Logging interface
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs a debug Trace event.
        /// </summary>
        /// <param name="msg"> The string message (or format string) to log. </param>
        void Debug(string msg);
        /// <summary>
        /// Logs a warning Trace event.
        /// </summary>
        /// <param name="msg"> The string message (or format string) to log. </param>
        void Warning(string msg);
        /// <summary>
        /// Logs an error Trace event.
        /// </summary>
        /// <param name="msg"> The string message (or format string) to log. </param>
        void Error(string msg);
    }

    /// <summary>
    /// Log Message Type.
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Error is 0, so a default LogType is Error.
        /// </summary>
        Error = 0,
        Warning,
        Debug
    }
}
