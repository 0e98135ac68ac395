/*
 * A disposable contract that starts a file daemon, updates the source and package folders,
 * switches a watcher on or off, and returns an ICommonLpd.
 */
using System;

namespace LocationAwareness.LocationAwarenessLib.LPD
{
    public interface ILpdSync
        : IDisposable
    {
        bool StartFileDaemon();
        void UpdateSourceFolder(string localstate);
        void UpdatePackageFolder(string packageFolder);
        void EnableWatcher();
        void DisableWatcher();
        ICommonLpd GetLpd();
     }
}
