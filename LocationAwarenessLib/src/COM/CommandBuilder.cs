using System.Collections.Generic;

namespace LocationAwareness.LocationAwarenessLib.COM
{
    /// <summary>
    /// Builds command strings and sends them to the agent, this library's own interpreter.
    /// </summary>
    public class CommandBuilder
    {
        /// <summary>
        /// Joins the command name and its arguments with single spaces.
        /// </summary>
        /// <param name="parts">Command name first, then its arguments.</param>
        /// <returns>The command string.</returns>
        public static string BuildCommand(List<string> parts)
        {
            return string.Join(" ", parts);
        }

        /// <summary>
        /// Sends the command to the agent.
        /// </summary>
        /// <param name="command">Command string from BuildCommand.</param>
        /// <returns>Execution status reported by the agent.</returns>
        public bool DispatchCommand(string command)
        {
            return new InterpretCommand().ReadCommand(command);
        }
    }
}
