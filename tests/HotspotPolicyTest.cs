/*
 * Checks how RegistryRead turns the hotspot policy values under HKLM into the two flags of a
 * service response, with the policy key removed after each test so every test starts without it.
 */
using AlleRel;
using Microsoft.Win32;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// AlleRel: the hotspot policy under HKLM, as the service response carries it.
    /// </summary>
    [TestClass]
    public class HotspotPolicyTest
    {
        private const string PolicyKey = @"SOFTWARE\Policies\Evritra\MobileHotspot";

        [TestCleanup]
        public void Cleanup()
        {
            // false: no error when the key was never created.
            Registry.LocalMachine.DeleteSubKeyTree(PolicyKey, false);
        }

        [TestMethod]
        public void NoPolicyKeyAllowsSharing()
        {
            RegistryRead policy = new RegistryRead();

            // Without a policy key, sharing is allowed and the carrier is not inhibited.
            Assert.IsTrue(policy.IsEvritraIcsAllowed());
            Assert.IsFalse(policy.IsCarrierInhibit());
        }

        [TestMethod]
        public void PolicyValuesAreRead()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PolicyKey))
            {
                key.SetValue("DisableSoftAP", 1);
                key.SetValue("InihibitSoftAPICS", 1);
            }

            RegistryRead policy = new RegistryRead();
            // Built the same way the example program fills its response.
            SvcResponse response = new SvcResponse { IcsAllowed = policy.IsEvritraIcsAllowed(), CarrierInhibited = policy.IsCarrierInhibit() };

            Assert.IsFalse(response.IcsAllowed);
            Assert.IsTrue(response.CarrierInhibited);
        }
    }
}
