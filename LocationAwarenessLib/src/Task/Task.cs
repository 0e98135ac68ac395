/*
 * Base for tasks that keep the active profile name given at construction; subclasses override
 * ApplyTask, which does nothing here.
 */
using System.Threading.Tasks;

namespace LocationAwareness.LocationAwarenessLib.Task
{
    public class Task
    {
        public string s_ActiveProfile;

        public Task(string sActiveProfile)
        {
            s_ActiveProfile = sActiveProfile;
        }

        public virtual void ApplyTask() { }
    }
}
