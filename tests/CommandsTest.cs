/*
 * Tests the command path from LocationAwarePrinting through CommandBuilder to InterpretCommand,
 * and the interpreter's own answers for unknown commands and the administrator check; effects that
 * land on other threads are polled with WaitFor.
 */
using System;
using System.Diagnostics;
using System.Threading;
using LocationAwareness.LocationAwarenessLib.COM;
using LocationAwareness.LocationAwarenessLib.Logging;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Tests
{
    /// <summary>
    /// LocationAwarenessLib: commands built, dispatched to the interpreter and run.
    /// </summary>
    [TestClass]
    public class CommandsTest
    {
        /// <summary>
        /// Commands and file syncs run on other threads: waits until the condition holds. A
        /// condition that throws (a file read while it is copied) has not held yet.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            // Polls every 50 ms and gives up after 10 s, returning false so the assertion fails
            // instead of hanging.
            Stopwatch watch = Stopwatch.StartNew();
            while (!Holds(condition))
            {
                if (watch.ElapsedMilliseconds > 10000)
                {
                    return false;
                }

                Thread.Sleep(50);
            }

            return true;
        }

        private static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (Exception)
            {
                return false;
            }
        }

        [TestMethod]
        public void PrintingCommandSetsTheFlagBothWays()
        {
            CommandBuilder builder = new CommandBuilder();
            // Starts from off so the first dispatch has a change to show.
            LocationAwarePrinting.SetLocationAwarePrinting(false);

            // Command name then the flag, joined by one space.
            Assert.AreEqual("LOCAW_PRINTING True", new LocationAwarePrinting(true).GenerateCommand());
            new LocationAwarePrinting(true).DispatchCommand(builder);
            Assert.IsTrue(WaitFor(() => LocationAwarePrinting.ReadLocationAwarePrinting()));

            new LocationAwarePrinting(false).DispatchCommand(builder);
            Assert.IsTrue(WaitFor(() => !LocationAwarePrinting.ReadLocationAwarePrinting()));
        }

        [TestMethod]
        public void UnknownCommandFailsWithAWarning()
        {
            // Cleared so index 0 below is this test's warning.
            TestSetup.Logs.Clear();

            // The first word matches no case, so the interpreter logs the whole command as a
            // warning and returns false.
            Assert.IsFalse(new InterpretCommand().ReadCommand("NO_SUCH_COMMAND True"));
            StringAssert.Contains(TestSetup.Logs.GetLogs(LogType.Warning)[0], "WARNING Unknown command: NO_SUCH_COMMAND True");
        }

        [TestMethod]
        public void CheckAdminAnswersWhetherTheAgentIsAdministrator()
        {
            // Expects the administrator check to be true exactly when the tests run as root.
            Assert.AreEqual(Environment.UserName == "root", new InterpretCommand().ReadCommand(InterpretCommand.CHECK_ADMIN));
        }
    }
}
