/*
 * Checks that MetricsTools.LogEvent writes a usage event to the quality-stats cache file only when
 * the metric.dat marker exists under the settings package's LocalState folder. The marker and the
 * cache file are both deleted before and after each test, so each test starts with neither, and
 * whether the cache file exists shows whether an event was written.
 */
using System.Collections.Generic;
using System.IO;
using Evritra.QualityStats;
using LocationAwareness.LocationAwarenessLib.Evritra_SysInfo;
using LocationAwareness.LocationAwarenessLib.LPD;
using LocationAwareness.LocationAwarenessLib.Metrics;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: usage events, sent only while the settings package's LocalState folder holds metric.dat.
    /// </summary>
    [TestClass]
    public class MetricsTest
    {
        /// <summary>
        /// The marker path is built from the user folder, the package name and LocalState. An empty
        /// file at this path is enough to turn events on, because the tests never write any content
        /// into it.
        /// </summary>
        private static readonly string Marker = Path.Combine(FileTools.GetUserFolder(), "Packages", Constants.STR_PACKAGENAME, "LocalState", "metric.dat");

        private static readonly List<MetricsTools.MetricsVars> Vars = new List<MetricsTools.MetricsVars>
        {
            new MetricsTools.MetricsVars((int)MetricsTools.VariableID.LocationProfileStatus, "On")
        };

        /// <summary>
        /// Both attributes are on this one method, so the same deletion runs before each test and
        /// again after it.
        /// </summary>
        [TestInitialize]
        [TestCleanup]
        public void Cleanup()
        {
            File.Delete(Marker);
            File.Delete(EvritraQualityStats.CacheFile);
        }

        [TestMethod]
        public void EventIsSentWhenMetricsAreOn()
        {
            // The package folder may not exist yet, and WriteAllText does not create directories.
            Directory.CreateDirectory(Path.GetDirectoryName(Marker));
            File.WriteAllText(Marker, string.Empty);

            MetricsTools.LogEvent((int)MetricsTools.EventID.LocationProfileAction, Vars);

            // The cache must hold exactly one tab-separated line: the app name, the version read
            // through RegistryInterface, then the event fields, ending with the variable's value
            // On.
            CollectionAssert.AreEqual(
                new[] { "settings\t" + RegistryInterface.GetAppVersion() + "\t6\t41=On" },
                File.ReadAllLines(EvritraQualityStats.CacheFile));
        }

        [TestMethod]
        public void NoEventWithoutTheMarker()
        {
            // Without the marker, LogEvent must not create the cache file at all.
            MetricsTools.LogEvent((int)MetricsTools.EventID.LocationProfileAction, Vars);

            Assert.IsFalse(File.Exists(EvritraQualityStats.CacheFile));
        }
    }
}
