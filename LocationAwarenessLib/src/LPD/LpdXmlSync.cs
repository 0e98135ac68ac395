using System;
using System.IO;
using System.Xml;
using LocationAwareness.LocationAwarenessLib.Logging;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using LocationAwareness.LocationAwarenessLib.Utility;
using LocationAwareness.LocationAwarenessLib.COM;
using LocationAwareness.LocationAwarenessLib.Resources;


namespace LocationAwareness.LocationAwarenessLib.LPD
{
    /// <summary>
    /// handle the OpenSection.xml
    /// </summary>
    public class OpenSectionXmlWrapper
    {
        public const String Filename = "OpenSection.xml";

        private String mFilepath = String.Empty;

        /// <summary>
        /// Don't forget to set the openSection start in LAService !
        /// </summary>
        /// <param name="filepath"></param>
        public OpenSectionXmlWrapper(String filepath)
        {
            try
            {
                this.mFilepath = filepath;
            }
            catch (Exception e)
            {
                LOG.Warning(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// State OpenSectionInformation/LAServiceStatus = 2
        /// 
        /// </summary>
        public void SetStatusRunning()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(this.mFilepath);

                XmlNodeList statusList = doc.SelectNodes("OpenSectionInformation/LAServiceStatus");

                if (statusList != null)
                {
                    foreach (XmlNode status in statusList)
                    {
                        // Every matching node is set to 2. If none match, the document is saved
                        // without changes.
                        status.InnerText = "" + 2;
                    }
                }

                doc.Save(this.mFilepath);
            }
            catch (Exception e)
            {
                // A load or save failure is only logged, and the caller is not told.
                LOG.Warning(e.ToString());
            }
        }

        /// <summary>
        /// Not used at the moment
        /// </summary>
        public void Serialize()
        {
        }
    }


    /// <summary>
    /// LPD file based sync
    /// </summary>
    public class LpdXmlSync : ILpdSync, IDisposable
    {    
		private FileSystemWatcher mFilewatcher;
        private String mSourceFolder = String.Empty;
        private bool mIsSyncRunning = false;
        private readonly object mSyncLock = new object();
		/// <summary>
		/// This name is the watcher filter, and SyncFiles and GetLpd build their paths from it.
		/// </summary>
		private String mLpdFile = "common_lpd.xml";

		public LpdXmlSync()
		{
			// Create a new FileSystemWatcher and set its properties.
			mFilewatcher = new FileSystemWatcher();

			// Watch for changes in LastWrite times.
			mFilewatcher.NotifyFilter = NotifyFilters.LastWrite;

			// Only watch the LPD file.
			mFilewatcher.Filter = mLpdFile;
			LOG.Debug("LPD FileWatcher FILE: " + mLpdFile);

			// Not watching yet.
			mFilewatcher.EnableRaisingEvents = false;

			// Add event handlers.
			mFilewatcher.Changed += new FileSystemEventHandler(LpdFileChangedHandler);
			mFilewatcher.Error += new ErrorEventHandler(mFilewatcher_Error);
		}

		void mFilewatcher_Error(object sender, ErrorEventArgs e)
		{
			// After a watcher error, events stay off until EnableWatcher or UpdateSourceFolder
			// turns them on again.
			mFilewatcher.EnableRaisingEvents = false;
			LOG.Warning(e.GetException().ToString());
		}

		/// <summary>
		/// Handle changes in LPD file
		/// and mirror to own file
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
        private void LpdFileChangedHandler(object source, FileSystemEventArgs e) 
		{
			LOG.Debug("________LpdFileChangedHandler________");
			LOG.Debug("Type: " + e.ChangeType);
			try
			{
				// Raising events is switched off while the copy runs, so the sync's own file
				// writes do not fire this handler again. The finally turns events back on even if
				// the sync throws, unless Dispose has let the watcher go meanwhile.
				this.mFilewatcher.EnableRaisingEvents = false;
				SyncFiles();
            }
            finally
            {
                if (this.mFilewatcher != null)
                {
                    this.mFilewatcher.EnableRaisingEvents = true;
                }
            }
		}
		
        public bool StartFileDaemon()
        {
            bool start_watcher = true;

            // A second start returns false and skips the initial sync.
            if (mIsSyncRunning)
            {
                LOG.Warning(Resources.WarningStrings.SYNC_LPD_ALREADY_RUNNING);
                return false;
            }

            // The flag is set before the checks and cleared on each failure path, so a later call
            // can try again.
            mIsSyncRunning = true;
            try
            {
                String fileFolder = GetSourceFolder();

                // No LocalState folder available
                if (!FileTools.FolderExists(fileFolder))
                {
                    LOG.Warning(WarningStrings.SYNC_LPD_NO_LOCALSTATE);
                    start_watcher = false;
                    mIsSyncRunning = false;
                }
                // Check configured filename
                else if (String.IsNullOrEmpty(mLpdFile))
                {
                    LOG.Warning(WarningStrings.SYNC_LPD_EMPTY);
                    start_watcher = false;
                    mIsSyncRunning = false;
                }
                else
                {
                    this.mFilewatcher.Path = fileFolder;
                    LOG.Debug("LPD FileWatcher FOLDER: " + fileFolder);

                    this.mFilewatcher.EnableRaisingEvents = true;
                }
            }
            catch (Exception e)
            {
                LOG.Warning(WarningStrings.SYNC_LPD_INIT_WATCHER_FAIL);
                LOG.Debug(e.ToString());
                start_watcher = false;
                mIsSyncRunning = false;
            }

            // initial copy the LPD to xml
            this.SyncFiles();

            // False when the folder is missing, the file name is empty or setting up the watcher
            // threw.
            return start_watcher;
        }

        /// <summary>
        /// the source folder is set by the COM 
        /// interface: EVRITRA.CLocationAwarenessApp.SetPackageFolder
        /// or EVRITRA.CLocationAwarenessApp.LocalStatePath 
        /// </summary>
        private String GetSourceFolder()
        {
            String fileFolder = this.mSourceFolder;

            // An empty path is returned as is, for the caller's folder check to reject.
            if (String.IsNullOrEmpty(fileFolder))
            {
                LOG.Warning(WarningStrings.PATH_LOCALSTATE_MISSING);
                return fileFolder;
            }

            // Remove last backslash
            if (fileFolder.EndsWith("\\"))
            {
                // Every trailing backslash is stripped before the path is handed to the watcher,
                // so "C:\Pkg\LocalState\\" becomes "C:\Pkg\LocalState".
                fileFolder = fileFolder.TrimEnd(new char[] {'\\'});
            }

            LOG.Debug("LocalState: " + fileFolder);

            return fileFolder;
        }

        /// <summary>
        /// Update from com with new package folder
        /// 
        /// Recreate filewatcher
        /// </summary>
        /// <param name="localstate"></param>
        public void UpdateSourceFolder(String localstate)
        {
            // The new folder is stored first, because StartFileDaemon, SyncFiles and GetLpd all
            // read it.
            this.mSourceFolder = localstate;

            this.mFilewatcher.EnableRaisingEvents = false;
            //
            // destroy filewatcher
            //  
            this.mFilewatcher.Changed -= new FileSystemEventHandler(LpdFileChangedHandler);
			this.mFilewatcher.Error-=new ErrorEventHandler(mFilewatcher_Error);
            this.mFilewatcher.Dispose();

            #region create filewatcher

            // INIT Filewatcher - their instance must be alive while application runs
            mFilewatcher = new FileSystemWatcher();

            this.mFilewatcher.NotifyFilter = NotifyFilters.LastWrite;

            this.mFilewatcher.Filter = mLpdFile;

            this.mFilewatcher.EnableRaisingEvents = false; // disable during LPD read/write
            //
            // create filewatcher
            //  
            this.mFilewatcher.Changed 
                += new FileSystemEventHandler(LpdFileChangedHandler);
			this.mFilewatcher.Error+=new ErrorEventHandler(mFilewatcher_Error);

            #endregion create filewatcher


			// End watching.
            this.mIsSyncRunning = false;

			this.StartFileDaemon();
        }

        public void UpdatePackageFolder(String packageFolder)
        {
            // The source folder is the LocalState subfolder of the package folder, so "C:\Pkg"
            // gives "C:\Pkg\LocalState".
            String localstate = FileTools.AddBackslash(packageFolder)
                + "LocalState";
            this.UpdateSourceFolder(localstate);
        }

        /// <summary>
        /// Sync LPD File with application folder
        /// </summary>
        private void SyncFiles()
        {
            // Watcher events can be raised on several threads at once: one sync runs at a time,
            // so a copy is not cut short by another one.
            lock (this.mSyncLock)
            {
                try
                {
                    String syncing_target = CommonLPD.XML_PATH;

                    // Source in LocalState
                    String syncing_source = FileTools.AddBackslash(this.mSourceFolder) + mLpdFile;

                    // A missing source is not an error. The target is left untouched.
                    if (!FileTools.FileExists(syncing_source))
                    {
                        LOG.Debug("Can't find source: " + syncing_source);
                        return;
                    }

                    FileSync.FileCopy(syncing_source, syncing_target);

                    //
                    // Update Version in LPD
                    //
                    CommonLpdXml xml = new CommonLpdXml(syncing_target);

                    LOG.Debug(xml.ToString());

                    String evritraServiceVersion = InterpretCommand.GetLTMVersion();
                    String serviceVersion = xml.GetServiceVersion();

                    // Version data is written back only when it differs from the installed version, so
                    // an unchanged file is not rewritten on every sync.
                    if (serviceVersion != evritraServiceVersion)
                    {
                        LOG.Debug("Updating version: " + syncing_source);
                        xml.SetServiceVersion(evritraServiceVersion);

                        // Serialize content to file
                        CommonLpdXml.Serialize(syncing_source, xml);
                    }
                }
                catch (Exception e)
                {
                    // Copy and version errors are only logged, so a failed sync leaves the target as
                    // it was before the failing step.
                    LOG.Debug(e.ToString());
                }
            }
        }


		/// <summary>
        /// Set xml
        /// </summary>
        /// <returns></returns>
        public ICommonLpd GetLpd()
        {
            // This reads the file in the source folder, not the copy at CommonLPD.XML_PATH.
            String lpdXml = FileTools.AddBackslash(this.mSourceFolder) + 
				mLpdFile;

            ICommonLpd lpd = new CommonLpdXml(lpdXml);
            return lpd;
        }

        #region IDisposable Members

        /// <summary>
        /// See .: http://msdn2.microsoft.com/de-de/library/b1yfkh5e(en-us,vs.80).aspx :.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.mFilewatcher != null)
                {
                    try
                    {
                        this.mFilewatcher.Dispose();
                        // The field is set to null so that DisableWatcher and EnableWatcher do
                        // nothing after disposal.
                        this.mFilewatcher = null;
                    }
                    catch (Exception e)
                    {
                        LOG.Warning(e.ToString());
                    }
                }
            }
        }

        #endregion
        
        /// <summary>
        /// filewatcher needs to be disabled when vista app parses LPD
        /// </summary>
        public void DisableWatcher()
        {
            if(this.mFilewatcher != null)
            {
                this.mFilewatcher.EnableRaisingEvents = false;
            }
        }

        /// <summary>
        /// filewatcher needs to be enabled again when vista app has parsed LPD
        /// </summary>
        public void EnableWatcher()
        {
            if (this.mFilewatcher != null)
            {
                // The sync runs first, so changes made while events were off are picked up before
                // watching resumes.
                SyncFiles();
                this.mFilewatcher.EnableRaisingEvents = true;
            }
        }
    }
}
