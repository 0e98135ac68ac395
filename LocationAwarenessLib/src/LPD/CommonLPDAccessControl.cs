/*
 * Keeps full control granted on the common LPD XML file. It watches CommonLPD.XML_FOLDER for that
 * file being created, written or renamed, and each time calls FileTools.AddFullControlToFile on
 * CommonLPD.XML_PATH. The constructor only configures the watcher and subscribes the handlers,
 * leaving events off until StartWatcher. StopWatcher or Dispose release the watcher, and a watcher
 * error turns events off. Access failures are logged rather than thrown.
 */
using System;
using LocationAwareness.LocationAwarenessLib.Logging;
using System.IO;

namespace LocationAwareness.LocationAwarenessLib.LPD
{
  public class CommonLPDAccessControl :IDisposable
  {
    private FileSystemWatcher mFilewatcher;
    string mLpdFile = "common_lpd.xml";

    public CommonLPDAccessControl()
    {
      mFilewatcher = new FileSystemWatcher();
      mFilewatcher.Path = CommonLPD.XML_FOLDER;
      // LastAccess is included, so a change in the file's last-access time can also raise Changed,
      // not only writes and renames.
      mFilewatcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName;
      mFilewatcher.Filter = mLpdFile;

      LOG.Debug("Common LPD File watcher FILE: " + mLpdFile);

      mFilewatcher.EnableRaisingEvents = false;

      mFilewatcher.Created += new FileSystemEventHandler(mFilewatcher_Changed);
      mFilewatcher.Changed += new FileSystemEventHandler(mFilewatcher_Changed);
      // RenamedEventArgs derives from FileSystemEventArgs, which lets one handler serve Renamed as
      // well.
      mFilewatcher.Renamed += new RenamedEventHandler(mFilewatcher_Changed);
      mFilewatcher.Error += new System.IO.ErrorEventHandler(mFilewatcher_Error);
    }

    public void StartWatcher()
    {
      mFilewatcher.EnableRaisingEvents = true;
    }

    public void StopWatcher()
    {
      mFilewatcher.EnableRaisingEvents = false;

      // Removing with new delegates works because delegates to the same method on the same target
      // compare equal.
      mFilewatcher.Created -= new FileSystemEventHandler(mFilewatcher_Changed);
      mFilewatcher.Changed -= new FileSystemEventHandler(mFilewatcher_Changed);
      mFilewatcher.Renamed -= new RenamedEventHandler(mFilewatcher_Changed);
      mFilewatcher.Error -= new System.IO.ErrorEventHandler(mFilewatcher_Error);
      mFilewatcher.Dispose();
      mFilewatcher = null;
    }

    private void mFilewatcher_Error(object sender, ErrorEventArgs e)
    {
      // Events stay off after an error and nothing here turns them back on, so watching resumes
      // only through StartWatcher.
      this.mFilewatcher.EnableRaisingEvents = false;
      LOG.Warning(e.GetException().ToString());
    }


    private void mFilewatcher_Changed(object sender, FileSystemEventArgs e)
    {
      LOG.Debug("________LpdFileChangedHandler________");
      LOG.Debug("Type: " + e.ChangeType.ToString());

      try
      {
        // Events are paused while the access change runs, so events raised in that span do not
        // start this handler again.
        mFilewatcher.EnableRaisingEvents = false;

        FileTools.AddFullControlToFile(CommonLPD.XML_PATH);
      }
      catch (Exception ex)
      {
        LOG.Warning("Fail to add full control to common lpd.");
        LOG.Debug(ex.ToString());
      }
      finally
      {
        // Events are re-enabled in finally so that a failed access change does not leave watching
        // off, unless StopWatcher or Dispose has let the watcher go meanwhile.
        if (mFilewatcher != null)
        {
          mFilewatcher.EnableRaisingEvents = true;
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    // Dispose for precise control
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // After StopWatcher has disposed the watcher and set it to null, this check skips a second
        // dispose.
        if (mFilewatcher != null)
        {
          try
          {
            mFilewatcher.Dispose();
            mFilewatcher = null;
          }
          catch (Exception ex)
          {
            LOG.Warning(ex.ToString());
          }
        }
      }
    }

  }
}
