/*
 * Unit tests that check SessionTools against the live machine: the user it reports as logged on
 * must equal the current process's user name, and its process list must not be empty.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Linq;

namespace LocationAwareness.LocationAwarenessLib
{
    [TestClass]
    public class SessionToolsTest
    {
        [TestMethod]
        public void QueryCurrentUser()
        {
            var firstUser = SessionTools.QueryLoggedOnUser();
            var secondUser = Environment.UserName;
            Assert.AreEqual(firstUser, secondUser);
        }

        [TestMethod]
        public void GetProcesses()
        {
            var processList = SessionTools.GetProcesses();
            Assert.AreNotEqual(processList.Count, 0);
        }
    }
}
