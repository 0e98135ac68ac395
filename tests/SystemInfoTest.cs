/*
 * Tests what RegistryInterface reports about the machine: first by writing the BIOS and logger
 * keys under HKEY_LOCAL_MACHINE and reading them back, then by reading with those keys absent.
 * Cleanup deletes both trees without throwing when they are missing, so the missing-key test does
 * not see keys left by the other test.
 */
using LocationAwareness.LocationAwarenessLib.Evritra_SysInfo;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: what the library tells of the machine, from the registry and the culture.
    /// </summary>
    [TestClass]
    public class SystemInfoTest
    {
        private const string Bios = @"HARDWARE\DESCRIPTION\System\BIOS";

        [TestCleanup]
        public void Cleanup()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Bios, false);
            Registry.LocalMachine.DeleteSubKeyTree(RegistryInterface.LOGGERKEY, false);
        }

        [TestMethod]
        public void MachineIsDescribedFromTheBiosKey()
        {
            using (RegistryKey bios = Registry.LocalMachine.CreateSubKey(Bios))
            {
                // With family Think Series 5, the brand and sub-brand asserted below both read as
                // Think.
                bios.SetValue("SystemProductName", "20AB");
                bios.SetValue("SystemFamily", "Think Series 5");
            }

            using (RegistryKey logger = Registry.LocalMachine.CreateSubKey(RegistryInterface.LOGGERKEY))
            {
                // Debug logging reads as enabled when this value holds the string true.
                logger.SetValue(RegistryInterface.VALUENAME_DEBUGLOGS, "true");
            }

            Assert.AreEqual("1.0.0.0", RegistryInterface.GetAppVersion());
            Assert.AreEqual("20AB", RegistryInterface.GetMachineType());
            Assert.AreEqual("Think Series 5", RegistryInterface.GetSystemFamily());
            // AreSame checks identity, so GetBrand must return the very Think instance held by the
            // brand type, not an equal copy.
            Assert.AreSame(RegistryInterface.EvritraBrand.Think, RegistryInterface.GetBrand());
            Assert.AreEqual("Think", RegistryInterface.GetSubBrand());
            Assert.IsTrue(RegistryInterface.IsDebugEnabled());
        }

        [TestMethod]
        public void MissingKeysReadAsUnknown()
        {
            // Without the keys, the machine type is an empty string, the brand is the Unknown
            // instance and debug logging is off.
            Assert.AreEqual(string.Empty, RegistryInterface.GetMachineType());
            Assert.AreSame(RegistryInterface.EvritraBrand.Unknown, RegistryInterface.GetBrand());
            Assert.IsFalse(RegistryInterface.IsDebugEnabled());
        }
    }
}
