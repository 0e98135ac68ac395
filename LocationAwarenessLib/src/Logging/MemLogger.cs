/*
 * Keeps every logged message in memory, one list per level, so the messages can be read back with
 * GetLogs or emptied with Clear.
 */
using System.Collections.Generic;

namespace LocationAwareness.LocationAwarenessLib.Logging
{
  public class MemLogger : ILogger
  {
    private List<string> mDebug = new List<string>();
    private List<string> mError = new List<string>();
    private List<string> mWarning = new List<string>();

    /// <summary>
    /// Each property recreates its list if the field is null, so the methods below never see null.
    /// </summary>
    private List<string> DebugLog
    {
      get
      {
        if (mDebug == null)
        {
          mDebug = new List<string>();
        }
        return mDebug;
      }
    }
    private List<string> ErrorLog
    {
      get
      {
        if (mError == null)
        {
          mError = new List<string>();
        }
        return mError;
      }
    }

    private List<string> WarningLog
    {
      get
      {
        if (mWarning == null)
        {
          mWarning = new List<string>();
        }
        return mWarning;
      }
    }

    public void Clear()
    {
      DebugLog.Clear();
      WarningLog.Clear();
      ErrorLog.Clear();
    }

    /// <summary>
    /// Returns the live list, not a copy, so later messages appear in it and Clear empties it. Any
    /// type other than Error or Warning gives the debug list.
    /// </summary>
    public List<string> GetLogs(LogType type)
    {
      switch (type)
      {
        case LogType.Error:
          return ErrorLog;
        case LogType.Warning:
          return WarningLog;
        case LogType.Debug:
        default:
          return DebugLog;
      }
    }

    public void Debug(string msg)
    {
      DebugLog.Add(msg);
    }

    public void Warning(string msg)
    {
      WarningLog.Add(msg);
    }

    public void Error(string msg)
    {
      ErrorLog.Add(msg);
    }
  }
}
