using System.Diagnostics;
using System.IO;
using System.Xml;
using LocationAwareness.LocationAwarenessLib.COM;
using LocationAwareness.LocationAwarenessLib.Logging;
using LocationAwareness.LocationAwarenessLib.LPD;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: the common LPD in the package's LocalState folder, mirrored to the service's folder.
    /// </summary>
    [TestClass]
    public class LpdSyncTest
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "lpd_sync_test");
        private static readonly string LocalState = Path.Combine(Root, "LocalState");
        private static readonly string ServiceFolder = Path.Combine(Root, "Service");
        private string serviceFolderBefore;

        private static void WriteCommonLpd(string fps, string serviceVersion = null)
        {
            File.WriteAllText(Path.Combine(LocalState, "common_lpd.xml"),
                "<CommonLpdXml><Version>1.0</Version>" +
                (serviceVersion == null ? "" : "<ServiceVersion>" + serviceVersion + "</ServiceVersion>") + "<Profiles>" +
                "<Profile><ProfileName>Work</ProfileName><FPS>" + fps + "</FPS><ICS>True</ICS></Profile>" +
                "</Profiles></CommonLpdXml>");
        }

        private static ICommonLpd Mirror()
        {
            return new CommonLpdXml(Path.Combine(ServiceFolder, "common_lpd.xml"));
        }

        [TestInitialize]
        public void Initialize()
        {
            Directory.CreateDirectory(LocalState);
            Directory.CreateDirectory(ServiceFolder);
            serviceFolderBefore = LOG.FOLDER_LOCATION_AWARENESS;
            LOG.FOLDER_LOCATION_AWARENESS = ServiceFolder;
        }

        [TestCleanup]
        public void Cleanup()
        {
            // A sync that was already running when the watcher went can still write a file while
            // the folder is deleted: delete again until it is gone.
            Assert.IsTrue(CommandsTest.WaitFor(() =>
            {
                Directory.Delete(Root, true);
                return true;
            }));
            LOG.FOLDER_LOCATION_AWARENESS = serviceFolderBefore;
        }

        [TestMethod]
        public void CommonLpdIsMirroredWithTheServiceVersion()
        {
            WriteCommonLpd("True");
            using (LpdXmlSync sync = new LpdXmlSync())
            {
                sync.UpdateSourceFolder(LocalState);

                string version = InterpretCommand.GetLTMVersion();
                Assert.AreEqual(version, sync.GetLpd().GetServiceVersion());
                ICommonLpd mirror = null;
                Assert.IsTrue(CommandsTest.WaitFor(() => (mirror = Mirror()).GetServiceVersion() == version));
                Assert.IsTrue(mirror.VersionCheck());
                Assert.IsTrue(mirror.IsProfilePresent("Work"));
                Assert.IsTrue(mirror.GetFPS("Work"));
                Assert.IsTrue(mirror.GetICS("Work"));
                Assert.IsFalse(mirror.GetIWF("Work"));

                // The later change. Its own event, or the stamp's that its sync writes back, can be
                // lost, as events are off during a sync. Before the folder goes, wait until the
                // mirror follows the stamped source; like a user, save the stamped file again while
                // it does not. The source is never read here: under Mono, a reader makes the
                // stamp's rewrite fail on sharing after emptying the file.
                WriteCommonLpd("False");
                Stopwatch saved = Stopwatch.StartNew();
                Assert.IsTrue(CommandsTest.WaitFor(() =>
                {
                    if (saved.ElapsedMilliseconds > 1000)
                    {
                        saved.Restart();
                        WriteCommonLpd("False", version);
                    }

                    ICommonLpd followed = Mirror();
                    return followed.GetServiceVersion() == version && !followed.GetFPS("Work");
                }));
            }
        }

        [TestMethod]
        public void OpenSectionStatusIsSetRunning()
        {
            string file = Path.Combine(Root, OpenSectionXmlWrapper.Filename);
            File.WriteAllText(file, "<OpenSectionInformation><LAServiceStatus>0</LAServiceStatus></OpenSectionInformation>");

            new OpenSectionXmlWrapper(file).SetStatusRunning();

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Assert.AreEqual("2", doc.SelectSingleNode("OpenSectionInformation/LAServiceStatus").InnerText);
        }
    }
}
