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
    /// 004: the common LPD in the package's LocalState folder, mirrored to the service's folder.
    /// </summary>
    [TestClass]
    public class LpdSyncTest
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "lpd_sync_test");
        private static readonly string LocalState = Path.Combine(Root, "LocalState");
        private static readonly string ServiceFolder = Path.Combine(Root, "Service");
        private string serviceFolderBefore;

        private static void WriteCommonLpd(string fps)
        {
            File.WriteAllText(Path.Combine(LocalState, "common_lpd.xml"),
                "<CommonLpdXml><Version>1.0</Version><Profiles>" +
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
            LOG.FOLDER_LOCATION_AWARENESS = serviceFolderBefore;
            Directory.Delete(Root, true);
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

                // The version stamp can still be syncing: a save read half-written then loses its
                // own event, as events are off during a sync. Like a user, save again while the
                // mirror has not followed.
                Stopwatch saved = null;
                Assert.IsTrue(CommandsTest.WaitFor(() =>
                {
                    if (saved == null || saved.ElapsedMilliseconds > 1000)
                    {
                        saved = Stopwatch.StartNew();
                        WriteCommonLpd("False");
                    }

                    return !Mirror().GetFPS("Work");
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
