/*
 * Tests NetworkTools against the interfaces of the machine running the tests, and against Wi-Fi
 * state kept in a text file named by the WLAN_STATE_FILE environment variable. SaveWifi writes
 * that file with the radio on and one line per saved profile. Tests then drive Connect, Disconnect
 * and SetWifiRadio and read the results back. Cleanup clears the variable, deletes the file and
 * calls UpdateProfileList after the file is gone, so the next test does not start from this one's
 * Wi-Fi profiles.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using LocationAwareness.LocationAwarenessLib;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: network identity on this machine's interfaces, and Wi-Fi control of the adapter stand-in.
    /// </summary>
    [TestClass]
    public class NetworkTest
    {
        private static readonly string WifiState = Path.Combine(Path.GetTempPath(), "wlan_test.state");

        [TestCleanup]
        public void Cleanup()
        {
            Environment.SetEnvironmentVariable("WLAN_STATE_FILE", null);
            File.Delete(WifiState);
            NetworkTools.UpdateProfileList();
        }

        private static void SaveWifi(params string[] profiles)
        {
            File.WriteAllLines(WifiState, new[] { "radio on" }.Concat(profiles.Select(p => "profile " + p)));
            Environment.SetEnvironmentVariable("WLAN_STATE_FILE", WifiState);
        }

        [TestMethod]
        public void EthernetIdentityIsItsNameAndGatewayMac()
        {
            // Picks the first Ethernet interface that has a gateway; First throws, failing the
            // test, on a machine with none.
            NetworkInterface ethernet = NetworkInterface.GetAllNetworkInterfaces().First(
                i => i.NetworkInterfaceType == NetworkInterfaceType.Ethernet && i.GetIPProperties().GatewayAddresses.Count > 0);
            string gateway = ethernet.GetIPProperties().GatewayAddresses
                .First(g => g.Address.AddressFamily == AddressFamily.InterNetwork).Address.ToString();
            // The gateway's MAC is read from /proc/net/arp, where field 0 is the IP address and
            // field 3 the hardware address. It is upper-cased with dashes, e.g. aa:bb:cc:00:11:22
            // becomes AA-BB-CC-00-11-22, and it is null when the gateway has no ARP entry.
            string arp = File.ReadAllLines("/proc/net/arp").Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(f => f[0] == gateway).Select(f => f[3].ToUpper().Replace(':', '-')).FirstOrDefault();

            NetworkTools.UpdateProfileList();

            Assert.IsTrue(NetworkTools.IsEthernetConnected());
            Assert.IsFalse(NetworkTools.IsWifiConnected());
            Assert.AreEqual(arp ?? string.Empty, NetworkTools.GetGatewayMac());
            // On a wired network the current SSID is the interface name, followed by the gateway
            // MAC in parentheses when the MAC is known, e.g. eth0(AA-BB-CC-00-11-22).
            Assert.AreEqual(arp == null ? ethernet.Name : ethernet.Name + "(" + arp + ")", NetworkTools.GetCurrentSsid());
        }

        [TestMethod]
        public void WifiConnectsDisconnectsAndTurnsOff()
        {
            SaveWifi("Home5G", "Office");

            // No saved profile is named exactly Home, so Connect("Home") ends on Home5G.
            // UpdateProfileList is called before the connection state is read.
            NetworkTools.Connect("Home");
            NetworkTools.UpdateProfileList();
            Assert.IsTrue(NetworkTools.IsWifiConnected());
            Assert.AreEqual("Home5G", NetworkTools.GetWifiSsid());
            Assert.AreEqual("Home5G", NetworkTools.GetCurrentSsid());

            NetworkTools.Disconnect();
            Assert.IsFalse(NetworkTools.IsWifiConnected());
            Assert.AreEqual(string.Empty, NetworkTools.GetWifiSsid());

            // With the radio off, a Connect to a saved profile leaves Wi-Fi disconnected.
            NetworkTools.SetWifiRadio(false);
            Assert.IsFalse(NetworkTools.ReadWifiRadio());
            NetworkTools.Connect("Office");
            Assert.IsFalse(NetworkTools.IsWifiConnected());

            NetworkTools.SetWifiRadio(true);
            Assert.IsTrue(NetworkTools.ReadWifiRadio());
        }

        [TestMethod]
        public void ConnectPrefersExactThenSavedPrefixThenLongerName()
        {
            // The saved names make each rule visible: Home matches exactly, Cafe-Guest begins with
            // the saved Cafe, and Ho begins both Home5G and Home but yields Home5G. Library
            // matches nothing, so the connection stays on Home5G.
            SaveWifi("Home5G", "Home", "Cafe");

            NetworkTools.Connect("Home");
            Assert.AreEqual("Home", NetworkTools.GetWifiSsid());

            NetworkTools.Connect("Cafe-Guest");
            Assert.AreEqual("Cafe", NetworkTools.GetWifiSsid());

            NetworkTools.Connect("Ho");
            Assert.AreEqual("Home5G", NetworkTools.GetWifiSsid());

            NetworkTools.Connect("Library");
            Assert.AreEqual("Home5G", NetworkTools.GetWifiSsid());
        }

        [TestMethod]
        public void NetworkConnectedAfterFirstUseIsCurrent()
        {
            SaveWifi("Office", "Home");
            // Marks Home as connected before NetworkTools is first used in the new domain.
            File.AppendAllText(WifiState, "connected Home\n");

            // A new domain holds NetworkTools' first use, which happens while Home is connected.
            AppDomain domain = AppDomain.CreateDomain("first use", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The callback cannot return a value, so it passes back the SSID it sees through
                // the domain's data slot, which is read here before the domain is unloaded.
                domain.DoCallBack(ConnectOfficeAfterFirstUse);
                Assert.AreEqual("Office", domain.GetData("ssid"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void ConnectOfficeAfterFirstUse()
        {
            Assert.AreEqual("Home", NetworkTools.GetCurrentSsid());
            // UpdateProfileList is called after the later connected line, so the current SSID can
            // move to Office rather than stay on the Home seen at first use.
            File.AppendAllText(WifiState, "connected Office\n");
            NetworkTools.UpdateProfileList();
            AppDomain.CurrentDomain.SetData("ssid", NetworkTools.GetCurrentSsid());
        }

        [TestMethod]
        public void ReadWifiRadioWithoutAdapterThrows()
        {
            // No WLAN_STATE_FILE is set in this test. ReadWifiRadio must throw ArgumentException
            // itself; ThrowsExactly rejects any subclass.
            Assert.ThrowsExactly<ArgumentException>(() => NetworkTools.ReadWifiRadio());
        }
    }
}
