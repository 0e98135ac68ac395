/*
 * Round-trips the location aware printing setting through the current user's Printers\Defaults
 * registry key, checks that each write reads back, and leaves printing disabled at the end.
 */
namespace LocationAwareness.LocationAwarenessLib.COM
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// Test location aware printing.
    /// </summary>
    [TestClass]
    public class LocationAwarePrintingTest
    {
        /// <summary>
        /// Test code.
        /// </summary>
        [TestMethod]
        public void TestLocationAwarePrinting()
        {
            LocationAwarePrinting.SetLocationAwarePrinting(false);
            var rval = LocationAwarePrinting.ReadLocationAwarePrinting();
            // Writing false stores 1 under Disabled, which the reader maps back to false.
            Assert.AreEqual(rval, false);

            LocationAwarePrinting.SetLocationAwarePrinting(true);
            rval = LocationAwarePrinting.ReadLocationAwarePrinting();
            Assert.AreEqual(rval, true);

            LocationAwarePrinting.SetLocationAwarePrinting(false);
        }
    }
}
