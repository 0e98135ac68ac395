/*
 * Acts as a static logging hub. Debug, Warning, Error, LogEntry and LogExit prefix each message
 * with the calling method's source file and name, then pass it to every logger registered through
 * AddLogger, in the order added. The logger list and folder paths are static state shared by all
 * callers. A logger that throws is reported to EventLogger, and the remaining loggers still run.
 * CreateDirectory makes the shared folder, falling back to the current directory if that fails.
 */
using LocationAwareness.LocationAwarenessLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using static System.Environment;

namespace LocationAwareness.LocationAwarenessLib.Logging
{
  public class LOG
  {

    public static string FOLDER_LOCATION_AWARENESS =
        GetFolderPath(SpecialFolder.CommonApplicationData) + @"\Lenovo\LocationAware";
    /// <summary>
    /// Static fields initialize in text order, so this uses the folder value set just above; a
    /// later change to FOLDER_LOCATION_AWARENESS does not update it.
    /// </summary>
    public static string ADMINLOG =
        FOLDER_LOCATION_AWARENESS + @"\LA_DebugLog.txt";

    public static string USERFOLDER =
        GetFolderPath(SpecialFolder.LocalApplicationData) + @"\Lenovo\LocationAware";

    public static string USERLOG =
        USERFOLDER + @"\LA_AgentLog.txt";

    public static string LOGGERKEY = @"SOFTWARE\EVRITRA\LocationAware";
    public static string VALUENAME_DEBUGLOGS = "DebugLogs";

    public const string ERROR = "ERROR ";
    public const string WARNING = "WARNING ";

    /// <summary>
    /// AddLogger does not check for duplicates, so a logger added twice receives each message
    /// twice.
    /// </summary>
    private static List<ILogger> mLoggers = new List<ILogger>();

    public static bool IsUMDFLoggerAdded = false;

    public static List<String> ImpersonationLoggerList = new List<string>();

    /// <summary>
    /// Debug adds no prefix; Warning and Error prefix their text with WARNING and ERROR.
    /// </summary>
    public static void Debug(string msg)
    {
      var formatMsg = FormatMessage(msg);
      LogMessage(LogType.Debug, formatMsg);
    }

    public static void Warning(string msg)
    {
      var formatMsg = FormatMessage(WARNING + msg);
      LogMessage(LogType.Warning, formatMsg);
    }

    public static void Error(string msg)
    {
      var formatMsg = FormatMessage(ERROR + msg);
      LogMessage(LogType.Error, formatMsg);
    }


    private static void LogMessage(LogType type, string msg)
    {
      switch (type)
      {
        case LogType.Error:
          // Each logger has its own try, so one that throws does not stop the loggers after it.
          foreach (var l in mLoggers)
          {
            try
            {
              l.Error(msg);
            }
            catch (Exception e)
            {
              EventLogger.LogError("Failed to write error log: " + e.ToString());
            }
          }
          break;
        case LogType.Warning:
          foreach (var l in mLoggers)
          {
            try
            {
              l.Warning(msg);
            }
            catch (Exception e)
            {
              EventLogger.LogError("Failed to write warning log: " + e.ToString());
            }
          }
          break;
        case LogType.Debug:
        // Any type other than Error or Warning is written as debug.
        default:
          foreach (var l in mLoggers)
          {
            try
            {
              l.Debug(msg);
            }
            catch (Exception e)
            {
              EventLogger.LogError("Failed to write debug log: " + e.ToString());
            }
          }
          break;
      }
    }

    private static string FormatMessage(string input)
    {
      var st = new System.Diagnostics.StackTrace(true);
      // This matches the Debug() with the caller (just to make sure the correct caller will be logged)
      int count = st.FrameCount;
      // Frame 0 is FormatMessage, frame 1 the LOG method that called it, and frame 2 that method's
      // caller. LogEntry and LogExit call FormatMessage directly, so they also resolve to their
      // caller.
      int offset = 2;
      if (count < 2)
      {
        offset = 1;
      }
      var frame = st.GetFrame(offset);
      if (frame == null)
      {
        return input;
      }
      
      // file(MethodName()):
      var method = frame.GetMethod();
      // Without debug symbols GetFileName returns null, which concatenation treats as empty,
      // giving for example "(Run()): WARNING text".
      var msg = frame.GetFileName() + "(" + method.Name + "()): " + input;
      return msg;
    }

    public static void LogEntry()
    {
      var formatMsg = FormatMessage("Method Entry");
      LogMessage(LogType.Debug, formatMsg);
    }

    public static void LogExit()
    {
      var formatMsg = FormatMessage("Method Exit");
      LogMessage(LogType.Debug, formatMsg);
    }

    public static void AddLogger(ILogger logger)
    {
      mLoggers.Add(logger);
    }

    public static void CreateDirectory()
    {
      if (!Directory.Exists(FOLDER_LOCATION_AWARENESS))
      {
        try
        {
            Directory.CreateDirectory(FOLDER_LOCATION_AWARENESS);
        }
      catch (Exception)
        {
                // If creation throws, the folder path becomes the current directory.
                FOLDER_LOCATION_AWARENESS = ".";
        }
      }
   }   

  }
}
