/*
 * A command builds a string, parses one back with Interpret, and dispatches itself through a
 * CommandBuilder.
 */
namespace LocationAwareness.LocationAwarenessLib.COM
{
    public interface ILACommand
    {
        string GenerateCommand();
        void DispatchCommand(CommandBuilder cbuilder);
        bool Interpret(string command);
    }
}
