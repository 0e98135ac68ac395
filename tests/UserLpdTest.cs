/*
 * Tests UserLpdXml on a temp file written by WriteLpd with two profiles: Work for the Office
 * network, with every field set, and Cafe, with VPN On but no selected connection. The constructor
 * takes the file and the current network name, and the getters answer for the profile found for
 * that network. Here Office finds Work, and Elsewhere finds nothing. Cleanup deletes the file, so
 * MissingFileThrows never sees one.
 */
using System;
using System.IO;
using LocationAwareness.LocationAwarenessLib.LPD;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: a user's location profile, read from the user LPD file for the current network.
    /// </summary>
    [TestClass]
    public class UserLpdTest
    {
        private static readonly string LpdFile = Path.Combine(Path.GetTempPath(), "user_lpd_test.xml");

        private static void WriteLpd(string version)
        {
            // Only the version varies, so one writer serves both the accepted 1.0 case and the
            // rejected 0.9 case.
            File.WriteAllText(LpdFile,
                "<UserLpdXml><Version>" + version + "</Version><Profiles>" +
                "<Profile><ProfileName>Work</ProfileName><Name>Office</Name><SSID>Office</SSID>" +
                "<DefaultPrinter>Floor 2</DefaultPrinter><Homepage>http://intranet/</Homepage>" +
                "<VPN>On</VPN><SelectedVPNConnection>Corp VPN</SelectedVPNConnection>" +
                "<AutoDisconnectWiFi>True</AutoDisconnectWiFi><OptimizePaperDisplay>False</OptimizePaperDisplay>" +
                "<SelectedManualPaperDisplayMode>2</SelectedManualPaperDisplayMode></Profile>" +
                "<Profile><ProfileName>Cafe</ProfileName><SSID>Cafe</SSID><VPN>On</VPN></Profile>" +
                "</Profiles></UserLpdXml>");
        }

        [TestCleanup]
        public void Cleanup()
        {
            File.Delete(LpdFile);
        }

        [TestMethod]
        public void ProfileOfTheNetworkIsRead()
        {
            WriteLpd("1.0");
            UserLpdXml lpd = new UserLpdXml(LpdFile, "Office");

            Assert.IsTrue(lpd.VersionCheck());
            Assert.IsTrue(lpd.IsProfilePresent());
            Assert.AreEqual("Work", lpd.GetCurrentProfile());
            Assert.AreEqual("Office", lpd.GetName());
            Assert.AreEqual("Floor 2", lpd.GetDefaultPrinter());
            Assert.AreEqual("http://intranet/", lpd.GetHomepage());
            Assert.IsTrue(lpd.GetAutoDisconnect());
            Assert.IsFalse(lpd.OptimizePaperDisplay());
            Assert.AreEqual("2", lpd.SelectedManualPaperDisplayMode());
            VpnParams vpn = lpd.GetVpnSettings();
            // VPN On with a selected connection gives type VPN_MS and the connection name as its
            // parameters.
            Assert.AreEqual(VpnType.VPN_MS, vpn.Type);
            Assert.AreEqual("Corp VPN", vpn.Parameters);

            // A network with no profile makes IsProfilePresent return false rather than throw.
            Assert.IsFalse(new UserLpdXml(LpdFile, "Elsewhere").IsProfilePresent());
        }

        [TestMethod]
        public void VpnOnWithoutConnectionThrows()
        {
            WriteLpd("1.0");

            // Cafe has VPN On but no SelectedVPNConnection, so GetVpnSettings must throw
            // ArgumentNullException itself.
            Assert.ThrowsExactly<ArgumentNullException>(() => new UserLpdXml(LpdFile, "Cafe").GetVpnSettings());
        }

        [TestMethod]
        public void MissingFileThrows()
        {
            // The constructor alone is enough to throw for a missing file, before any getter is
            // called.
            Assert.ThrowsExactly<FileNotFoundException>(() => new UserLpdXml(LpdFile, "Office"));
        }

        [TestMethod]
        public void UnsupportedVersionFailsTheCheck()
        {
            WriteLpd("0.9");

            // Version 0.9 fails VersionCheck, even though the object is still constructed from the
            // file.
            Assert.IsFalse(new UserLpdXml(LpdFile, "Office").VersionCheck());
        }
    }
}
