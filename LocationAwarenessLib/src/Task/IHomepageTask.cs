/*
 * Homepages are read and written as a list of strings, so several can be set at once.
 */
using System.Collections.Generic;

namespace LocationAwareness.LocationAwarenessLib.Task
{
    interface IHomepageTask
    {
        List<string> GetHomepages();
        void SetHomepages(List<string> homepages);
    }
}
