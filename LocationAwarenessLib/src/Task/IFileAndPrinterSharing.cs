/*
 * A status is read as Enabled, Disabled or Unknown but set with a bool, so Unknown cannot be set.
 */
namespace LocationAwareness.LocationAwarenessLib.Task
{
    public enum FpsStatus
    {
        Enabled,
        Disabled,
        Unknown
    }

    interface IFileAndPrinterSharing
    {
        FpsStatus GetStatus();
        void SetStatus(bool status);
    }
}
