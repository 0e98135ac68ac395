// Stand-in for the quality-stats (usage analytics) client library, which is not available here and
// whose server can't be reached. It sends nothing: each event is appended as one line to a cache
// file under the user's local application data folder and reported as cached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Evritra.QualityStats
{
    public enum LogEventStatus
    {
        EventCached,
        EventNotSent,
        EventSuccessfullySent
    }

    public class EvritraQualityStats
    {
        /// <summary>
        /// Events wait here: one line each, tab separated: app name, version, event name, key=value...
        /// </summary>
        public static readonly string CacheFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QualityStats", "events.cache");

        private readonly string mAppName;
        private readonly string mVersion;

        public EvritraQualityStats(string appName, string version, string installFolder, string appKey)
            : this(appName, version, installFolder, appKey, null, false)
        {
        }

        public EvritraQualityStats(string appName, string version, string installFolder, string appId, string reportSuite, bool debug)
        {
            mAppName = appName;
            mVersion = version;
        }

        public void Initialize()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CacheFile));
        }

        public void Initialize(bool debug)
        {
            Initialize();
        }

        public LogEventStatus LogEventWaited(string eventName, Dictionary<string, string> eventData)
        {
            StringBuilder line = new StringBuilder(mAppName + "\t" + mVersion + "\t" + eventName);
            foreach (KeyValuePair<string, string> pair in eventData)
            {
                line.Append("\t" + pair.Key + "=" + pair.Value);
            }

            File.AppendAllText(CacheFile, line + Environment.NewLine);
            return LogEventStatus.EventCached;
        }
    }
}
