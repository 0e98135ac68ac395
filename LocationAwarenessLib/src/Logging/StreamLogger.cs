using System;
using System.IO;

namespace LocationAwareness.LocationAwarenessLib.Logging
{
  /// <summary>
  /// Writes every message type to the same file, each line prefixed with the local time.
  /// </summary>
  public class StreamLogger : ILogger
  {

    /// <summary>
    /// The lock object is static, so appends from all instances in this process are serialized, not
    /// just appends to one file.
    /// </summary>
    private static Object _lock = new Object();
    StreamWriter m_streamWriter;
    String m_Logfile;


    public StreamLogger(String filename)
    {
      m_Logfile = filename;
    }

    private void LogOut(String msg)
    {
      lock (_lock)
      {
        // The existence check and creation run inside the lock, so a first message cannot empty
        // the file after another thread's append.
        if (!File.Exists(m_Logfile))
        {
          m_streamWriter = File.CreateText(m_Logfile);
          m_streamWriter.Close();
        }

        // The file is opened and closed on every write, so no handle stays open between messages.
        m_streamWriter = File.AppendText(m_Logfile);
        m_streamWriter.WriteLine(DateTime.Now.ToString() + " " + msg);
        m_streamWriter.Close();
      }
        
    }

    public void Debug(string msg)
    {
      LogOut(msg);
    }

    public void Error(string msg)
    {
      LogOut(msg);
    }

    public void Warning(string msg)
    {
      LogOut(msg);
    }
  }
}
