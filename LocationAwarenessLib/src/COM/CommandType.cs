/*
 * Enumerates four command kinds plus Invalid; with no modifier the enum is internal to the
 * assembly.
 */
namespace LocationAwareness.LocationAwarenessLib.COM
{
    enum CommandType
    {
        Homepage,
        DefaultPrinter,
        VPN,
        ManualPaperDisplay,
        Invalid
    }
}
