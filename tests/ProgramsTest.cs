/*
 * Runs the MultimodeMC and KeepAwake programs in-process by invoking each assembly's entry point
 * through reflection. MultimodeMC events reach the quality-stats cache file only while metric.dat
 * sits in the package's LocalState folder; both files are deleted before and after each test.
 * KeepAwake is given a single newline on standard input, and the original input is restored
 * afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using Evritra.QualityStats;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// MultimodeMC and KeepAwake, started through their own Main.
    /// </summary>
    [TestClass]
    public class ProgramsTest
    {
        private static readonly string LocalState = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Packages", MultimodeMC.Constants.szPackageName, "LocalState");

        private static void RunMultimode(params string[] args)
        {
            // Main takes a string array, so args is wrapped as the single element of an object
            // array. Passed unwrapped, a string[] would be taken by Invoke as the parameter list
            // itself.
            typeof(MultimodeMC.Constants).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [TestInitialize]
        [TestCleanup]
        public void Cleanup()
        {
            File.Delete(EvritraQualityStats.CacheFile);
            File.Delete(Path.Combine(LocalState, "metric.dat"));
        }

        [TestMethod]
        public void PostureChangeIsReportedWhenMetricsAreOn()
        {
            Directory.CreateDirectory(LocalState);
            File.WriteAllText(Path.Combine(LocalState, "metric.dat"), string.Empty);

            // Arguments 3, 0, 120 report TABLET with TimeInMode 120, and 9, 0, 5 report UNKNOWN
            // with TimeInMode 5. Each run adds one line, in call order.
            RunMultimode("3", "0", "120");
            RunMultimode("9", "0", "5");

            // The expected lines carry the MultimodeMC assembly's version, not the test
            // assembly's.
            string version = typeof(MultimodeMC.Constants).Assembly.GetName().Version.ToString();
            CollectionAssert.AreEqual(
                new[]
                {
                    "settings_multimodeplugin\t" + version + "\tChangeMode\tMode=TABLET\tTimeInMode=120",
                    "settings_multimodeplugin\t" + version + "\tChangeMode\tMode=UNKNOWN\tTimeInMode=5"
                },
                File.ReadAllLines(EvritraQualityStats.CacheFile));
        }

        [TestMethod]
        public void NoMarkerNoEvent()
        {
            RunMultimode("3", "0", "120");

            Assert.IsFalse(File.Exists(EvritraQualityStats.CacheFile));
        }

        [TestMethod]
        public void KeepAwakeEndsAfterEnter()
        {
            TextReader stdin = Console.In;
            StringReader enter = new StringReader(Environment.NewLine);
            Console.SetIn(enter);
            try
            {
                // The assembly is loaded by name. Console.In was swapped first, so Main reads the
                // prepared newline instead of waiting on real input.
                Assembly.Load("KeepAwake").EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(stdin);
            }

            // The request was accepted, so Main waited for the line and read it.
            Assert.AreEqual(-1, enter.Peek());
        }
    }
}
