/*
 * Checks that a new InterpretCommand returns a non-null result when given its CHECK_ADMIN command
 * string.
 */
namespace LocationAwareness.LocationAwarenessLib.COM
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// Test InterpretLocationSet class.
    /// </summary>
    [TestClass]
    public class InterpreterTest
    {
        /// <summary>
        /// Test CheckAdmin command.
        /// </summary>
        [TestMethod]
        public void TestCode()
        {
            string commandString = InterpretCommand.CHECK_ADMIN;
            InterpretCommand interp = new InterpretCommand();
            var output = interp.ReadCommand(commandString);
            // Only non-null is asserted; the result's content is not checked.
            Assert.IsNotNull(output);
        }
    }
}
