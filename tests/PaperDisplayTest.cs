/*
 * Tests PaperDisplayTask with the test directory first on PATH, so the rundll32.exe beside the
 * tests is found before any other. The PAPER_DISPLAY_CAPABILITY environment variable sets which
 * capability is reported. Cleanup restores PATH, clears the variable and removes the registry keys
 * written during the test.
 */
using System;
using LocationAwareness.LocationAwarenessLib.Task;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: the manual paper display mode, applied and read through the settings helper (stand-in
    /// rundll32.exe beside the tests).
    /// </summary>
    [TestClass]
    public class PaperDisplayTest
    {
        private const string AnswerKey = @"Software\Evritra\LocationAware\Command";
        private string pathBefore;

        [TestInitialize]
        public void Initialize()
        {
            pathBefore = Environment.GetEnvironmentVariable("PATH");
            // The colon separator is the Unix form of PATH.
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + ":" + pathBefore);
            // The helper's install makes the key its answers go under.
            Registry.CurrentUser.CreateSubKey(AnswerKey).Close();
        }

        [TestCleanup]
        public void Cleanup()
        {
            Environment.SetEnvironmentVariable("PATH", pathBefore);
            Environment.SetEnvironmentVariable("PAPER_DISPLAY_CAPABILITY", null);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\PaperDisplayStandIn", false);
            Registry.CurrentUser.DeleteSubKeyTree(AnswerKey, false);
        }

        [TestMethod]
        public void ManualModeIsAppliedWhereSupported()
        {
            Environment.SetEnvironmentVariable("PAPER_DISPLAY_CAPABILITY", "MANUAL");
            new PaperDisplayTask("2").ApplyTask();
            // A task built with an empty argument is used here only to read the current manual
            // mode.
            Assert.AreEqual("2", new PaperDisplayTask("").GetManualPaperDisplay());

            // Applying 0 after 2 leaves the mode that is read back at 2.
            new PaperDisplayTask("0").ApplyTask();
            Assert.AreEqual("2", new PaperDisplayTask("").GetManualPaperDisplay());

            // With the capability reported as AUTO, applying 3 does not change the manual mode
            // either.
            Environment.SetEnvironmentVariable("PAPER_DISPLAY_CAPABILITY", "AUTO");
            new PaperDisplayTask("3").ApplyTask();
            Assert.AreEqual("2", new PaperDisplayTask("").GetManualPaperDisplay());
        }
    }
}
